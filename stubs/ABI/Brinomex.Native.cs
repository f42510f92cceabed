// Stand-in for the generated ABI glue of Brinomex.Native. In a Windows build these members call the
// native component's virtual method tables; here they forward to the stand-in native object
// (stubs/Brinomex.Native) through the INativeRecorder and INativeRecorderStatics interfaces.
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using global::WinRT;
using ABI.WinRT.Interop;
using P = global::Brinomex.Native;
using F = global::Windows.Foundation;

namespace ABI.Brinomex.Native
{
    // Helper types named by the projection's WindowsRuntimeHelperType attributes.
    internal static class NativeRecorder { }
    internal static class INativeRecorder { }
    internal static class INativeRecorderStatics { }
    internal static class IRecordingConfig { }
    internal static class IRecordingProgress { }
    internal static class CaptureRegion { }
    internal static class FocusZoomConfig { }
    internal static class BackgroundEffectConfig { }
    internal static class CameraOverlayConfig { }

    internal sealed class NativeRecorderRcwFactoryAttribute : WinRTImplementationTypeRcwFactoryAttribute
    {
        public override object CreateInstance(IObjectReference objRef) => new P.NativeRecorder(objRef);
    }

    internal static class INativeRecorderStaticsMethods
    {
        public static Guid IID { get; } = typeof(P.INativeRecorderStatics).GUID;

        private static P.INativeRecorderStatics Statics(IObjectReference objRef) => objRef.AsInterface<P.INativeRecorderStatics>();

        public static void PreWarmEncoder(IObjectReference objRef) => Statics(objRef).PreWarmEncoder();
        public static void PreWarmRuntime(IObjectReference objRef) => Statics(objRef).PreWarmRuntime();
        public static void PreWarmMLModel(IObjectReference objRef) => Statics(objRef).PreWarmMLModel();
        public static bool HasHardwareEncoder(IObjectReference objRef) => Statics(objRef).HasHardwareEncoder();
    }

    internal static unsafe class INativeRecorderMethods
    {
        public static Guid IID { get; } = typeof(P.INativeRecorder).GUID;

        private static readonly ConditionalWeakTable<object, object>[] Sources = Enumerable.Range(0, 7).Select(_ => new ConditionalWeakTable<object, object>()).ToArray();
        private static readonly ConcurrentDictionary<long, Delegate> Registrations = new();
        private static long _lastToken;

        private static P.INativeRecorder Native(IObjectReference objRef) => objRef.AsInterface<P.INativeRecorder>();

        private static F.IAsyncOperation<bool> Operation(F.IAsyncOperation<bool> native)
        {
            _ = global::WinRT.GenericTypeInstantiations.Windows_Foundation_IAsyncOperation_1_Boolean.EnsureInitialized();
            return ABI.Windows.Foundation.IAsyncOperationMethods<bool, byte>.FromAbi(new IObjectReference(native));
        }

        public static F.IAsyncOperation<bool> StartAsync(IObjectReference objRef, P.RecordingConfig config) => Operation(Native(objRef).StartAsync(config));
        public static void Stop(IObjectReference objRef) => Native(objRef).Stop();
        public static void Pause(IObjectReference objRef) => Native(objRef).Pause();
        public static void Resume(IObjectReference objRef) => Native(objRef).Resume();
        public static F.IAsyncOperation<bool> PrepareAsync(IObjectReference objRef, P.RecordingConfig config) => Operation(Native(objRef).PrepareAsync(config));
        public static F.IAsyncOperation<bool> PrepareCameraOverlayAsync(IObjectReference objRef) => Operation(Native(objRef).PrepareCameraOverlayAsync());
        public static F.IAsyncOperation<bool> StartPreparedAsync(IObjectReference objRef) => Operation(Native(objRef).StartPreparedAsync());
        public static void CancelPrepare(IObjectReference objRef) => Native(objRef).CancelPrepare();
        public static void SetMicrophoneVolume(IObjectReference objRef, double volume) => Native(objRef).SetMicrophoneVolume(volume);
        public static void SetSystemAudioVolume(IObjectReference objRef, double volume) => Native(objRef).SetSystemAudioVolume(volume);
        public static void SetFocusZoomConfig(IObjectReference objRef, P.FocusZoomConfig config) => Native(objRef).SetFocusZoomConfig(config);
        public static void ToggleCursorFocus(IObjectReference objRef, bool active) => Native(objRef).ToggleCursorFocus(active);
        public static void TriggerZoomPulse(IObjectReference objRef) => Native(objRef).TriggerZoomPulse();
        public static void UpdateSourceRect(IObjectReference objRef, P.CaptureRegion region) => Native(objRef).UpdateSourceRect(region);
        public static void SetBackgroundEffectConfig(IObjectReference objRef, P.BackgroundEffectConfig config) => Native(objRef).SetBackgroundEffectConfig(config);
        public static ulong GetSharedMaskHandle(IObjectReference objRef) => Native(objRef).GetSharedMaskHandle();
        public static void SetCameraOverlay(IObjectReference objRef, P.CameraOverlayConfig config) => Native(objRef).SetCameraOverlay(config);
        public static void UpdateCameraOverlayLayout(IObjectReference objRef, double x, double y, double width, double height) => Native(objRef).UpdateCameraOverlayLayout(x, y, width, height);
        public static void SetOverlayBubblePreviewEnabled(IObjectReference objRef, bool enabled) => Native(objRef).SetOverlayBubblePreviewEnabled(enabled);
        public static F.IAsyncOperation<bool> StartCameraPreviewAsync(IObjectReference objRef, string cameraId, int width, int height, int frameRate, P.BackgroundEffectConfig effect) => Operation(Native(objRef).StartCameraPreviewAsync(cameraId, width, height, frameRate, effect));
        public static void StopCameraPreview(IObjectReference objRef) => Native(objRef).StopCameraPreview();
        public static void UpdatePreviewEffect(IObjectReference objRef, P.BackgroundEffectConfig effect) => Native(objRef).UpdatePreviewEffect(effect);

        public static double get_DurationSeconds(IObjectReference objRef) => Native(objRef).DurationSeconds;
        public static long get_FileSize(IObjectReference objRef) => Native(objRef).FileSize;
        public static bool get_HasMLEffectsSupport(IObjectReference objRef) => Native(objRef).HasMLEffectsSupport;
        public static bool get_IsCameraOverlayActive(IObjectReference objRef) => Native(objRef).IsCameraOverlayActive;
        public static bool get_IsCursorFocusActive(IObjectReference objRef) => Native(objRef).IsCursorFocusActive;
        public static bool get_IsPaused(IObjectReference objRef) => Native(objRef).IsPaused;
        public static bool get_IsPrepared(IObjectReference objRef) => Native(objRef).IsPrepared;
        public static bool get_IsPreviewActive(IObjectReference objRef) => Native(objRef).IsPreviewActive;
        public static bool get_IsRecording(IObjectReference objRef) => Native(objRef).IsRecording;
        public static string get_OutputPath(IObjectReference objRef) => Native(objRef).OutputPath;

        // One event source per wrapper and event; the index is the event's place in the interface.
        private static T Source<T>(int index, object thisObj, Func<T> create) where T : class =>
            (T)Sources[index].GetValue(thisObj, _ => create());

        public static global::WinRT._EventSource_global__Windows_Foundation_TypedEventHandler_global__Brinomex_Native_NativeRecorder__bool_ Get_CursorFocusChanged2(IObjectReference objRef, object thisObj) =>
            Source(0, thisObj, () => new global::WinRT._EventSource_global__Windows_Foundation_TypedEventHandler_global__Brinomex_Native_NativeRecorder__bool_(objRef, &Add_CursorFocusChanged, &Remove_CursorFocusChanged, 0));
        public static global::WinRT._EventSource_global__Windows_Foundation_TypedEventHandler_global__Brinomex_Native_NativeRecorder__string_ Get_ErrorOccurred2(IObjectReference objRef, object thisObj) =>
            Source(1, thisObj, () => new global::WinRT._EventSource_global__Windows_Foundation_TypedEventHandler_global__Brinomex_Native_NativeRecorder__string_(objRef, &Add_ErrorOccurred, &Remove_ErrorOccurred, 1));
        public static global::WinRT._EventSource_global__Windows_Foundation_TypedEventHandler_global__Brinomex_Native_NativeRecorder__global__Windows_Graphics_Imaging_SoftwareBitmap_ Get_PreviewFrameReady2(IObjectReference objRef, object thisObj) =>
            Source(2, thisObj, () => new global::WinRT._EventSource_global__Windows_Foundation_TypedEventHandler_global__Brinomex_Native_NativeRecorder__global__Windows_Graphics_Imaging_SoftwareBitmap_(objRef, &Add_PreviewFrameReady, &Remove_PreviewFrameReady, 2));
        public static global::WinRT._EventSource_global__Windows_Foundation_TypedEventHandler_global__Brinomex_Native_NativeRecorder__global__Brinomex_Native_RecordingProgress_ Get_ProgressChanged2(IObjectReference objRef, object thisObj) =>
            Source(3, thisObj, () => new global::WinRT._EventSource_global__Windows_Foundation_TypedEventHandler_global__Brinomex_Native_NativeRecorder__global__Brinomex_Native_RecordingProgress_(objRef, &Add_ProgressChanged, &Remove_ProgressChanged, 3));
        public static global::WinRT._EventSource_global__Windows_Foundation_TypedEventHandler_global__Brinomex_Native_NativeRecorder__object_ Get_Started2(IObjectReference objRef, object thisObj) =>
            Source(4, thisObj, () => new global::WinRT._EventSource_global__Windows_Foundation_TypedEventHandler_global__Brinomex_Native_NativeRecorder__object_(objRef, &Add_Started, &Remove_Started, 4));
        public static global::WinRT._EventSource_global__Windows_Foundation_TypedEventHandler_global__Brinomex_Native_NativeRecorder__string_ Get_Stopped2(IObjectReference objRef, object thisObj) =>
            Source(5, thisObj, () => new global::WinRT._EventSource_global__Windows_Foundation_TypedEventHandler_global__Brinomex_Native_NativeRecorder__string_(objRef, &Add_Stopped, &Remove_Stopped, 5));
        public static global::WinRT._EventSource_global__Windows_Foundation_TypedEventHandler_global__Brinomex_Native_NativeRecorder__object_ Get_WindowMinimized2(IObjectReference objRef, object thisObj) =>
            Source(6, thisObj, () => new global::WinRT._EventSource_global__Windows_Foundation_TypedEventHandler_global__Brinomex_Native_NativeRecorder__object_(objRef, &Add_WindowMinimized, &Remove_WindowMinimized, 6));

        // The native add entry keeps the marshaled handler and raises it through the instantiation's
        // invoke entry, with the object's own pointer as the sender.
        private static int Add<T>(IntPtr thisPtr, IntPtr handler, EventRegistrationToken* token, Action<P.INativeRecorder, F.TypedEventHandler<P.NativeRecorder, T>> add)
        {
            try
            {
                F.TypedEventHandler<P.NativeRecorder, T> relay = (_, args) => ABI.Windows.Foundation.TypedEventHandler<P.NativeRecorder, T>.Invoke(handler, thisPtr, args);
                add((P.INativeRecorder)IObjectReference.FromThisPtr(thisPtr)!, relay);
                token->Value = Interlocked.Increment(ref _lastToken);
                Registrations[token->Value] = relay;
                return 0;
            }
            catch (Exception ex)
            {
                return Marshal.GetHRForException(ex);
            }
        }

        private static int Remove<T>(IntPtr thisPtr, EventRegistrationToken token, Action<P.INativeRecorder, F.TypedEventHandler<P.NativeRecorder, T>> remove)
        {
            if (Registrations.TryRemove(token.Value, out var relay) && IObjectReference.FromThisPtr(thisPtr) is P.INativeRecorder native)
            {
                remove(native, (F.TypedEventHandler<P.NativeRecorder, T>)relay);
            }
            return 0;
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        private static int Add_CursorFocusChanged(IntPtr thisPtr, IntPtr handler, EventRegistrationToken* token) => Add<bool>(thisPtr, handler, token, static (n, d) => n.CursorFocusChanged += d);
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        private static int Remove_CursorFocusChanged(IntPtr thisPtr, EventRegistrationToken token) => Remove<bool>(thisPtr, token, static (n, d) => n.CursorFocusChanged -= d);
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        private static int Add_ErrorOccurred(IntPtr thisPtr, IntPtr handler, EventRegistrationToken* token) => Add<string>(thisPtr, handler, token, static (n, d) => n.ErrorOccurred += d);
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        private static int Remove_ErrorOccurred(IntPtr thisPtr, EventRegistrationToken token) => Remove<string>(thisPtr, token, static (n, d) => n.ErrorOccurred -= d);
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        private static int Add_PreviewFrameReady(IntPtr thisPtr, IntPtr handler, EventRegistrationToken* token) => Add<global::Windows.Graphics.Imaging.SoftwareBitmap>(thisPtr, handler, token, static (n, d) => n.PreviewFrameReady += d);
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        private static int Remove_PreviewFrameReady(IntPtr thisPtr, EventRegistrationToken token) => Remove<global::Windows.Graphics.Imaging.SoftwareBitmap>(thisPtr, token, static (n, d) => n.PreviewFrameReady -= d);
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        private static int Add_ProgressChanged(IntPtr thisPtr, IntPtr handler, EventRegistrationToken* token) => Add<P.RecordingProgress>(thisPtr, handler, token, static (n, d) => n.ProgressChanged += d);
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        private static int Remove_ProgressChanged(IntPtr thisPtr, EventRegistrationToken token) => Remove<P.RecordingProgress>(thisPtr, token, static (n, d) => n.ProgressChanged -= d);
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        private static int Add_Started(IntPtr thisPtr, IntPtr handler, EventRegistrationToken* token) => Add<object>(thisPtr, handler, token, static (n, d) => n.Started += d);
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        private static int Remove_Started(IntPtr thisPtr, EventRegistrationToken token) => Remove<object>(thisPtr, token, static (n, d) => n.Started -= d);
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        private static int Add_Stopped(IntPtr thisPtr, IntPtr handler, EventRegistrationToken* token) => Add<string>(thisPtr, handler, token, static (n, d) => n.Stopped += d);
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        private static int Remove_Stopped(IntPtr thisPtr, EventRegistrationToken token) => Remove<string>(thisPtr, token, static (n, d) => n.Stopped -= d);
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        private static int Add_WindowMinimized(IntPtr thisPtr, IntPtr handler, EventRegistrationToken* token) => Add<object>(thisPtr, handler, token, static (n, d) => n.WindowMinimized += d);
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        private static int Remove_WindowMinimized(IntPtr thisPtr, EventRegistrationToken token) => Remove<object>(thisPtr, token, static (n, d) => n.WindowMinimized -= d);
    }
}
