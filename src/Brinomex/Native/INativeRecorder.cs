/*
 * Declares what the managed side calls on the native recorder through the Windows Runtime
 * projection: start, stop, pause and resume for a recording, a prepare step that is started later
 * or cancelled, live changes to volumes, cursor focus, zoom pulse, capture rectangle, background
 * effect and camera overlay, and a camera preview. Its events report progress, start, stop with
 * the output path, errors and preview frames, and its properties expose the recorder's current
 * state.
 */
using System.Runtime.InteropServices;

namespace Brinomex.Native
{
    /// <summary>
    /// The default interface of NativeRecorder. The Guid must match the one the native component
    /// registers, or activation fails.
    /// </summary>
    [WinRT.WindowsRuntimeType("Brinomex.Native")]
    [Guid("5B0E2A4C-7D13-5F8E-A6C1-2E9B4D7F3A10")]
    [WinRT.WindowsRuntimeHelperType(typeof(global::ABI.Brinomex.Native.INativeRecorder))]
    internal interface INativeRecorder
    {
        Windows.Foundation.IAsyncOperation<bool> StartAsync(RecordingConfig config);
        void Stop();
        void Pause();
        void Resume();
        /// <summary>
        /// PrepareAsync and StartPreparedAsync split a start in two; the service calls the second
        /// only after the first succeeded and IsPrepared is true.
        /// </summary>
        Windows.Foundation.IAsyncOperation<bool> PrepareAsync(RecordingConfig config);
        Windows.Foundation.IAsyncOperation<bool> PrepareCameraOverlayAsync();
        Windows.Foundation.IAsyncOperation<bool> StartPreparedAsync();
        void CancelPrepare();
        void SetMicrophoneVolume(double volume);
        void SetSystemAudioVolume(double volume);
        void SetFocusZoomConfig(FocusZoomConfig config);
        void ToggleCursorFocus(bool active);
        void TriggerZoomPulse();
        void UpdateSourceRect(CaptureRegion region);
        void SetBackgroundEffectConfig(BackgroundEffectConfig config);
        ulong GetSharedMaskHandle();
        void SetCameraOverlay(CameraOverlayConfig config);
        /// <summary>
        /// Takes the same fractions of the frame as CameraOverlayConfig's position and size.
        /// </summary>
        void UpdateCameraOverlayLayout(double x, double y, double width, double height);
        void SetOverlayBubblePreviewEnabled(bool enabled);
        Windows.Foundation.IAsyncOperation<bool> StartCameraPreviewAsync(string cameraId, int width, int height, int frameRate, BackgroundEffectConfig effect);
        void StopCameraPreview();
        void UpdatePreviewEffect(BackgroundEffectConfig effect);
        event Windows.Foundation.TypedEventHandler<NativeRecorder, bool> CursorFocusChanged;
        event Windows.Foundation.TypedEventHandler<NativeRecorder, string> ErrorOccurred;
        event Windows.Foundation.TypedEventHandler<NativeRecorder, Windows.Graphics.Imaging.SoftwareBitmap> PreviewFrameReady;
        event Windows.Foundation.TypedEventHandler<NativeRecorder, RecordingProgress> ProgressChanged;
        event Windows.Foundation.TypedEventHandler<NativeRecorder, object> Started;
        /// <summary>
        /// Stopped carries the output path, which completes the service's wait for a stop.
        /// </summary>
        event Windows.Foundation.TypedEventHandler<NativeRecorder, string> Stopped;
        event Windows.Foundation.TypedEventHandler<NativeRecorder, object> WindowMinimized;
        double DurationSeconds { get; }
        long FileSize { get; }
        bool HasMLEffectsSupport { get; }
        bool IsCameraOverlayActive { get; }
        bool IsCursorFocusActive { get; }
        bool IsPaused { get; }
        bool IsPrepared { get; }
        bool IsPreviewActive { get; }
        bool IsRecording { get; }
        string OutputPath { get; }
    }
}
