using Brinomex.Models;
using Brinomex.Native;
using Microsoft.UI.Xaml;
using Windows.Graphics.Imaging;
using Brinomex.WindowViews;

namespace Brinomex.Services;

/// <summary>
///     Interface for window management operations.
///     Handles opening, closing, and managing application windows.
/// </summary>
public interface IWindowService
{
    /// <summary>
    ///     Shows the login window.
    /// </summary>
    void ShowLoginWindow();

    /// <summary>
    ///     Shows the quick record window.
    /// </summary>
    void ShowQuickRecordWindow();

    /// <summary>
    /// Ensures the recording toolbar and camera bubble exist before Quick Record
    /// is shown. Normal shows keep layout reapplication enabled; shared hotkey
    /// preparation uses reapplyCameraLayout: false to create state without moving UI.
    /// </summary>
    Task ShowQuickRecordWindowAsync(bool reapplyCameraLayout = true);

    /// <summary>
    ///     Starts recording from the global hotkey.
    /// </summary>
    void StartRecordingFromHotkey();

    /// <summary>
    ///     Refreshes the Quick Record hotkey label for the current recording state.
    /// </summary>
    void RefreshQuickRecordHotkeyDisplay();

    /// <summary>
    ///     Brings the main login/Quick Record window to the foreground when it is visible.
    /// </summary>
    void BringMainAppWindowToForeground();

    /// <summary>
    ///     Shows the settings window.
    /// </summary>
    void ShowSettingsWindow();

    /// <summary>
    ///     Shows the recordings window.
    /// </summary>
    void ShowRecordingsWindow();

    /// <summary>
    ///     Shows the about window.
    /// </summary>
    void ShowAboutWindow();

    /// <summary>
    ///     Closes the settings window.
    /// </summary>
    void CloseSettingsWindow();

    /// <summary>
    /// Pre-warms the settings view in the background by creating it without showing the window.
    /// This makes subsequent ShowSettingsWindow() calls instant.
    /// </summary>
    void PreWarmSettingsView();

    /// <summary>
    ///     Shows the onboarding window for first-time users.
    /// </summary>
    void ShowOnboardingWindow();

    /// <summary>
    ///     Shows the update notification banner.
    /// </summary>
    Task ShowUpdateNotificationAsync(string currentVersion, string newVersion, string? releaseNotes = null);

    /// <summary>
    ///     Shows the non-blocking sticky modal for a remote REQUIRED decision or a
    ///     remote Deprecated cutoff deadline passing. No X, no close control — the
    ///     only ways out are "Update now" or kill-switch sign-out.
    /// </summary>
    Task ShowUpdateRequiredAsync(GateDecision decision);

    /// <summary>
    ///     Whether the REQUIRED modal is currently being shown. Used to block
    ///     recording, camera-PIP, and prewarm actions while the modal is up.
    /// </summary>
    bool IsUpdateRequiredModalVisible { get; }

    /// <summary>
    ///     Pre-warms the recording toolbar so that Record() can reuse it instantly.
    ///     Also marks the recorder's encoder prewarm as ready so the subsequent
    ///     Record Now click skips the extra countdown delay for immediate engine start.
    /// </summary>
    void PrepareRecordingToolbar();

    /// <summary>
    ///    In quick record disables all buttons until recording is done.
    ///    In vault toolbar, shows the extended Status/Duration segment, video-call layout flag disabled, and attaches global mouse-capturing hook.
    ///    In general, toolbar monitors mouse movement to show/hide itself based on whether the cursor is near it.
    /// </summary>
    /// <param name="displayId">The display identifier to show the toolbar on.</param>
    void ShowRecordingToolbar(string? displayId = null);
    
    /// <summary>
    ///     Hides the recording toolbar with animation.
    /// </summary>
    void HideRecordingToolbar();
    
    /// <summary>
    ///     Closes the recording toolbar window completely. Informs the state to recorder on not recording
    /// </summary>
    void CloseRecordingToolbar();

    /// <summary>
    ///     Gets whether the camera preview is enabled in the Quick Record window.
    /// </summary>
    bool IsCameraPreviewEnabled { get; }

    /// <summary>
    ///     Sets the camera preview enabled state in the Quick Record window.
    /// </summary>
    void SetCameraPreviewEnabled(bool enabled);

    /// <summary>
    ///     Applies camera-only bottom centered, or normal camera-bubble layout.
    /// Can be executed Immediately or with a countdown, if the RecordingToolbar is maximized. 
    /// </summary>
    Task SetQuickRecordCameraLayoutAsync(QuickRecordCameraLayout layout, string? displayId = null);

    /// <summary>
    ///     Shows the camera PIP window.
    /// </summary>
    void ShowCameraPIP();

    /// <summary>
    /// Opens the PIP window in shell-only mode (placeholder, optional close, drag strip).
    /// Does NOT subscribe to camera capture. Used for per-session hint offer; camera attaches only
    /// when the user later shows PiP via the toolbar or global hotkey. Mutually exclusive with transparent PIP.
    /// </summary>
    void ShowCameraPIPShellOnly();

    /// <summary>
    ///     Shows the WinUI camera PIP window.
    /// </summary>
    void ShowCameraPIPWinUI();

    /// <summary>
    ///     Hides the camera PIP window.
    /// </summary>
    void HideCameraPIP();

    /// <summary>
    ///     Closes the camera PIP window.
    /// </summary>
    /// <param name="cameraAlreadyStopped">
    /// True if the caller has already torn down known camera capture surfaces on the modal STA.
    /// When omitted (false), CloseWindow performs its own best-effort hardware cleanup.
    /// </param>
    void CloseCameraPIP(bool cameraAlreadyStopped = false);

    /// <summary>
    ///     Toggles the camera PIP window visibility.
    /// </summary>
    void ToggleCameraPIP();

    /// <summary>
    ///     Checks whether the Quick Record window is visible and not minimized.
    /// </summary>
    bool IsQuickRecordWindowVisible { get; }

    /// <summary>
    /// Drops camera preview + capture session holds while holding the Quick Record modal STA (before exclusive StopRecord).
    /// </summary>
    Task ReleaseCameraHardwareForExclusiveRecordingStopAsync();

    /// <summary>
    /// Restores Quick Record camera UI/capture after an exclusive StopRecord ran on the recording STA.
    /// </summary>
    /// <param name="showLoadingDuringRestore">
    /// Default true: user-initiated stops — show LoadingOverlay while camera preview +
    /// sync subscribe + PiP re-show are warming. Pass false for background auto-stop
    /// paths (RecordedWindowClosed / RecordingErrorEventArgs.ShowToUser==false) so the
    /// loading spinner is skipped — the user did not explicitly request a stop and the
    /// XAML panel swap + ~3s PiP warm would otherwise flash on screen unprompted.
    /// </param>
    Task RestoreCameraBubbleAfterExclusiveRecordingStopAsync(bool showLoadingDuringRestore = true);

    /// <summary>
    ///     Resolves which physical camera device to use based on the configuration.
    ///     Shared by both E2E and hardware camera pipeline paths to ensure consistency.
    /// </summary>
    CameraOverlayConfig? TryBuildCameraOverlayConfig(RecordingConfiguration config, BackgroundEffectConfig backgroundEffect);

    /// <summary>
    /// Sets whether the camera bubble window is excluded from screen capture (WDA_EXCLUDEFROMCAPTURE).
    /// Used during overlay recording so GDI screen frames only capture what's UNDER the bubble.
    /// </summary>
    void SetCameraBubbleExcludedFromCapture(bool excluded);

    /// <summary>
    /// Prepares the camera bubble for pure overlay recording:
    /// 1. Captures display reference frame BEFORE exclusion (has camera bubble)
    /// 2. Sets WDA_EXCLUDEFROMCAPTURE on the bubble window
    /// 3. Starts composite refresh timer for background updates
    /// </summary>
    Task PrepareCameraBubbleForOverlayRecordingAsync();

    /// <summary>
    /// Waits until the bubble has published at least one live camera frame through CameraBubbleView.
    /// External GDI recording must not clone the Quick Record page or start a second camera pipeline.
    /// </summary>
    Task<bool> WaitForCameraBubbleExternalPreviewFrameAsync(int timeoutMs = 2500);

    /// <summary>
    /// Ensures the live Quick Record bubble is visible and its app camera warmer is running before
    /// a camera STOP command captures the external GDI camera clone.
    /// </summary>
    Task<bool> EnsureCameraBubbleLiveBeforeRecordingAsync(int timeoutMs = 3000);

    /// <summary>
    /// Attaches the camera bubble to the shared recorder camera STOP using CameraBubbleView's
    /// app capture. The Silverlight/Composition visual tree is mounted once through the
    /// RecordingCameraOverlayCapture registry for composition/live preview while this sync
    /// callback copies already-ready bubble frames at record frame rate.
    /// </summary>
    Task AttachCameraBubbleToPureRecorderAsync(PureCameraRecorder recorder);

    /// <summary>
    /// Detaches the camera bubble from the application recorder camera STOP and unpauses
    /// the bubble view's own camera capture.
    /// </summary>
    Task DetachCameraBubbleFromRecorderAndRestoreAsync();

    /// <summary>
    /// Stops any app-owned synchronous bubble overlay source and releases its target.
    /// The registry can recreate a target later.
    /// </summary>
    Task DetachCameraBubbleExternalPreviewAsync(bool clearPreviewFrame = false);

    /// <summary>
    /// Hides the bubble on screen and detaches its app-owned overlay source.
    /// Camera capture itself remains controlled by the normal recorder camera STOP.
    /// </summary>
    Task HideCameraBubbleDuringOverlayRecordingAsync();

    /// <summary>
    /// Stops the shared Quick Record HardwareFallback + PiP MediaPlayerElement surfaces when
    /// nothing is logically holding the camera after stop/cancel. WorkerW owns the
    /// desktop-visible camera presentation now, so this tears down the MediaPlayerElement.
    /// Run from <see cref="CameraDeviceHoldCoordinator"/> after counts reach zero.
    /// </summary>
    Task<bool> StopCameraCaptureAsync();

    /// <summary>
    /// Full camera teardown for user cancel or discard: ML, hardware fallback, preview, PiP holds.
    /// Clears quick-record prewarm retry state. When closeWindows is true also closes Quick Record and PiP.
    /// </summary>
    Task<bool> ReleaseAllCameraHardwareAsync(bool closeWindows = false);

    /// <summary>
    /// Reopens the manual PiP Quick Record preview surface and leaves it visible.
    /// Preset <see cref="CameraPipHintOfferSessionKind.TransparentCameraHint"/> cannot show PiP.
    /// When idle prewarm holds were shed, the backend restores hardware/ML channels silently;
    /// ordinary manual reopen follows the normal ShowCameraPIP visibility path.
    /// </summary>
    Task StartCameraCaptureAsync();

    /// <summary>
    ///     Refreshes the camera preview settings (size, shape, flip, etc.) on the Quick Record window.
    /// </summary>
    void RefreshCameraPIPSettings();

    /// <summary>
    /// Updates the last-known mic-muted state so future Quick Record bubble-surface toggles
    /// inherit the caller's truth. The overlay do NOT mirror this state visually — recording
    /// toolbar is the single source of truth for all recording controls.
    /// </summary>
    void SyncMicrophoneMutedState(bool isMuted);

    /// <summary>
    /// Pre-warms the annotation overlay in a hidden state so Win+C can display it
    /// instantly with the loaded D2D annotation engine.
    /// </summary>
    void PrepareAnnotationOverlay();

    /// <summary>
    /// Shows the annotation overlay for drawing on screen.
    /// </summary>
    void ShowAnnotationOverlay();

    /// <summary>
    /// Hides the annotation overlay.
    /// </summary>
    void HideAnnotationOverlay();

    /// <summary>
    /// Refreshes the recording toolbar annotation toggle state after annotations
    /// are cleared and the overlay is closed to keep the cursor clickable.
    /// </summary>
    event EventHandler? AnnotationOverlayClosed;

    /// <summary>
    /// Shows the cursor highlight overlay for visualizing cursor during recording.
    /// </summary>
    void ShowCursorHighlightOverlay();

    /// <summary>
    /// Hides the cursor highlight overlay.
    /// </summary>
    void HideCursorHighlightOverlay();

    /// <summary>
    /// Updates the cursor highlight settings from settings service.
    /// </summary>
    void UpdateCursorHighlightSettings();

    /// <summary>
    /// Enables cursor focus mode (dimming/spotlight).
    /// </summary>
    void EnableCursorFocus();

    /// <summary>
    /// Disables cursor focus mode.
    /// </summary>
    void DisableCursorFocus();

    /// <summary>
    /// Shows the region selector overlay.
    /// </summary>
    Task<RegionSelectionResult> ShowRegionSelectorAsync();

    /// <summary>
    /// Shows the region indicator for recording.
    /// </summary>
    void ShowRegionIndicator(CaptureRegion region);

    /// <summary>
    /// Hides the region indicator.
    /// </summary>
    void HideRegionIndicator();

    /// <summary>
    /// Shows the countdown animation before recording begins.
    /// </summary>
    /// <param name="seconds">Number of seconds to count down from.</param>
    /// <param name="displayId">Optional display ID to show the countdown on.</param>
    Task ShowCountdownAsync(int seconds, string? displayId = null);

    /// <summary>
    ///     Hides all app windows at once for quick-hide functionality.
    /// </summary>
    void HideAllWindows();

    /// <summary>
    ///     Closes all windows for complete cleanup.
    /// </summary>
    void CloseAllWindows();

    /// <summary>
    ///     Performs complete cleanup of all windows and state for sign-out.
    ///     Closes all windows asynchronously to avoid blocking the UI thread.
    /// </summary>
    Task PerformSignOutCleanupAsync();

    /// <summary>
    ///     Closes the login window.
    /// </summary>
    void CloseLoginWindow();

    /// <summary>
    ///     Closes the quick record window.
    /// </summary>
    void CloseQuickRecordWindow();

    /// <summary>
    ///     Gets the main window handle.
    /// </summary>
    nint GetMainWindowHandle();

    #region Upload Window

    /// <summary>
    /// Shows the upload progress window.
    /// </summary>
    void ShowUploadWindow(string uploadId, string filePath);

    /// <summary>
    /// Updates upload progress in the upload window.
    /// </summary>
    void UpdateUploadProgress(string uploadId, double progress, string? speedDisplay, string? etaDisplay);

    /// <summary>
    /// Updates upload status message.
    /// </summary>
    void UpdateUploadStatus(string uploadId, string statusMessage);

    /// <summary>
    /// Shows upload completion state.
    /// </summary>
    void ShowUploadComplete(string uploadId, string? videoId, string? shareLink);

    /// <summary>
    /// Shows upload failure state.
    /// </summary>
    void ShowUploadFailed(string uploadId, string error);

    /// <summary>
    /// Hides the upload window.
    /// </summary>
    void HideUploadWindow();

    /// <summary>
    /// Gets the currently active upload window.
    /// </summary>
    UploadWindow? CurrentUploadWindow { get; }

    #endregion

    /// <summary>
    ///     Event triggered when a recording is uploaded and ready for customization (rename, copy link, etc.).
    /// </summary>
    event EventHandler<VideoRenameEventArgs>? VideoRenameRequested;

    /// <summary>
    /// Event raised when the Quick Record window is minimized.
    /// Listeners can use this to minimize related windows (e.g., PIP window).
    /// </summary>
    event EventHandler? QuickRecordWindowMinimized;

    /// <summary>
    /// Event raised when the Quick Record window is restored from minimized state.
    /// Listeners can use this to restore related windows (e.g., PIP window).
    /// </summary>
    event EventHandler? QuickRecordWindowRestored;

    /// <summary>
    /// Event raised when the Camera PIP window is closed.
    /// The Quick Record UI uses this to clear the active camera PiP WinUI target.
    /// </summary>
    event EventHandler? CameraPIPClosed;

    /// <summary>
    /// Event raised when display configuration changes (monitor added, removed, or reconfigured).
    /// Listeners should check for orphaned toolbars and revert to default display.
    /// </summary>
    event EventHandler? DisplayConfigurationChanged;

    /// <summary>
    /// Gets the window handle of the Camera PIP window, or 0 if not visible.
    /// </summary>
    nint GetCameraPIPWindowHandle();

    /// <summary>
    /// Applies camera-only PiP chrome on the same CameraPIPWindow as bubble mode (no second shell window).
    /// </summary>
    void SetCameraPIPForCameraOnlyMode();

    /// <summary>
    /// Restores normal screen+camera PiP chrome after camera-only mode.
    /// </summary>
    void ResetCameraPIPToNormalMode();

    /// <summary>
    /// Switches the PIP window to use a different camera device.
    /// </summary>
    void SwitchCameraPIPDevice(string cameraId);

    /// <summary>
    /// Gets the current position and size of the recording toolbar window.
    /// Returns null if the toolbar is not visible.
    /// </summary>
    (Windows.Graphics.PointInt32 Position, Windows.Graphics.SizeInt32 Size)? GetRecordingToolbarPosition();

    /// <summary>
    /// Updates just the background effect on the existing camera preview without rebuilding the camera pipeline.
    /// Direct method call to window - NO event bus for zero latency.
    /// </summary>
    Task UpdateCameraPreviewEffectAsync();

    /// <summary>
    /// Updates the native camera preview effect using unified recording-camera-state.
    /// Called by CameraPreviewEffectSyncService and ScreenEffectToggle to keep all 3 Win2D overlays in sync.
    /// </summary>
    void UpdateNativePreviewEffect();

    /// <summary>
    /// Shows the loading overlay during background removal transitions.
    /// </summary>
    void ShowCameraLoading();

    /// <summary>
    /// Hides the loading overlay after background removal transition completes.
    /// </summary>
    void HideCameraLoading();

    /// <summary>
    /// Checks if ML effects are available (models downloaded AND BE is running).
    /// Used by hardware fallback gating — blur/color can always stack with hardware.
    /// </summary>
    bool HasMLEffectsSupport();

    /// <summary>
    /// Shows the transparent camera PIP window with frame forwarding from main camera.
    /// Used for background removal on hardware cameras via ICCP frame forwarding.
    /// Frames are forwarded from CameraManager.FrameReceived event without Win2D conversion.
    /// </summary>
    void ShowTransparentCameraPIP();

    /// <summary>
    /// Hides the transparent camera PIP window without closing it.
    /// </summary>
    void HideTransparentCameraPIP();

    /// <summary>
    /// Closes and disposes the transparent camera PIP window.
    /// </summary>
    void CloseTransparentCameraPIP();

    /// <summary>
    /// Shows the transparent camera PIP window with frame forwarding from main camera.
    /// Used for background removal on hardware cameras via ICCP frame capture.
    /// Frames are forwarded from CameraManager.FrameReceived via queue.
    /// </summary>
    Task ShowTransparentCameraPIPWithFrameForwardingAsync();

    /// <summary>
    /// Stops frame forwarding to the transparent PIP window.
    /// </summary>
    void StopTransparentCameraFrameForwarding();

    /// <summary>
    /// Whether the transparent camera PIP window is currently visible.
    /// </summary>
    bool IsTransparentCameraPIPVisible { get; }

    /// <summary>
    /// Updates the transparent camera PIP shape (called when shape setting changes).
    /// </summary>
    void UpdateTransparentCameraPIPShape(string shape);

    /// <summary>
    /// Updates the transparent camera PIP size (called when size setting changes).
    /// </summary>
    void UpdateTransparentCameraPIPSize(int size);

    /// <summary>
    /// Updates the transparent camera PIP image source with a forwarded frame.
    /// Called directly without Win2D conversion for efficient frame forwarding.
    /// </summary>
    void UpdateTransparentCameraPIPFrame(SoftwareBitmap frame);

    /// <summary>
    /// Moves the PiP window to the specified display (called when screen is switched in video call layout).
    /// </summary>
    void MoveCameraPIPToDisplay(string displayId);

    /// <summary>
    /// Gets the PIP window bounds (position and size) of the display where the PiP window is currently located.
    /// </summary>
    System.Drawing.Rectangle GetRecordingDisplayBounds();

    /// <summary>
    /// Gets the PIP window DPI scale of the display where the PiP window is currently located.
    /// </summary>
    double GetRecordingDisplayDpiScale();

    /// <summary>
    /// Gets the PIP window work area (excluding taskbar) of the display where the PiP window is currently located.
    /// </summary>
    System.Drawing.Rectangle GetRecordingDisplayWorkArea();

    /// <summary>
    /// Resets the toolbar to default bottom-center position on the current recording display.
    /// Called when the target monitor is disconnected.
    /// </summary>
    void ResetToolbarToDefaultPosition();
}
