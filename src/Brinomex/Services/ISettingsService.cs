using Brinomex.Models;
using Microsoft.UI.Xaml;

namespace Brinomex.Services;

/// <summary>
///     Interface for application settings persistence and retrieval.
///     Manages user preferences and recording configuration.
/// </summary>
public interface ISettingsService
{
    // General Settings
    bool ShowOnStartup { get; set; }
    bool MinimizeToTray { get; set; }
    bool StartWithWindows { get; set; }
    string Language { get; set; }
    string AppTheme { get; set; }
    bool ShowCountdown { get; set; }
    int CountdownSeconds { get; set; }
    bool ShowToolbarInRecording { get; set; }
    bool ShowAnnotationToolbarInRecording { get; set; }
    string DefaultCamera { get; set; }
    string DefaultMicrophone { get; set; }

    // Noise Suppression Settings
    /// Whether RNN noise suppression is enabled on the microphone.
    bool NoiseSuppressionEnabled { get; set; }
    /// Preset mode: 0=Optimized, 1=Session, 2=Custom.
    /// Optimized uses nsnet2-20ms-48k-baseline; Session uses session-optimized-20ms-48k.
    int NoiseSuppressionMode { get; set; }
    /// Blend factor 0–100: 0 = raw mic audio, 100 = fully suppressed audio.
    int NoiseSuppressionStrength { get; set; }

    // Auto Ducking Settings
    /// Whether auto ducking is enabled. Attenuates system audio during mic speech.
    bool AutoDuckingEnabled { get; set; }
    /// Ducking amount in dB. The system audio is attenuated by this amount when speech is active.
    double AutoDuckingAmountDb { get; set; }

    // Audio Volume Settings
    double MicrophoneVolume { get; set; }
    /// <summary>
    /// The recording service's live volume setters take 0–100, so keep both stored volumes in that
    /// range before passing them on.
    /// </summary>
    double SystemAudioVolume { get; set; }
    bool RecordSystemAudio { get; set; }

    // Recording Defaults
    RecordingConfiguration DefaultRecordingConfig { get; set; }
    /// <summary>
    /// Set DefaultResolution and DefaultFrameRate through UpdateCanonicalRecordingQuality, or call
    /// RebuildDefaultRecordingConfig afterwards; assigning them alone leaves DefaultRecordingConfig
    /// stale for the recorder.
    /// </summary>
    VideoResolution DefaultResolution { get; set; }
    int DefaultFrameRate { get; set; }
    /// <summary>
    /// Gets or sets the default video codec.
    /// </summary>
    VideoCodec DefaultVideoCodec { get; set; }

    /// <summary>
    /// Gets or sets the encoder quality preset (speed vs quality tradeoff).
    /// </summary>
    EncoderQualityPreset EncoderQualityPreset { get; set; }

    /// <summary>
    /// Rebuilds the DefaultRecordingConfig with current resolution and frame rate from settings.
    /// Call this after DefaultResolution and DefaultFrameRate change.
    /// </summary>
    void RebuildDefaultRecordingConfig();

    string RecordHotkey { get; set; }
    string StopHotkey { get; set; }
    string AnnotationHotkey { get; set; }
    string CursorHighlightHotkey { get; set; }
    string CameraToggleHotkey { get; set; }
    string MicrophoneToggleHotkey { get; set; }
    string FocusHotkey { get; set; }
    string FlipCameraHotkey { get; set; }
    string CameraSizeIncreaseHotkey { get; set; }
    string CameraSizeDecreaseHotkey { get; set; }
    string CameraShapeCycleHotkey { get; set; }
    string AnnotationClearHotkey { get; set; }
    string AnnotationExitHotkey { get; set; }
    void ResetHotkeysToDefaults();

    // PIP Settings (for PIP mode recording)
    PIPConfiguration DefaultPIPConfig { get; set; }
    string CameraBubbleSize { get; set; }
    string CameraShape { get; set; }
    double CameraBubbleOpacity { get; set; }
    string CameraFillMode { get; set; }  // "Fit" or "Fill"
    bool CameraFlipped { get; set; }     // True if camera preview is flipped/mirrored
    string CameraBorderColor { get; set; }  // Hex color code
    double CameraBorderWidth { get; set; }  // 0-6 pixels
    /// <summary>
    /// This opacity uses a 0–100 scale while CameraShadowOpacity uses 0.0–1.0; convert when moving
    /// a value between them, e.g. 60 becomes 0.6.
    /// </summary>
    double CameraBorderOpacity { get; set; } // 0-100
    string CameraBorderStyle { get; set; }  // "solid", "dotted", "dashed"
    bool CameraShadowEnabled { get; set; }
    double CameraShadowRadius { get; set; }  // 0-40 pixels
    double CameraShadowOpacity { get; set; }  // 0.0-1.0
    bool ControlBarPinned { get; set; }

    // Background Effect Settings (Stack Panel Ordering: Effect → Camera → Toolbar)
    string BackgroundEffectType { get; set; }  // "None", "Blur", "Color", "Gradient", "Image"
    /// <summary>
    /// These string settings take only the spellings listed beside them; other text matches none of
    /// the listed options.
    /// </summary>
    string BlurIntensity { get; set; }  // "Light", "Medium", "Heavy"
    string BackgroundColorPreset { get; set; }  // "DarkNavy", "MidnightPurple", etc.
    string BackgroundGradientPreset { get; set; }  // "Ocean", "Sunset", etc.
    string BackgroundImagePreset { get; set; }  // Image path
    string BackgroundEffectQuality { get; set; }  // "Performance" or "Quality"
    string PreviousBackgroundEffectType { get; set; }  // Restored by the Blur icon (none/blur/single color)

    // Normalized camera position and behavior
    double CameraNormalizedX { get; set; }          // Normalized [0..1]
    /// <summary>
    /// Each value is a fraction from 0 to 1, not pixels, so it does not depend on display
    /// resolution; 0.5 means half the range.
    /// </summary>
    double CameraNormalizedY { get; set; }          // Normalized [0..1]
    double CameraNormalizedSize { get; set; }       // Normalized [0..1]
    string CameraDragBehavior { get; set; }         // "Pushthrough", "Stop", "Bounce", "Overlapping"
    /// <summary>
    /// The cached ID may name a display that has since been disconnected; display changes are
    /// expected to fall back to the default display.
    /// </summary>
    string CameraDisplayId { get; set; }            // Cached display ID

    // Recording Toolbar Position Settings
    int ToolbarPositionX { get; set; }
    int ToolbarPositionY { get; set; }
    /// <summary>
    /// If the saved coordinates point at a disconnected monitor, the window service resets the
    /// toolbar to bottom-centre on the recording display.
    /// </summary>
    ToolbarPosition ToolbarDefaultPosition { get; set; }

    // Cursor Highlight Settings
    string CursorHighlightStyle { get; set; }
    string CursorHighlightColor { get; set; }
    double CursorHighlightOpacity { get; set; }
    double CursorHighlightDiameter { get; set; }
    double CursorHighlightStrokeWidth { get; set; }
    bool ClickEffectsEnabled { get; set; }
    string RightClickColor { get; set; }

    // Focus/Zoom Settings
    bool EnableCursorFocus { get; set; }
    bool EnableZoomPulse { get; set; }
    string FocusBoxSize { get; set; }
    string SmoothingSpeed { get; set; }
    string DeadZone { get; set; }
    string ZoomIntensity { get; set; }

    // Cloud Upload Settings
    bool AutoUpload { get; set; }
    bool CopyLinkAfterUpload { get; set; }
    bool ShowNotificationAfterUpload { get; set; }
    bool ShareBubbleEnabled { get; set; }
    bool AutoCopyShareLink { get; set; }
    int ShareAutoDismissSeconds { get; set; }
    string ShareBubblePosition { get; set; }

    // Storage Settings
    string OutputDirectory { get; set; }
    int MaxLocalStorageMB { get; set; }

    // Advanced Settings
    bool VerboseLoggingEnabled { get; set; }

    // Update Settings
    bool AutoCheckUpdates { get; set; }
    bool AutoDownloadAndInstallUpdates { get; set; }
    string LastUpdateCheck { get; set; }
    string SkippedVersion { get; set; }

    /// <summary>
    /// Persists canonical recording quality across the two fields that store it:
    /// DefaultResolution + DefaultFrameRate (UI-facing) and DefaultRecordingConfig
    /// (recorder-facing). Keeping them in lockstep is critical — the recorder reads
    /// the config snapshot while the UI reads the scalars, and stale config values
    /// caused Quick Record to silently use resolution/fps from an old Settings save.
    /// Callers should invoke this single entry point instead of assigning DefaultResolution
    /// and DefaultFrameRate independently; the high-level Save() path already does this
    /// automatically, so only settings-page code that writes the scalar fields needs it.
    /// Does not write to disk — callers are still responsible for calling Save().
    /// </summary>
    void UpdateCanonicalRecordingQuality(VideoResolution resolution, int frameRate, VideoCodec videoCodec);

    /// <summary>
    /// UpdateCanonicalRecordingQuality does not write to disk, so call Save() after it to persist
    /// the change.
    /// </summary>
    void Save();
    void Load();
    void Reset();
    /// <summary>
    /// Read and write a key with the same type T; the key string is the only link between GetValue
    /// and SetValue.
    /// </summary>
    T? GetValue<T>(string key, T? defaultValue);
    void SetValue<T>(string key, T value);
}
