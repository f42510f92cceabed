/*
 * Drives one recording at a time through the native recorder and mirrors its life in a
 * RecordingState whose status changes raise StateChanged. A start maps the user's
 * RecordingConfiguration and the settings into a native RecordingConfig, refusing with an Error
 * event when the target is missing, then starts directly or through a prepare-then-start pair.
 * Native progress updates the state and, in window mode, checks that the recorded window still
 * exists. A stop waits for the native Stopped event with a timeout and ends in Completed, or
 * deletes the file when cancelled.
 */
using Brinomex.Models;
using Brinomex.Native;
using Serilog;
using Windows.Graphics.Imaging;
using NativeQuality = Brinomex.Native.EncoderQualityPreset;

namespace Brinomex.Services;

/// <summary>
///     Records through the native recorder: maps a RecordingConfiguration and the settings to its
///     RecordingConfig, and follows its events through the RecordingStatus states.
/// </summary>
public class RecordingService : IRecordingService
{
    /// <summary>
    /// How long EndRecordingAsync waits for the native Stopped event before it reports an error.
    /// </summary>
    private static readonly TimeSpan StopTimeout = TimeSpan.FromSeconds(10);

    private readonly ISettingsService _settings;
    private readonly IDeviceService _devices;
    private readonly NativeRecorder _recorder = new();
    /// <summary>
    /// Created by each stop just before the native Stop call; the Stopped handler completes it with
    /// the output path.
    /// </summary>
    private TaskCompletionSource<string>? _stopped;
    /// <summary>
    /// What a successful prepare mapped, kept so StartPreparedRecordingAsync starts with the same
    /// configuration; cleared by that start and by CancelPrepare.
    /// </summary>
    private (RecordingConfiguration Configuration, RecordingConfig Native)? _prepared;
    /// <summary>
    /// The last overlay Map built; the camera toggle and layout calls edit this copy, so the next
    /// send keeps their changes.
    /// </summary>
    private CameraOverlayConfig _overlay;
    private bool _microphoneMuted;
    /// <summary>
    /// The volume restored on unmute; set from the setting when a recording begins and by
    /// SetMicrophoneVolume.
    /// </summary>
    private double _microphoneVolume;
    private bool _cameraEnabled = true;
    /// <summary>
    /// 0 or 1, exchanged atomically so only one window check runs while progress ticks keep
    /// arriving.
    /// </summary>
    private int _checkingWindow;

    public RecordingService(ISettingsService settings, IDeviceService devices)
    {
        _settings = settings;
        _devices = devices;
        _recorder.ProgressChanged += OnProgressChanged;
        // With no stop in progress _stopped may be null, and a second result for the same stop is
        // ignored by TrySetResult.
        _recorder.Stopped += (_, path) => _stopped?.TrySetResult(path);
        _recorder.ErrorOccurred += (_, message) => RaiseError(message);
        _recorder.CursorFocusChanged += (_, active) => CursorFocusChanged?.Invoke(this, active);
    }

    public RecordingState CurrentState { get; } = new();
    /// <summary>
    /// Paused counts as recording, so stop, cancel and the mute and camera toggles still work while
    /// paused.
    /// </summary>
    public bool IsRecording => CurrentState.Status is RecordingStatus.Recording or RecordingStatus.Paused;
    public bool IsPaused => CurrentState.Status == RecordingStatus.Paused;
    public RecordingMode CurrentMode => CurrentConfiguration?.Mode ?? RecordingMode.FullScreen;
    public bool HasMicrophone => _devices.Microphones.Count > 0;
    public bool IsMicrophoneRecordingEnabled { get; private set; }
    public bool IsMicrophoneStartedMuted { get; private set; }
    public bool IsCameraRecordingEnabled { get; private set; }
    public bool IsCameraStartedDisabled { get; private set; }
    public RecordingConfiguration? CurrentConfiguration { get; private set; }
    public bool IsPrepared => _recorder.IsPrepared;
    public bool IsCursorFocusActive => _recorder.IsCursorFocusActive;
    public bool IsCameraOverlayActive => _recorder.IsCameraOverlayActive;

    public event EventHandler<RecordingStateChangedEventArgs>? StateChanged;
    public event EventHandler<RecordingProgressEventArgs>? Progress;
    public event EventHandler<RecordingErrorEventArgs>? Error;
    public event EventHandler<bool>? CursorFocusChanged;
    public event EventHandler? RecordedWindowClosed;

    public Task<bool> StartRecordingAsync() => StartRecordingAsync(_settings.DefaultRecordingConfig);

    public async Task<bool> StartRecordingAsync(RecordingConfiguration config)
    {
        // Initializing and Stopping are refused too, so a second start cannot overlap one that is
        // beginning or ending.
        if (IsRecording || CurrentState.Status is RecordingStatus.Initializing or RecordingStatus.Stopping)
        {
            Log.Warning("[RecordingService] Start refused: a recording is already {Status}", CurrentState.Status);
            return false;
        }
        // A null result has already raised Error, and the status stays where it was.
        var native = Map(config);
        if (native is null)
        {
            return false;
        }
        SetStatus(RecordingStatus.Initializing);
        // Initializing is set before awaiting the native start, so another start during the await
        // is refused.
        return Began(config, native, await _recorder.StartAsync(native));
    }

    public async Task<bool> PrepareRecordingAsync(RecordingConfiguration? config)
    {
        config ??= _settings.DefaultRecordingConfig;
        // Runs before any check, so the encoder is warmed even when the prepare is refused.
        NativeRecorder.PreWarmEncoder();
        // Map sets the recorder's camera overlay, so it must not run during a recording or its start.
        var native = IsRecording || CurrentState.Status == RecordingStatus.Initializing ? null : Map(config);
        // A refused map or a failed native prepare returns false and leaves _prepared as it was.
        if (native is null || !await _recorder.PrepareAsync(native))
        {
            return false;
        }
        _prepared = (config, native);
        return true;
    }

    public async Task<bool> StartPreparedRecordingAsync()
    {
        // Needs both the native prepared flag and the mapped pair saved by PrepareRecordingAsync.
        if (!_recorder.IsPrepared || _prepared is not { } prepared || IsRecording)
        {
            return false;
        }
        SetStatus(RecordingStatus.Initializing);
        // Cleared before the await, so the prepared pair is used once even if the start fails.
        _prepared = null;
        return Began(prepared.Configuration, prepared.Native, await _recorder.StartPreparedAsync());
    }

    public void CancelPrepare()
    {
        _recorder.CancelPrepare();
        _prepared = null;
    }

    /// <summary>
    /// Finishes either kind of start: a failed native start ends in Error; a successful one resets
    /// duration, size and error, and records whether the microphone and camera started enabled,
    /// muted or hidden.
    /// </summary>
    private bool Began(RecordingConfiguration config, RecordingConfig native, bool started)
    {
        if (!started)
        {
            SetStatus(RecordingStatus.Error);
            return false;
        }
        CurrentConfiguration = config;
        CurrentState.OutputPath = native.OutputPath;
        CurrentState.Duration = TimeSpan.Zero;
        CurrentState.FileSize = 0;
        CurrentState.ErrorMessage = null;
        IsMicrophoneRecordingEnabled = native.RecordMicrophone;
        // Started muted only applies when the microphone is recorded at all.
        IsMicrophoneStartedMuted = native.RecordMicrophone && _microphoneMuted;
        _microphoneVolume = Volume(_settings.MicrophoneVolume);
        // _overlay holds what the last Map set; when that map used no camera it is default, and
        // both camera flags are false.
        IsCameraRecordingEnabled = _overlay.Enabled && _cameraEnabled;
        IsCameraStartedDisabled = _overlay.Enabled && !_cameraEnabled;
        SetStatus(RecordingStatus.Recording);
        Log.Information("[RecordingService] Recording {Mode} to {Path}", config.Mode, native.OutputPath);
        return true;
    }

    /// <summary>The native configuration for a recording, or null (with an Error) when it cannot be recorded.</summary>
    private RecordingConfig? Map(RecordingConfiguration config)
    {
        // Only CameraOnly refuses without a camera; ScreenAndCamera without one records the screen
        // alone.
        var needsCamera = config.Mode is RecordingMode.ScreenAndCamera or RecordingMode.CameraOnly;
        if (config.Mode == RecordingMode.CameraOnly && config.Camera is null)
        {
            return Refuse("Camera only recording needs a camera. Choose a camera first.");
        }
        if (config.Mode == RecordingMode.Window && config.Window is null)
        {
            return Refuse("Choose a window to record.");
        }
        if (config.Mode == RecordingMode.Region && (config.RegionWidth <= 0 || config.RegionHeight <= 0))
        {
            return Refuse("The region to record has no size.");
        }

        // With no display chosen, the device service's default is used; it is null when no display
        // is known, which gives handle 0 and a 1920×1080 target.
        var display = config.Display ?? _devices.GetDefaultDisplay();
        // FullScreen, Window and Region share their numbers with CaptureMode; the camera modes capture the screen.
        var mode = config.Mode <= RecordingMode.Region ? (CaptureMode)config.Mode : CaptureMode.FullScreen;
        var (targetWidth, targetHeight) = config.Mode switch
        {
            RecordingMode.Window => (config.Window!.Width, config.Window.Height),
            RecordingMode.Region => (config.RegionWidth, config.RegionHeight),
            _ => (display?.Width ?? 1920, display?.Height ?? 1080),
        };
        // Native takes the target's own size: a 1000×700 region records at 1000×700, while any
        // unlisted resolution records at 1920×1080 whatever the target.
        var (width, height) = config.Resolution switch
        {
            VideoResolution.Resolution720p => (1280, 720),
            VideoResolution.Resolution1440p => (2560, 1440),
            VideoResolution.Resolution4K => (3840, 2160),
            VideoResolution.Native => (targetWidth, targetHeight),
            _ => (1920, 1080),
        };
        // The microphone is requested only when one is chosen as well as enabled.
        var recordMicrophone = config.RecordMicrophone && config.Microphone is not null;
        // Bitrate example: 1920×1080 at 30 fps gives 6,220,800 with H.264 and 3,732,480 with HEVC,
        // and the long factor makes the product use long arithmetic. Noise strength 0–33 gives
        // Low, 34–66 Medium, and 67 and above High. System audio is never requested in CameraOnly
        // mode. The file name carries a timestamp to the millisecond and the output format in
        // lower case as its extension, so MP4 gives .mp4.
        var native = new RecordingConfig
        {
            Mode = mode,
            MonitorHandle = display?.Handle ?? 0,
            WindowHandle = config.Window?.Handle ?? 0,
            Region = new CaptureRegion { X = config.RegionX, Y = config.RegionY, Width = config.RegionWidth, Height = config.RegionHeight },
            Width = width,
            Height = height,
            FrameRate = config.FrameRate,
            // HEVC keeps the same quality at about 60% of H.264's bits.
            VideoBitrate = (int)(width * height * (long)config.FrameRate * (config.VideoCodec == VideoCodec.HEVC ? 0.06 : 0.1)),
            QualityPreset = (NativeQuality)config.QualityPreset,
            RecordMicrophone = recordMicrophone,
            MicrophoneId = recordMicrophone ? config.Microphone!.Id : string.Empty,
            MicrophoneVolume = _microphoneMuted ? 0 : Volume(_settings.MicrophoneVolume),
            RecordSystemAudio = config.RecordSystemAudio && config.Mode != RecordingMode.CameraOnly,
            SystemAudioVolume = Volume(_settings.SystemAudioVolume),
            NoiseSuppression = _settings.NoiseSuppressionEnabled,
            NoiseMode = (NoiseSuppressionMode)_settings.NoiseSuppressionMode,
            NoiseStrength = _settings.NoiseSuppressionStrength < 34 ? NoiseSuppressionStrength.Low
                : _settings.NoiseSuppressionStrength < 67 ? NoiseSuppressionStrength.Medium : NoiseSuppressionStrength.High,
            AutoDuckingEnabled = _settings.AutoDuckingEnabled,
            AutoDuckingAmountDb = _settings.AutoDuckingAmountDb,
            FocusZoom = new FocusZoomConfig { CursorFocusEnabled = _settings.EnableCursorFocus, ZoomPulseEnabled = _settings.EnableZoomPulse },
            OutputPath = Path.Combine(_settings.OutputDirectory, $"Recording_{DateTime.Now:yyyy-MM-dd_HH-mm-ss-fff}.{config.OutputFormat.ToString().ToLowerInvariant()}"),
        };

        // Reset first, so a configuration without a camera sends a disabled overlay instead of one
        // left from an earlier map.
        _overlay = default;
        if ((config.ShowCameraOverlay || needsCamera) && config.Camera is not null)
        {
            // CameraOnly fills the frame at 0,0 with size 1×1 as a filled rectangle; other modes
            // take the bubble's normalized position, size, shape and fill from the settings.
            var cameraOnly = config.Mode == RecordingMode.CameraOnly;
            var size = _settings.CameraNormalizedSize;
            _overlay = new CameraOverlayConfig
            {
                Enabled = true,
                Visible = _cameraEnabled,
                CameraId = config.Camera.Id,
                X = cameraOnly ? 0 : _settings.CameraNormalizedX,
                Y = cameraOnly ? 0 : _settings.CameraNormalizedY,
                Width = cameraOnly ? 1 : size,
                Height = cameraOnly ? 1 : size,
                Shape = cameraOnly ? CameraOverlayShape.Rectangle : ParseSetting(_settings.CameraShape, CameraOverlayShape.Circle),
                FillMode = cameraOnly ? CameraOverlayFillMode.Fill : ParseSetting(_settings.CameraFillMode, CameraOverlayFillMode.Fill),
                Mirrored = _settings.CameraFlipped,
                BorderWidth = _settings.CameraBorderWidth,
                BorderOpacity = _settings.CameraBorderOpacity,
                ShadowEnabled = _settings.CameraShadowEnabled,
            };
            // The background effect is built and sent only when a camera is used.
            native.BackgroundEffect = BackgroundEffect();
            _recorder.SetBackgroundEffectConfig(native.BackgroundEffect);
        }
        _recorder.SetCameraOverlay(_overlay);
        return native;
    }

    /// <summary>
    /// The settings spell two values differently from the native enums, Color and Heavy, so those
    /// are mapped by hand before parsing; Quality gives High and any other text gives Performance.
    /// </summary>
    private BackgroundEffectConfig BackgroundEffect() => new()
    {
        Type = _settings.BackgroundEffectType == "Color" ? BackgroundEffectType.SolidColor : ParseSetting(_settings.BackgroundEffectType, BackgroundEffectType.None),
        Blur = _settings.BlurIntensity == "Heavy" ? BlurIntensity.Strong : ParseSetting(_settings.BlurIntensity, BlurIntensity.Medium),
        Color = ParseSetting(_settings.BackgroundColorPreset, ColorPreset.DeepNavy),
        Gradient = ParseSetting(_settings.BackgroundGradientPreset, GradientPreset.OceanCalm),
        ImagePath = _settings.BackgroundImagePreset,
        Quality = _settings.BackgroundEffectQuality == "Quality" ? EffectQuality.High : EffectQuality.Performance,
    };

    /// <summary>A string setting's listed spelling as the native enum; any other text gives the fallback.</summary>
    private static T ParseSetting<T>(string value, T fallback) where T : struct, Enum =>
        Enum.TryParse<T>(value, true, out var parsed) && Enum.IsDefined(parsed) ? parsed : fallback;

    /// <summary>
    /// Clamps to 0–100: 150 becomes 100 and -5 becomes 0.
    /// </summary>
    private static double Volume(double volume) => Math.Clamp(volume, 0, 100);

    /// <summary>
    /// Returns null, so each of Map's checks can raise Error and refuse in one statement.
    /// </summary>
    private RecordingConfig? Refuse(string message)
    {
        RaiseError(message);
        return null;
    }

    /// <summary>
    /// Records the message and raises Error but leaves the status to the caller.
    /// </summary>
    private void RaiseError(string message)
    {
        Log.Warning("[RecordingService] {Message}", message);
        CurrentState.ErrorMessage = message;
        Error?.Invoke(this, new RecordingErrorEventArgs(message));
    }

    /// <summary>
    /// Setting the current status again raises nothing.
    /// </summary>
    private void SetStatus(RecordingStatus status)
    {
        var old = CurrentState.Status;
        if (old == status)
        {
            return;
        }
        CurrentState.Status = status;
        StateChanged?.Invoke(this, new RecordingStateChangedEventArgs(old, status));
    }

    /// <summary>
    /// An async void handler cannot pass exceptions on, so the window check's failures are caught
    /// below.
    /// </summary>
    private async void OnProgressChanged(NativeRecorder sender, RecordingProgress progress)
    {
        CurrentState.Duration = TimeSpan.FromSeconds(progress.DurationSeconds);
        CurrentState.FileSize = progress.FileSize;
        Progress?.Invoke(this, new RecordingProgressEventArgs(CurrentState.Duration, progress.FileSize));

        // Only window recordings are checked, and a tick that finds a check already running
        // returns at once.
        if (CurrentConfiguration is not { Mode: RecordingMode.Window, Window: { } window } || Interlocked.Exchange(ref _checkingWindow, 1) == 1)
        {
            return;
        }
        try
        {
            // IsRecording is checked again because the recording may have ended since the tick; a
            // window found neither by handle nor by process and title stops the recording.
            if (IsRecording && await _devices.TryResolveWindowAsync(window) is null)
            {
                Log.Information("[RecordingService] The recorded window {Title} was closed; stopping", window.Title);
                RecordedWindowClosed?.Invoke(this, EventArgs.Empty);
                await StopRecordingAsync();
            }
        }
        catch (Exception ex)
        {
            Log.Warning(ex, "[RecordingService] Cannot check the recorded window");
        }
        finally
        {
            // Reset in finally, so a failed check does not block later ones.
            Interlocked.Exchange(ref _checkingWindow, 0);
        }
    }

    public Task<bool> PauseRecordingAsync()
    {
        // Only a running, unpaused recording can pause; otherwise this returns false and sends
        // nothing.
        if (CurrentState.Status != RecordingStatus.Recording)
        {
            return Task.FromResult(false);
        }
        _recorder.Pause();
        SetStatus(RecordingStatus.Paused);
        return Task.FromResult(true);
    }

    public Task<bool> ResumeRecordingAsync()
    {
        if (CurrentState.Status != RecordingStatus.Paused)
        {
            return Task.FromResult(false);
        }
        _recorder.Resume();
        SetStatus(RecordingStatus.Recording);
        return Task.FromResult(true);
    }

    public async Task<string?> StopRecordingAsync()
    {
        var path = await EndRecordingAsync();
        if (path is null)
        {
            return null;
        }
        // Processing is passed through at once to Completed, so listeners see both transitions.
        SetStatus(RecordingStatus.Processing);
        CurrentState.OutputPath = path;
        SetStatus(RecordingStatus.Completed);
        Log.Information("[RecordingService] Saved {Path}", path);
        return path;
    }

    public async Task CancelRecordingAsync()
    {
        var path = await EndRecordingAsync();
        if (path is null)
        {
            return;
        }
        // The recorded file is deleted and the status returns to Idle instead of Completed.
        File.Delete(path);
        CurrentState.OutputPath = null;
        SetStatus(RecordingStatus.Idle);
    }

    /// <summary>Stops the native recorder and waits for its Stopped; null when nothing was recording.</summary>
    private async Task<string?> EndRecordingAsync()
    {
        // When not recording, there is nothing to stop, and both callers return without changing
        // the status.
        if (!IsRecording)
        {
            return null;
        }
        SetStatus(RecordingStatus.Stopping);
        // Continuations run asynchronously, so the native Stopped handler that completes this does
        // not run the rest of the stop inline.
        _stopped = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
        _recorder.Stop();
        try
        {
            // After a timeout the status is Error and the output path is not updated.
            return await _stopped.Task.WaitAsync(StopTimeout);
        }
        catch (TimeoutException)
        {
            RaiseError("The recorder did not stop in time.");
            SetStatus(RecordingStatus.Error);
            return null;
        }
    }

    public Task SetCameraEnabledAsync(bool enabled)
    {
        _cameraEnabled = enabled;
        // Outside a recording only the flag changes; the next Map uses it for the overlay's
        // visibility.
        if (IsRecording && _overlay.Enabled)
        {
            _overlay.Visible = enabled;
            _recorder.SetCameraOverlay(_overlay);
        }
        return Task.CompletedTask;
    }

    public Task SetMicrophoneMutedAsync(bool muted)
    {
        _microphoneMuted = muted;
        if (IsRecording && IsMicrophoneRecordingEnabled)
        {
            // Muted sends 0, and unmuting restores the last kept volume.
            _recorder.SetMicrophoneVolume(muted ? 0 : _microphoneVolume);
        }
        return Task.CompletedTask;
    }

    public void ToggleCursorFocus(bool active) => _recorder.ToggleCursorFocus(active);

    public void TriggerZoomPulse() => _recorder.TriggerZoomPulse();

    /// <summary>Kept for the unmute; a muted microphone stays at 0.</summary>
    public void SetMicrophoneVolume(double volume)
    {
        // Sent to the recorder whether or not a recording runs.
        _microphoneVolume = Volume(volume);
        _recorder.SetMicrophoneVolume(_microphoneMuted ? 0 : _microphoneVolume);
    }

    public void SetSystemAudioVolume(double volume) => _recorder.SetSystemAudioVolume(Volume(volume));

    public void UpdateCameraOverlayLayout(double x, double y, double width, double height)
    {
        (_overlay.X, _overlay.Y, _overlay.Width, _overlay.Height) = (x, y, width, height);
        // The new layout is also kept in _overlay, so a later camera toggle sends it again.
        _recorder.UpdateCameraOverlayLayout(x, y, width, height);
    }

    public async Task<byte[]?> GetPreviewAsync(RecordingConfiguration config)
    {
        if (config.Camera is null)
        {
            return null;
        }
        // The preview is requested at 640×360 and 30 fps with the current background effect.
        const int width = 640, height = 360;
        var frame = new TaskCompletionSource<SoftwareBitmap>(TaskCreationOptions.RunContinuationsAsynchronously);
        // Attached before the preview starts, so the first frame is not missed, and removed in
        // finally.
        Windows.Foundation.TypedEventHandler<NativeRecorder, SoftwareBitmap> onFrame = (_, bitmap) => frame.TrySetResult(bitmap);
        _recorder.PreviewFrameReady += onFrame;
        try
        {
            if (!await _recorder.StartCameraPreviewAsync(config.Camera.Id, width, height, 30, BackgroundEffect()))
            {
                return null;
            }
            // Waits up to five seconds for one frame; a timeout throws to the caller after the
            // finally block stops the preview.
            var bitmap = await frame.Task.WaitAsync(TimeSpan.FromSeconds(5));
            // Four bytes per pixel, so a 640×360 frame fills 921,600 bytes.
            var pixels = new Windows.Storage.Streams.Buffer((uint)(bitmap.PixelWidth * bitmap.PixelHeight * 4));
            bitmap.CopyToBuffer(pixels);
            return System.Runtime.InteropServices.WindowsRuntime.WindowsRuntimeBufferExtensions.ToArray(pixels, 0, (int)pixels.Capacity);
        }
        finally
        {
            _recorder.StopCameraPreview();
            _recorder.PreviewFrameReady -= onFrame;
        }
    }
}
