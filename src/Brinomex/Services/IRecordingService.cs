using Brinomex.Models;

namespace Brinomex.Services;

/// <summary>
///     Interface for recording operations.
///     Manages the lifecycle of screen and video recording.
/// </summary>
public interface IRecordingService
{
    /// <summary>
    ///     Gets the current recording state.
    /// </summary>
    RecordingState CurrentState { get; }

    /// <summary>
    ///     Gets whether the service is currently recording.
    /// </summary>
    bool IsRecording { get; }

    /// <summary>
    ///     Gets whether the service is currently paused.
    /// </summary>
    bool IsPaused { get; }

    /// <summary>
    ///     Gets the current recording mode (screen, camera, or both).
    /// </summary>
    RecordingMode CurrentMode { get; }

    /// <summary>
    ///     Gets whether a microphone device is available for recording.
    /// </summary>
    bool HasMicrophone { get; }

    /// <summary>
    ///     Gets whether microphone recording is enabled for the current/last recording session.
    ///     Returns true when microphone is selected, false if user selected "No Microphone".
    /// </summary>
    bool IsMicrophoneRecordingEnabled { get; }

    /// <summary>
    ///     Gets whether microphone recording started while the mic was muted.
    ///     This flag stays true for the session even if mic is unmuted mid-recording.
    /// </summary>
    bool IsMicrophoneStartedMuted { get; }

    /// <summary>
    ///     Gets whether camera recording is enabled for the current/last recording session.
    ///     Returns true when camera is selected and NOT disabled (hidden) at start.
    /// </summary>
    bool IsCameraRecordingEnabled { get; }

    /// <summary>
    ///     Gets whether camera recording started with the camera disabled/hidden.
    ///     Camera capture is still running, but the output is not composited.
    ///     This flag stays true for the session — camera will NOT appear in the recording.
    /// </summary>
    bool IsCameraStartedDisabled { get; }

    /// <summary>
    ///     Gets the current recording configuration.
    /// </summary>
    RecordingConfiguration? CurrentConfiguration { get; }

    /// <summary>
    ///     Event raised when the recording state changes.
    /// </summary>
    event EventHandler<RecordingStateChangedEventArgs>? StateChanged;

    /// <summary>
    ///     Event raised periodically with recording progress.
    /// </summary>
    event EventHandler<RecordingProgressEventArgs>? Progress;

    /// <summary>
    ///     Event raised when an error occurs during recording.
    /// </summary>
    event EventHandler<RecordingErrorEventArgs>? Error;

    /// <summary>
    ///     Event raised when cursor focus state changes.
    /// </summary>
    event EventHandler<bool>? CursorFocusChanged;

    /// <summary>
    ///     Event raised when the recorded window is closed by the user.
    ///     The recording service should treat this as a trigger to stop the recording.
    /// </summary>
    event EventHandler? RecordedWindowClosed;

    /// <summary>
    ///     Starts a new recording with the specified configuration.
    /// </summary>
    /// <param name="config">The recording configuration.</param>
    /// <returns>True if recording started successfully.</returns>
    Task<bool> StartRecordingAsync(RecordingConfiguration config);

    /// <summary>
    /// Starts recording using the configuration from the settings service.
    /// </summary>
    Task<bool> StartRecordingAsync();

    /// <summary>
    ///     Marks the encoder prewarm as ready for immediate use by a later
    ///     StartRecordingAsync call. Called by WindowService after a recognized
    ///     user-intent source (hover on the pre-Record popover, Quick Record window
    ///     shown, or Settings-driven invalidation) decides to warm up. Distinguishes
    ///     this from boot-time idle prewarm so Record Now can skip the extra 500ms
    ///     countdown delay when the player is already warm.
    /// </summary>
    /// <returns>True if all required encoders were successfully pre-warmed.</returns>
    Task<bool> PrepareRecordingAsync(RecordingConfiguration? config);

    /// <summary>
    /// Starts recording after PrepareRecordingAsync has been called, without creating the player again.
    /// </summary>
    Task<bool> StartPreparedRecordingAsync();

    /// <summary>
    /// Cancels prewarm state and stops ready/draining player work without touching an active recording.
    /// Used by Quick Record signout cleanup.
    /// </summary>
    void CancelPrepare();

    /// <summary>
    /// Whether a player is warmed and waiting for StartPreparedRecordingAsync.
    /// </summary>
    bool IsPrepared { get; }

    /// <summary>
    ///     Pauses the current recording.
    /// </summary>
    Task<bool> PauseRecordingAsync();

    /// <summary>
    ///     Resumes a paused recording.
    /// </summary>
    Task<bool> ResumeRecordingAsync();

    /// <summary>
    ///     Stops the current recording and returns the output file path.
    /// </summary>
    Task<string?> StopRecordingAsync();

    /// <summary>
    ///     Cancels the current recording without saving.
    /// </summary>
    Task CancelRecordingAsync();

    /// <summary>
    ///     Toggles camera visibility during recording.
    /// </summary>
    Task SetCameraEnabledAsync(bool enabled);

    /// <summary>
    ///     Sets microphone mute state.
    /// </summary>
    Task SetMicrophoneMutedAsync(bool muted);

    /// <summary>
    ///     Toggles cursor focus mode (dimming/spotlight).
    /// </summary>
    void ToggleCursorFocus(bool active);
    
    /// <summary>
    ///     Gets whether cursor focus is currently active.
    /// </summary>
    bool IsCursorFocusActive { get; }
    
    /// <summary>
    ///     Triggers a zoom pulse effect (click animation).
    /// </summary>
    void TriggerZoomPulse();

    /// <summary>
    ///     Captures a preview frame for the given configuration without starting a full recording.
    /// </summary>
    Task<byte[]?> GetPreviewAsync(RecordingConfiguration config);

    /// <summary>
    /// Adjusts microphone volume in real-time during recording.
    /// </summary>
    /// <param name="volume">Volume level (0-100).</param>
    void SetMicrophoneVolume(double volume);

    /// <summary>
    /// Adjusts system audio volume in real-time during recording.
    /// </summary>
    /// <param name="volume">Volume level (0-100).</param>
    void SetSystemAudioVolume(double volume);

    // ── Camera Overlay ──

    /// <summary>
    /// Whether camera overlay composition is active (MP4 direct mode with RenderTargetBitmap + CPU camera copy).
    /// </summary>
    bool IsCameraOverlayActive { get; }

    /// <summary>
    /// Updates camera overlay position/size for the RenderTargetBitmap overlay association.
    /// Called when user changes camera bubble size/position via UI.
    /// </summary>
    void UpdateCameraOverlayLayout(double x, double y, double width, double height);
}
