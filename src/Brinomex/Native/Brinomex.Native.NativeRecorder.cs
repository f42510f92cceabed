/*
 * Wraps the native Brinomex.Native.NativeRecorder Windows Runtime class so managed code can create
 * it, call it and subscribe to its events as an ordinary sealed class. Each instance holds one
 * reference to the native INativeRecorder interface in _inner. Every recording, preview, overlay
 * and property member forwards through that reference to INativeRecorderMethods. Static members
 * instead go through a statics factory reference that is cached in a static field and fetched
 * again when the cached one belongs to another COM context. Equality, hashing and custom interface
 * queries are all answered from the wrapped native object rather than from the managed wrapper.
 */
#pragma warning disable 0169 // The field 'xxx' is never used
#pragma warning disable 0414 // The field 'xxx' is assigned but its value is never used
#pragma warning disable 8019 // Unnecessary using directive
#pragma warning disable 8305 // Type is for evaluation purposes only and is subject to change or removal in future updates.
#pragma warning disable 8981 // The type name only contains lower-cased ascii characters. Such names may become reserved for the language.
#nullable enable

using System;

namespace Brinomex.Native
{
    [global::WinRT.WindowsRuntimeType("Brinomex.Native")]
    [global::WinRT.WindowsRuntimeHelperType(typeof(global::ABI.Brinomex.Native.NativeRecorder))]
    [global::ABI.Brinomex.Native.NativeRecorderRcwFactory]
    [global::WinRT.ProjectedRuntimeClass(typeof(INativeRecorder))]
    public sealed unsafe partial class NativeRecorder : global::System.Runtime.InteropServices.ICustomQueryInterface, global::WinRT.IWinRTObject, global::System.Runtime.InteropServices.IDynamicInterfaceCastable, global::System.Runtime.InteropServices.Marshalling.IUnmanagedVirtualMethodTableProvider
    {
        /// <summary>
        /// The native INativeRecorder reference, assigned once by either constructor; instance
        /// calls, event sources and the identity pointer are all read from it.
        /// </summary>
        private readonly global::WinRT.IObjectReference _inner;
        /// <summary>
        /// Static cache for the class's default activation factory, filled lazily by the property
        /// below and replaced when read from a different COM context.
        /// </summary>
        private static global::WinRT.IObjectReference? ___objRef_global__Brinomex_Native_NativeRecorder;
        /// <summary>
        /// Static cache for the factory queried for the statics interface; PreWarmEncoder,
        /// PreWarmRuntime, PreWarmMLModel and HasHardwareEncoder all go through it.
        /// </summary>
        private static global::WinRT.IObjectReference? ___objRef_global__Brinomex_Native_INativeRecorderStatics;
        /// <summary>
        /// Per-instance dictionaries exposed through IWinRTObject, left null until first requested
        /// and then created once by the Make methods below.
        /// </summary>
        private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference>? _queryInterfaceCache;
        private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object>? _additionalTypeData;

        /// <summary>
        /// Raw native pointer used for equality and hashing; both branches resolve to _inner, so it
        /// only yields a pointer once a constructor has assigned that field.
        /// </summary>
        private IntPtr ThisPtr => ((_inner is null) ? ((global::WinRT.IWinRTObject)this).NativeObject : _inner).ThisPtr;
        /// <summary>
        /// Instance members reach the INativeRecorder interface through this alias of _inner.
        /// </summary>
        private global::WinRT.IObjectReference _objRef_global__Brinomex_Native_INativeRecorder => _inner;

        /// <summary>
        /// Returns the activation factory for the <see cref="global:Brinomex.Native.NativeRecorder"/> runtime class.
        /// </summary>
        private static global::WinRT.IObjectReference _objRef_global__Brinomex_Native_NativeRecorder
        {
            get
            {
                // Copy the static field into a local so the context check and the return use the
                // same reference even if another thread replaces the field in between.
                var __localRef = ___objRef_global__Brinomex_Native_NativeRecorder;
                if (__localRef is not null && __localRef.IsInCurrentContext)
                {
                    return __localRef;
                }
                
                // Cache empty or bound to another COM context: fetch the factory again and store
                // it, so later reads on this context hit the cache.
                return ___objRef_global__Brinomex_Native_NativeRecorder = global::WinRT.ActivationFactory.Get("Brinomex.Native.NativeRecorder");
            }
        }
        
        /// <summary>
        /// Activates a brand-new native recorder through the default factory and receives it
        /// already queried for the INativeRecorder IID in one step.
        /// </summary>
        public NativeRecorder()
        {
            _inner = global::ABI.WinRT.Interop.IActivationFactoryMethods.ActivateInstanceUnsafe(
                    _objRef_global__Brinomex_Native_NativeRecorder,
                    global::ABI.Brinomex.Native.INativeRecorderMethods.IID);
            // _inner must be assigned before this line because ThisPtr dereferences it;
            // registering associates this wrapper with that native pointer in the interop layer's
            // object tracking.
            global::WinRT.ComWrappersSupport.RegisterObjectForInterface(this, ThisPtr);
            global::WinRT.ComWrappersHelper.Init(_inner, false);
        }
        /// <summary>
        /// Fetches the default factory on every call, bypassing the static cache and its context
        /// check, and asks it for the requested interface.
        /// </summary>
        public static TInterface As<TInterface>()
        {
            return global::WinRT.ActivationFactory.Get("Brinomex.Native.NativeRecorder").AsInterface<TInterface>();
        }
        /// <summary>
        /// Returns the activation factory for the <see cref="global:Brinomex.Native.NativeRecorder"/> runtime class.
        /// </summary>
        private static global::WinRT.IObjectReference _objRef_global__Brinomex_Native_INativeRecorderStatics
        {
            get
            {
                // Same snapshot-and-check as the default factory cache, applied to the statics
                // factory field.
                var __localRef = ___objRef_global__Brinomex_Native_INativeRecorderStatics;
                if (__localRef is not null && __localRef.IsInCurrentContext)
                {
                    return __localRef;
                }
                
                // Unlike the default factory, this one is requested for the INativeRecorderStatics
                // IID, so the static calls receive that interface directly.
                return ___objRef_global__Brinomex_Native_INativeRecorderStatics = global::WinRT.ActivationFactory.Get("Brinomex.Native.NativeRecorder", global::ABI.Brinomex.Native.INativeRecorderStaticsMethods.IID);
            }
        }
        /// <summary>
        /// Needs no instance: resolves the statics factory, cached when the context matches, and
        /// forwards to the native method.
        /// </summary>
        public static void PreWarmEncoder()
        {
            global::ABI.Brinomex.Native.INativeRecorderStaticsMethods.PreWarmEncoder(_objRef_global__Brinomex_Native_INativeRecorderStatics);
        }

        public static void PreWarmRuntime()
        {
            global::ABI.Brinomex.Native.INativeRecorderStaticsMethods.PreWarmRuntime(_objRef_global__Brinomex_Native_INativeRecorderStatics);
        }

        public static void PreWarmMLModel()
        {
            global::ABI.Brinomex.Native.INativeRecorderStaticsMethods.PreWarmMLModel(_objRef_global__Brinomex_Native_INativeRecorderStatics);
        }

        /// <summary>
        /// The answer comes straight from the native statics call on each invocation; nothing is
        /// cached on the managed side.
        /// </summary>
        public static bool HasHardwareEncoder()
        {
            return global::ABI.Brinomex.Native.INativeRecorderStaticsMethods.HasHardwareEncoder(_objRef_global__Brinomex_Native_INativeRecorderStatics);
        }


        /// <summary>
        /// A zero pointer maps to null; any other pointer is handed to MarshalInspectable to obtain
        /// a NativeRecorder wrapper for it.
        /// </summary>
        public static NativeRecorder FromAbi(nint thisPtr) => thisPtr == IntPtr.Zero ? null : global::WinRT.MarshalInspectable<NativeRecorder>.FromAbi(thisPtr);
        /// <summary>
        /// Wraps an existing native object instead of activating one: the reference is queried for
        /// INativeRecorder, and unlike the public constructor no registration or Init call is made
        /// here.
        /// </summary>
        internal NativeRecorder(global::WinRT.IObjectReference objRef)
        {
            _inner = objRef.As(global::ABI.Brinomex.Native.INativeRecorderMethods.IID);
        }

        /// <summary>
        /// Identity is the native pointer, not the wrapper: two wrappers over the same
        /// INativeRecorder pointer are equal, two nulls both become Zero and are equal, and null
        /// against a live wrapper is not.
        /// </summary>
        public static bool operator ==(NativeRecorder x, NativeRecorder y) => (x?.ThisPtr ?? IntPtr.Zero) == (y?.ThisPtr ?? IntPtr.Zero);
        public static bool operator !=(NativeRecorder x, NativeRecorder y) => !(x == y);
        public bool Equals(NativeRecorder other) => this == other;
        public override bool Equals(object obj) => obj is NativeRecorder o && this == o;
        /// <summary>
        /// Hashing the same pointer keeps GetHashCode consistent with the equality operator above.
        /// </summary>
        public override int GetHashCode() => ThisPtr.GetHashCode();
        bool global::WinRT.IWinRTObject.HasUnwrappableNativeObject => true;
        global::WinRT.IObjectReference global::WinRT.IWinRTObject.NativeObject => _inner;
        /// <summary>
        /// CompareExchange installs the new dictionary only while the field is still null, so
        /// threads racing on first use all return the single stored instance and the losing
        /// dictionaries are discarded.
        /// </summary>
        private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> MakeQueryInterfaceCache()
        {
            global::System.Threading.Interlocked.CompareExchange(ref _queryInterfaceCache, new(), null);
            return _queryInterfaceCache;
        }
        /// <summary>
        /// The field is read first, and the Make method only runs while it is still null.
        /// </summary>
        global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> global::WinRT.IWinRTObject.QueryInterfaceCache => _queryInterfaceCache ?? MakeQueryInterfaceCache();
        /// <summary>
        /// Same lock-free lazy creation as MakeQueryInterfaceCache, applied to the
        /// AdditionalTypeData dictionary.
        /// </summary>
        private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> MakeAdditionalTypeData()
        {
            global::System.Threading.Interlocked.CompareExchange(ref _additionalTypeData, new(), null);
            return _additionalTypeData;
        }
        global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> global::WinRT.IWinRTObject.AdditionalTypeData => _additionalTypeData ?? MakeAdditionalTypeData();

        /// <summary>
        /// Passes config to the native StartAsync and returns its operation; the bool result is
        /// delivered through the returned IAsyncOperation.
        /// </summary>
        public global::Windows.Foundation.IAsyncOperation<bool> StartAsync(global::Brinomex.Native.RecordingConfig config)
        {
            return global::ABI.Brinomex.Native.INativeRecorderMethods.StartAsync(_objRef_global__Brinomex_Native_INativeRecorder, config);
        }

        /// <summary>
        /// Stop, Pause and Resume forward with no arguments and no managed-side state checks;
        /// whether each is valid right now is left to the native object.
        /// </summary>
        public void Stop()
        {
            global::ABI.Brinomex.Native.INativeRecorderMethods.Stop(_objRef_global__Brinomex_Native_INativeRecorder);
        }

        public void Pause()
        {
            global::ABI.Brinomex.Native.INativeRecorderMethods.Pause(_objRef_global__Brinomex_Native_INativeRecorder);
        }

        public void Resume()
        {
            global::ABI.Brinomex.Native.INativeRecorderMethods.Resume(_objRef_global__Brinomex_Native_INativeRecorder);
        }

        /// <summary>
        /// PrepareAsync, PrepareCameraOverlayAsync, StartPreparedAsync and CancelPrepare are
        /// independent native calls; this wrapper adds no ordering between them, and IsPrepared
        /// reads the native state.
        /// </summary>
        public global::Windows.Foundation.IAsyncOperation<bool> PrepareAsync(global::Brinomex.Native.RecordingConfig config)
        {
            return global::ABI.Brinomex.Native.INativeRecorderMethods.PrepareAsync(_objRef_global__Brinomex_Native_INativeRecorder, config);
        }

        public global::Windows.Foundation.IAsyncOperation<bool> PrepareCameraOverlayAsync()
        {
            return global::ABI.Brinomex.Native.INativeRecorderMethods.PrepareCameraOverlayAsync(_objRef_global__Brinomex_Native_INativeRecorder);
        }

        public global::Windows.Foundation.IAsyncOperation<bool> StartPreparedAsync()
        {
            return global::ABI.Brinomex.Native.INativeRecorderMethods.StartPreparedAsync(_objRef_global__Brinomex_Native_INativeRecorder);
        }

        public void CancelPrepare()
        {
            global::ABI.Brinomex.Native.INativeRecorderMethods.CancelPrepare(_objRef_global__Brinomex_Native_INativeRecorder);
        }

        /// <summary>
        /// The volume is passed through unchanged; no range is checked on the managed side, for
        /// either microphone or system audio.
        /// </summary>
        public void SetMicrophoneVolume(double volume)
        {
            global::ABI.Brinomex.Native.INativeRecorderMethods.SetMicrophoneVolume(_objRef_global__Brinomex_Native_INativeRecorder, volume);
        }

        public void SetSystemAudioVolume(double volume)
        {
            global::ABI.Brinomex.Native.INativeRecorderMethods.SetSystemAudioVolume(_objRef_global__Brinomex_Native_INativeRecorder, volume);
        }

        public void SetFocusZoomConfig(global::Brinomex.Native.FocusZoomConfig config)
        {
            global::ABI.Brinomex.Native.INativeRecorderMethods.SetFocusZoomConfig(_objRef_global__Brinomex_Native_INativeRecorder, config);
        }

        public void ToggleCursorFocus(bool active)
        {
            global::ABI.Brinomex.Native.INativeRecorderMethods.ToggleCursorFocus(_objRef_global__Brinomex_Native_INativeRecorder, active);
        }

        public void TriggerZoomPulse()
        {
            global::ABI.Brinomex.Native.INativeRecorderMethods.TriggerZoomPulse(_objRef_global__Brinomex_Native_INativeRecorder);
        }

        /// <summary>
        /// The region value is handed to the native UpdateSourceRect as is, with no validation
        /// here.
        /// </summary>
        public void UpdateSourceRect(global::Brinomex.Native.CaptureRegion region)
        {
            global::ABI.Brinomex.Native.INativeRecorderMethods.UpdateSourceRect(_objRef_global__Brinomex_Native_INativeRecorder, region);
        }

        public void SetBackgroundEffectConfig(global::Brinomex.Native.BackgroundEffectConfig config)
        {
            global::ABI.Brinomex.Native.INativeRecorderMethods.SetBackgroundEffectConfig(_objRef_global__Brinomex_Native_INativeRecorder, config);
        }

        /// <summary>
        /// Returns the native value exactly as produced, with no conversion or ownership handling
        /// on the managed side.
        /// </summary>
        public ulong GetSharedMaskHandle()
        {
            return global::ABI.Brinomex.Native.INativeRecorderMethods.GetSharedMaskHandle(_objRef_global__Brinomex_Native_INativeRecorder);
        }

        public void SetCameraOverlay(global::Brinomex.Native.CameraOverlayConfig config)
        {
            global::ABI.Brinomex.Native.INativeRecorderMethods.SetCameraOverlay(_objRef_global__Brinomex_Native_INativeRecorder, config);
        }

        /// <summary>
        /// The four layout values go through as separate doubles in x, y, width, height order.
        /// </summary>
        public void UpdateCameraOverlayLayout(double x, double y, double width, double height)
        {
            global::ABI.Brinomex.Native.INativeRecorderMethods.UpdateCameraOverlayLayout(_objRef_global__Brinomex_Native_INativeRecorder, x, y, width, height);
        }

        public void SetOverlayBubblePreviewEnabled(bool enabled)
        {
            global::ABI.Brinomex.Native.INativeRecorderMethods.SetOverlayBubblePreviewEnabled(_objRef_global__Brinomex_Native_INativeRecorder, enabled);
        }

        /// <summary>
        /// Camera id, size, frame rate and initial effect are forwarded unchanged; the effect can
        /// be replaced later through UpdatePreviewEffect.
        /// </summary>
        public global::Windows.Foundation.IAsyncOperation<bool> StartCameraPreviewAsync(string cameraId, int width, int height, int frameRate, global::Brinomex.Native.BackgroundEffectConfig effect)
        {
            return global::ABI.Brinomex.Native.INativeRecorderMethods.StartCameraPreviewAsync(_objRef_global__Brinomex_Native_INativeRecorder, cameraId, width, height, frameRate, effect);
        }

        public void StopCameraPreview()
        {
            global::ABI.Brinomex.Native.INativeRecorderMethods.StopCameraPreview(_objRef_global__Brinomex_Native_INativeRecorder);
        }

        public void UpdatePreviewEffect(global::Brinomex.Native.BackgroundEffectConfig effect)
        {
            global::ABI.Brinomex.Native.INativeRecorderMethods.UpdatePreviewEffect(_objRef_global__Brinomex_Native_INativeRecorder, effect);
        }

        /// <summary>
        /// Each add or remove asks INativeRecorderMethods for this instance's event source for the
        /// handler type and subscribes or unsubscribes there; event source classes for each handler
        /// shape used here are defined in the WinRT namespace.
        /// </summary>
        public event global::Windows.Foundation.TypedEventHandler<global::Brinomex.Native.NativeRecorder, bool> CursorFocusChanged
        {
            add => global::ABI.Brinomex.Native.INativeRecorderMethods.Get_CursorFocusChanged2(_objRef_global__Brinomex_Native_INativeRecorder, this).Subscribe(value);
            remove => global::ABI.Brinomex.Native.INativeRecorderMethods.Get_CursorFocusChanged2(_objRef_global__Brinomex_Native_INativeRecorder, this).Unsubscribe(value);
        }

        /// <summary>
        /// ErrorOccurred and Stopped are both declared with a string argument and share that
        /// handler shape.
        /// </summary>
        public event global::Windows.Foundation.TypedEventHandler<global::Brinomex.Native.NativeRecorder, string> ErrorOccurred
        {
            add => global::ABI.Brinomex.Native.INativeRecorderMethods.Get_ErrorOccurred2(_objRef_global__Brinomex_Native_INativeRecorder, this).Subscribe(value);
            remove => global::ABI.Brinomex.Native.INativeRecorderMethods.Get_ErrorOccurred2(_objRef_global__Brinomex_Native_INativeRecorder, this).Unsubscribe(value);
        }

        /// <summary>
        /// Subscribers receive each preview frame as a SoftwareBitmap argument.
        /// </summary>
        public event global::Windows.Foundation.TypedEventHandler<global::Brinomex.Native.NativeRecorder, global::Windows.Graphics.Imaging.SoftwareBitmap> PreviewFrameReady
        {
            add => global::ABI.Brinomex.Native.INativeRecorderMethods.Get_PreviewFrameReady2(_objRef_global__Brinomex_Native_INativeRecorder, this).Subscribe(value);
            remove => global::ABI.Brinomex.Native.INativeRecorderMethods.Get_PreviewFrameReady2(_objRef_global__Brinomex_Native_INativeRecorder, this).Unsubscribe(value);
        }

        public event global::Windows.Foundation.TypedEventHandler<global::Brinomex.Native.NativeRecorder, global::Brinomex.Native.RecordingProgress> ProgressChanged
        {
            add => global::ABI.Brinomex.Native.INativeRecorderMethods.Get_ProgressChanged2(_objRef_global__Brinomex_Native_INativeRecorder, this).Subscribe(value);
            remove => global::ABI.Brinomex.Native.INativeRecorderMethods.Get_ProgressChanged2(_objRef_global__Brinomex_Native_INativeRecorder, this).Unsubscribe(value);
        }

        /// <summary>
        /// Started and WindowMinimized carry a plain object argument.
        /// </summary>
        public event global::Windows.Foundation.TypedEventHandler<global::Brinomex.Native.NativeRecorder, object> Started
        {
            add => global::ABI.Brinomex.Native.INativeRecorderMethods.Get_Started2(_objRef_global__Brinomex_Native_INativeRecorder, this).Subscribe(value);
            remove => global::ABI.Brinomex.Native.INativeRecorderMethods.Get_Started2(_objRef_global__Brinomex_Native_INativeRecorder, this).Unsubscribe(value);
        }

        public event global::Windows.Foundation.TypedEventHandler<global::Brinomex.Native.NativeRecorder, string> Stopped
        {
            add => global::ABI.Brinomex.Native.INativeRecorderMethods.Get_Stopped2(_objRef_global__Brinomex_Native_INativeRecorder, this).Subscribe(value);
            remove => global::ABI.Brinomex.Native.INativeRecorderMethods.Get_Stopped2(_objRef_global__Brinomex_Native_INativeRecorder, this).Unsubscribe(value);
        }

        public event global::Windows.Foundation.TypedEventHandler<global::Brinomex.Native.NativeRecorder, object> WindowMinimized
        {
            add => global::ABI.Brinomex.Native.INativeRecorderMethods.Get_WindowMinimized2(_objRef_global__Brinomex_Native_INativeRecorder, this).Subscribe(value);
            remove => global::ABI.Brinomex.Native.INativeRecorderMethods.Get_WindowMinimized2(_objRef_global__Brinomex_Native_INativeRecorder, this).Unsubscribe(value);
        }

        /// <summary>
        /// Every property getter calls into the native object on each read; no value is cached in
        /// the wrapper.
        /// </summary>
        public double DurationSeconds
        {
            get => global::ABI.Brinomex.Native.INativeRecorderMethods.get_DurationSeconds(_objRef_global__Brinomex_Native_INativeRecorder);
        }
        public long FileSize
        {
            get => global::ABI.Brinomex.Native.INativeRecorderMethods.get_FileSize(_objRef_global__Brinomex_Native_INativeRecorder);
        }
        public bool HasMLEffectsSupport
        {
            get => global::ABI.Brinomex.Native.INativeRecorderMethods.get_HasMLEffectsSupport(_objRef_global__Brinomex_Native_INativeRecorder);
        }
        public bool IsCameraOverlayActive
        {
            get => global::ABI.Brinomex.Native.INativeRecorderMethods.get_IsCameraOverlayActive(_objRef_global__Brinomex_Native_INativeRecorder);
        }
        public bool IsCursorFocusActive
        {
            get => global::ABI.Brinomex.Native.INativeRecorderMethods.get_IsCursorFocusActive(_objRef_global__Brinomex_Native_INativeRecorder);
        }
        public bool IsPaused
        {
            get => global::ABI.Brinomex.Native.INativeRecorderMethods.get_IsPaused(_objRef_global__Brinomex_Native_INativeRecorder);
        }
        public bool IsPrepared
        {
            get => global::ABI.Brinomex.Native.INativeRecorderMethods.get_IsPrepared(_objRef_global__Brinomex_Native_INativeRecorder);
        }
        public bool IsPreviewActive
        {
            get => global::ABI.Brinomex.Native.INativeRecorderMethods.get_IsPreviewActive(_objRef_global__Brinomex_Native_INativeRecorder);
        }
        public bool IsRecording
        {
            get => global::ABI.Brinomex.Native.INativeRecorderMethods.get_IsRecording(_objRef_global__Brinomex_Native_INativeRecorder);
        }
        public string OutputPath
        {
            get => global::ABI.Brinomex.Native.INativeRecorderMethods.get_OutputPath(_objRef_global__Brinomex_Native_INativeRecorder);
        }
        /// <summary>
        /// Always false, so no IID is diverted away from the native object in GetInterfaceImpl.
        /// </summary>
        private bool IsOverridableInterface(Guid iid)
        {
            return false;
        }
        private global::System.Runtime.InteropServices.CustomQueryInterfaceResult GetInterfaceImpl(ref Guid iid, out IntPtr ppv)
        {
            // ppv is zeroed first so the early NotHandled return leaves it as Zero.
            ppv = IntPtr.Zero;
            // IInspectable is declined with NotHandled, leaving it to the runtime's normal
            // handling rather than the native object.
            if (IsOverridableInterface(iid) || global::WinRT.Interop.IID.IID_IInspectable == iid)
            {
                return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.NotHandled;
            }

            // Any other IID is queried on the native object; a non-negative HRESULT means ppv now
            // holds the native interface and the query counts as Handled.
            return ((global::WinRT.IWinRTObject)this).NativeObject.TryAs(iid, out ppv) >= 0 ? global::System.Runtime.InteropServices.CustomQueryInterfaceResult.Handled : global::System.Runtime.InteropServices.CustomQueryInterfaceResult.NotHandled;
        }
        global::System.Runtime.InteropServices.CustomQueryInterfaceResult global::System.Runtime.InteropServices.ICustomQueryInterface.GetInterface(ref Guid iid, out IntPtr ppv) => GetInterfaceImpl(ref iid, out ppv);
    }
}
