/*
 * Event source classes that connect NativeRecorder events to the native add and remove handler
 * calls, one class for each TypedEventHandler<NativeRecorder, T> shape the recorder declares:
 * string, object, SoftwareBitmap, RecordingProgress and bool. Each derives from
 * ABI.WinRT.Interop.EventSource, passing on the native object reference, the add and remove
 * function pointers and an event index. Each class overrides two hooks: one turns a managed
 * handler into a native marshaler, the other builds a per-event state object. That state's invoke
 * delegate forwards every raised event to whatever TargetDelegate currently holds.
 */
#pragma warning disable 0169 // The field 'xxx' is never used
#pragma warning disable 0414 // The field 'xxx' is assigned but its value is never used
#pragma warning disable 8019 // Unnecessary using directive
#pragma warning disable 8305 // Type is for evaluation purposes only and is subject to change or removal in future updates.
#pragma warning disable 8981 // The type name only contains lower-cased ascii characters. Such names may become reserved for the language.
#nullable enable

using System;

namespace WinRT
{
    /// <summary>
    /// Handles the handler shape with a string argument, the shape ErrorOccurred and Stopped are
    /// declared with.
    /// </summary>
    internal sealed class _EventSource_global__Windows_Foundation_TypedEventHandler_global__Brinomex_Native_NativeRecorder__string_ : ABI.WinRT.Interop.EventSource<global::Windows.Foundation.TypedEventHandler<global::Brinomex.Native.NativeRecorder, string>>
    {
        /// <summary>
        /// addHandler takes the object pointer, the handler pointer and an out token and returns an
        /// HRESULT; removeHandler takes the object pointer and that token. All four arguments go to
        /// the base unchanged.
        /// </summary>
        internal unsafe _EventSource_global__Windows_Foundation_TypedEventHandler_global__Brinomex_Native_NativeRecorder__string_(WinRT.IObjectReference obj, delegate* unmanaged[Stdcall]<IntPtr, IntPtr, ABI.WinRT.Interop.EventRegistrationToken*, int> addHandler, delegate* unmanaged[Stdcall]<IntPtr, ABI.WinRT.Interop.EventRegistrationToken, int> removeHandler, int index) : base(obj, addHandler, removeHandler, index)
        {
            // Reading the static field forces its initializer to run before the first instance is
            // used, so EnsureInitialized has already run for this handler type.
            _ = initialized;
        }

        /// <summary>
        /// Wraps the managed handler with the handler type's CreateMarshaler2, giving the native
        /// side an object reference it can hold and call.
        /// </summary>
        protected override WinRT.ObjectReferenceValue CreateMarshaler(Windows.Foundation.TypedEventHandler<Brinomex.Native.NativeRecorder, string> handler) => ABI.Windows.Foundation.TypedEventHandler<Brinomex.Native.NativeRecorder, string>.CreateMarshaler2(handler);
        /// <summary>
        /// The state is built from the native object pointer and this source's Index, tying it to
        /// one event on one recorder.
        /// </summary>
        protected override ABI.WinRT.Interop.EventSourceState<Windows.Foundation.TypedEventHandler<Brinomex.Native.NativeRecorder, string>> CreateEventSourceState() => new EventState(ObjectReference.ThisPtr, Index);
        /// <summary>
        /// Runs interop setup for TypedEventHandler&lt;NativeRecorder, string&gt;; the bool is
        /// stored only so the initializer has a field to assign.
        /// </summary>
        private static readonly bool initialized = WinRT.GenericTypeInstantiations.Windows_Foundation_TypedEventHandler_2_Brinomex_Native_NativeRecorder__String.EnsureInitialized();

        /// <summary>
        /// Keeps the subscribed handler for one event and supplies the delegate produced by
        /// GetEventInvoke.
        /// </summary>
        [global::WinRT.Interop.WinRTExposedType(typeof(global::WinRT.Interop.TypedEventHandlerWinRTTypeDetails))]
        private sealed class EventState : ABI.WinRT.Interop.EventSourceState<global::Windows.Foundation.TypedEventHandler<global::Brinomex.Native.NativeRecorder, string>>
        {
            public EventState(IntPtr obj, int index) : base(obj, index)
            {
            }

            /// <summary>
            /// Returns a delegate bound to InvokeHandler rather than to the subscribers, so it
            /// stays valid while TargetDelegate changes as handlers are added and removed.
            /// </summary>
            protected override Windows.Foundation.TypedEventHandler<Brinomex.Native.NativeRecorder, string> GetEventInvoke()
            {
                return new Windows.Foundation.TypedEventHandler<Brinomex.Native.NativeRecorder, string>(InvokeHandler);
            }
            private void InvokeHandler(global::Brinomex.Native.NativeRecorder sender, string args)
            {
                // TargetDelegate is read once into a local; if the last handler is removed between
                // the null check and the call, the local still holds the old delegate, and with no
                // subscribers the event is dropped.
                var del = TargetDelegate;
                if (del is not null)
                {
                    del(sender, args);
                }
            }
        }
    }
}


namespace WinRT
{
    /// <summary>
    /// Same pattern for handlers whose argument is object, the shape Started and WindowMinimized
    /// are declared with.
    /// </summary>
    internal sealed class _EventSource_global__Windows_Foundation_TypedEventHandler_global__Brinomex_Native_NativeRecorder__object_ : ABI.WinRT.Interop.EventSource<global::Windows.Foundation.TypedEventHandler<global::Brinomex.Native.NativeRecorder, object>>
    {
        internal unsafe _EventSource_global__Windows_Foundation_TypedEventHandler_global__Brinomex_Native_NativeRecorder__object_(WinRT.IObjectReference obj, delegate* unmanaged[Stdcall]<IntPtr, IntPtr, ABI.WinRT.Interop.EventRegistrationToken*, int> addHandler, delegate* unmanaged[Stdcall]<IntPtr, ABI.WinRT.Interop.EventRegistrationToken, int> removeHandler, int index) : base(obj, addHandler, removeHandler, index)
        {
            // Touches the static field so the object-argument handler type is initialized before
            // this source is used.
            _ = initialized;
        }

        /// <summary>
        /// Marshals the managed handler with the object-argument CreateMarshaler2.
        /// </summary>
        protected override WinRT.ObjectReferenceValue CreateMarshaler(Windows.Foundation.TypedEventHandler<Brinomex.Native.NativeRecorder, object> handler) => ABI.Windows.Foundation.TypedEventHandler<Brinomex.Native.NativeRecorder, object>.CreateMarshaler2(handler);
        /// <summary>
        /// Per-event state for the object-argument shape, built from the native pointer and Index.
        /// </summary>
        protected override ABI.WinRT.Interop.EventSourceState<Windows.Foundation.TypedEventHandler<Brinomex.Native.NativeRecorder, object>> CreateEventSourceState() => new EventState(ObjectReference.ThisPtr, Index);
        /// <summary>
        /// Interop setup for TypedEventHandler&lt;NativeRecorder, object&gt;, run once per process
        /// through the static initializer.
        /// </summary>
        private static readonly bool initialized = WinRT.GenericTypeInstantiations.Windows_Foundation_TypedEventHandler_2_Brinomex_Native_NativeRecorder__object.EnsureInitialized();

        [global::WinRT.Interop.WinRTExposedType(typeof(global::WinRT.Interop.TypedEventHandlerWinRTTypeDetails))]
        private sealed class EventState : ABI.WinRT.Interop.EventSourceState<global::Windows.Foundation.TypedEventHandler<global::Brinomex.Native.NativeRecorder, object>>
        {
            public EventState(IntPtr obj, int index) : base(obj, index)
            {
            }

            /// <summary>
            /// Hands out a stable delegate to InvokeHandler in place of the changing subscriber
            /// list.
            /// </summary>
            protected override Windows.Foundation.TypedEventHandler<Brinomex.Native.NativeRecorder, object> GetEventInvoke()
            {
                return new Windows.Foundation.TypedEventHandler<Brinomex.Native.NativeRecorder, object>(InvokeHandler);
            }
            private void InvokeHandler(global::Brinomex.Native.NativeRecorder sender, object args)
            {
                // Snapshot first, then call: an empty subscriber list makes the raise a no-op
                // instead of a null invocation.
                var del = TargetDelegate;
                if (del is not null)
                {
                    del(sender, args);
                }
            }
        }
    }
}


namespace WinRT
{
    /// <summary>
    /// Same pattern for handlers whose argument is a SoftwareBitmap, the shape PreviewFrameReady is
    /// declared with.
    /// </summary>
    internal sealed class _EventSource_global__Windows_Foundation_TypedEventHandler_global__Brinomex_Native_NativeRecorder__global__Windows_Graphics_Imaging_SoftwareBitmap_ : ABI.WinRT.Interop.EventSource<global::Windows.Foundation.TypedEventHandler<global::Brinomex.Native.NativeRecorder, global::Windows.Graphics.Imaging.SoftwareBitmap>>
    {
        internal unsafe _EventSource_global__Windows_Foundation_TypedEventHandler_global__Brinomex_Native_NativeRecorder__global__Windows_Graphics_Imaging_SoftwareBitmap_(WinRT.IObjectReference obj, delegate* unmanaged[Stdcall]<IntPtr, IntPtr, ABI.WinRT.Interop.EventRegistrationToken*, int> addHandler, delegate* unmanaged[Stdcall]<IntPtr, ABI.WinRT.Interop.EventRegistrationToken, int> removeHandler, int index) : base(obj, addHandler, removeHandler, index)
        {
            // Forces the static initializer so the SoftwareBitmap handler type is set up before
            // use.
            _ = initialized;
        }

        /// <summary>
        /// Marshals the managed handler with the SoftwareBitmap-argument CreateMarshaler2.
        /// </summary>
        protected override WinRT.ObjectReferenceValue CreateMarshaler(Windows.Foundation.TypedEventHandler<Brinomex.Native.NativeRecorder, global::Windows.Graphics.Imaging.SoftwareBitmap> handler) => ABI.Windows.Foundation.TypedEventHandler<Brinomex.Native.NativeRecorder, global::Windows.Graphics.Imaging.SoftwareBitmap>.CreateMarshaler2(handler);
        protected override ABI.WinRT.Interop.EventSourceState<Windows.Foundation.TypedEventHandler<Brinomex.Native.NativeRecorder, global::Windows.Graphics.Imaging.SoftwareBitmap>> CreateEventSourceState() => new EventState(ObjectReference.ThisPtr, Index);
        /// <summary>
        /// Interop setup for TypedEventHandler&lt;NativeRecorder, SoftwareBitmap&gt;.
        /// </summary>
        private static readonly bool initialized = WinRT.GenericTypeInstantiations.Windows_Foundation_TypedEventHandler_2_Brinomex_Native_NativeRecorder__Windows_Graphics_Imaging_SoftwareBitmap.EnsureInitialized();

        [global::WinRT.Interop.WinRTExposedType(typeof(global::WinRT.Interop.TypedEventHandlerWinRTTypeDetails))]
        private sealed class EventState : ABI.WinRT.Interop.EventSourceState<global::Windows.Foundation.TypedEventHandler<global::Brinomex.Native.NativeRecorder, global::Windows.Graphics.Imaging.SoftwareBitmap>>
        {
            public EventState(IntPtr obj, int index) : base(obj, index)
            {
            }

            /// <summary>
            /// Stable invoke delegate bound to InvokeHandler for the bitmap event.
            /// </summary>
            protected override Windows.Foundation.TypedEventHandler<Brinomex.Native.NativeRecorder, global::Windows.Graphics.Imaging.SoftwareBitmap> GetEventInvoke()
            {
                return new Windows.Foundation.TypedEventHandler<Brinomex.Native.NativeRecorder, global::Windows.Graphics.Imaging.SoftwareBitmap>(InvokeHandler);
            }
            private void InvokeHandler(global::Brinomex.Native.NativeRecorder sender, global::Windows.Graphics.Imaging.SoftwareBitmap args)
            {
                // Snapshot the current subscribers so removal during a raise cannot cause a null
                // call; the bitmap is handed on as received.
                var del = TargetDelegate;
                if (del is not null)
                {
                    del(sender, args);
                }
            }
        }
    }
}


namespace WinRT
{
    /// <summary>
    /// Same pattern for handlers whose argument is a RecordingProgress, the shape ProgressChanged
    /// is declared with.
    /// </summary>
    internal sealed class _EventSource_global__Windows_Foundation_TypedEventHandler_global__Brinomex_Native_NativeRecorder__global__Brinomex_Native_RecordingProgress_ : ABI.WinRT.Interop.EventSource<global::Windows.Foundation.TypedEventHandler<global::Brinomex.Native.NativeRecorder, global::Brinomex.Native.RecordingProgress>>
    {
        internal unsafe _EventSource_global__Windows_Foundation_TypedEventHandler_global__Brinomex_Native_NativeRecorder__global__Brinomex_Native_RecordingProgress_(WinRT.IObjectReference obj, delegate* unmanaged[Stdcall]<IntPtr, IntPtr, ABI.WinRT.Interop.EventRegistrationToken*, int> addHandler, delegate* unmanaged[Stdcall]<IntPtr, ABI.WinRT.Interop.EventRegistrationToken, int> removeHandler, int index) : base(obj, addHandler, removeHandler, index)
        {
            // Forces the static initializer so the RecordingProgress handler type is set up before
            // use.
            _ = initialized;
        }

        /// <summary>
        /// Marshals the managed handler with the RecordingProgress-argument CreateMarshaler2.
        /// </summary>
        protected override WinRT.ObjectReferenceValue CreateMarshaler(Windows.Foundation.TypedEventHandler<Brinomex.Native.NativeRecorder, global::Brinomex.Native.RecordingProgress> handler) => ABI.Windows.Foundation.TypedEventHandler<Brinomex.Native.NativeRecorder, global::Brinomex.Native.RecordingProgress>.CreateMarshaler2(handler);
        protected override ABI.WinRT.Interop.EventSourceState<Windows.Foundation.TypedEventHandler<Brinomex.Native.NativeRecorder, global::Brinomex.Native.RecordingProgress>> CreateEventSourceState() => new EventState(ObjectReference.ThisPtr, Index);
        /// <summary>
        /// Interop setup for TypedEventHandler&lt;NativeRecorder, RecordingProgress&gt;.
        /// </summary>
        private static readonly bool initialized = WinRT.GenericTypeInstantiations.Windows_Foundation_TypedEventHandler_2_Brinomex_Native_NativeRecorder__Brinomex_Native_RecordingProgress.EnsureInitialized();

        [global::WinRT.Interop.WinRTExposedType(typeof(global::WinRT.Interop.TypedEventHandlerWinRTTypeDetails))]
        private sealed class EventState : ABI.WinRT.Interop.EventSourceState<global::Windows.Foundation.TypedEventHandler<global::Brinomex.Native.NativeRecorder, global::Brinomex.Native.RecordingProgress>>
        {
            public EventState(IntPtr obj, int index) : base(obj, index)
            {
            }

            /// <summary>
            /// Stable invoke delegate bound to InvokeHandler for progress updates.
            /// </summary>
            protected override Windows.Foundation.TypedEventHandler<Brinomex.Native.NativeRecorder, global::Brinomex.Native.RecordingProgress> GetEventInvoke()
            {
                return new Windows.Foundation.TypedEventHandler<Brinomex.Native.NativeRecorder, global::Brinomex.Native.RecordingProgress>(InvokeHandler);
            }
            private void InvokeHandler(global::Brinomex.Native.NativeRecorder sender, global::Brinomex.Native.RecordingProgress args)
            {
                // Snapshot then call; with no subscribers the progress update is dropped.
                var del = TargetDelegate;
                if (del is not null)
                {
                    del(sender, args);
                }
            }
        }
    }
}


namespace WinRT
{
    /// <summary>
    /// Same pattern for handlers whose argument is a bool, the shape CursorFocusChanged is declared
    /// with.
    /// </summary>
    internal sealed class _EventSource_global__Windows_Foundation_TypedEventHandler_global__Brinomex_Native_NativeRecorder__bool_ : ABI.WinRT.Interop.EventSource<global::Windows.Foundation.TypedEventHandler<global::Brinomex.Native.NativeRecorder, bool>>
    {
        internal unsafe _EventSource_global__Windows_Foundation_TypedEventHandler_global__Brinomex_Native_NativeRecorder__bool_(WinRT.IObjectReference obj, delegate* unmanaged[Stdcall]<IntPtr, IntPtr, ABI.WinRT.Interop.EventRegistrationToken*, int> addHandler, delegate* unmanaged[Stdcall]<IntPtr, ABI.WinRT.Interop.EventRegistrationToken, int> removeHandler, int index) : base(obj, addHandler, removeHandler, index)
        {
            // Forces the static initializer so the bool handler type is set up before use.
            _ = initialized;
        }

        /// <summary>
        /// Marshals the managed handler with the bool-argument CreateMarshaler2.
        /// </summary>
        protected override WinRT.ObjectReferenceValue CreateMarshaler(Windows.Foundation.TypedEventHandler<Brinomex.Native.NativeRecorder, bool> handler) => ABI.Windows.Foundation.TypedEventHandler<Brinomex.Native.NativeRecorder, bool>.CreateMarshaler2(handler);
        protected override ABI.WinRT.Interop.EventSourceState<Windows.Foundation.TypedEventHandler<Brinomex.Native.NativeRecorder, bool>> CreateEventSourceState() => new EventState(ObjectReference.ThisPtr, Index);
        /// <summary>
        /// Interop setup for TypedEventHandler&lt;NativeRecorder, Boolean&gt;.
        /// </summary>
        private static readonly bool initialized = WinRT.GenericTypeInstantiations.Windows_Foundation_TypedEventHandler_2_Brinomex_Native_NativeRecorder__Boolean.EnsureInitialized();

        [global::WinRT.Interop.WinRTExposedType(typeof(global::WinRT.Interop.TypedEventHandlerWinRTTypeDetails))]
        private sealed class EventState : ABI.WinRT.Interop.EventSourceState<global::Windows.Foundation.TypedEventHandler<global::Brinomex.Native.NativeRecorder, bool>>
        {
            public EventState(IntPtr obj, int index) : base(obj, index)
            {
            }

            /// <summary>
            /// Stable invoke delegate bound to InvokeHandler for the bool event.
            /// </summary>
            protected override Windows.Foundation.TypedEventHandler<Brinomex.Native.NativeRecorder, bool> GetEventInvoke()
            {
                return new Windows.Foundation.TypedEventHandler<Brinomex.Native.NativeRecorder, bool>(InvokeHandler);
            }
            private void InvokeHandler(global::Brinomex.Native.NativeRecorder sender, bool args)
            {
                // Snapshot the subscribers once; the bool argument is passed through unchanged,
                // and an empty list makes the raise do nothing.
                var del = TargetDelegate;
                if (del is not null)
                {
                    del(sender, args);
                }
            }
        }
    }
}
