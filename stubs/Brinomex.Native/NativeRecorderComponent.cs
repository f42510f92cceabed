// Stand-in for the native recorder component (C++ on Windows: screen capture, camera, audio and the
// hardware encoder). It captures nothing: a recording is a plain-text file at OutputPath that
// describes what would be recorded and logs every progress tick and live change. There is no
// hardware encoder, ML model or GPU here, so those answers are false or 0.
using System.Globalization;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Foundation;
using Windows.Graphics.Imaging;

namespace Brinomex.Native.Component
{
    internal sealed class NativeRecorderFactory : global::WinRT.Interop.IActivationFactory, INativeRecorderStatics
    {
        /// <summary>How often each pre-warm ran, by name.</summary>
        internal static readonly Dictionary<string, int> PreWarmRuns = new();

        public object ActivateInstance() => new NativeRecorderObject();

        public void PreWarmEncoder() => Ran(nameof(PreWarmEncoder));
        public void PreWarmRuntime() => Ran(nameof(PreWarmRuntime));
        public void PreWarmMLModel() => Ran(nameof(PreWarmMLModel));
        public bool HasHardwareEncoder() => false;

        private static void Ran(string name)
        {
            lock (PreWarmRuns)
            {
                PreWarmRuns[name] = PreWarmRuns.GetValueOrDefault(name) + 1;
            }
        }
    }

    internal sealed class NativeRecorderObject : INativeRecorder
    {
        private readonly object _gate = new();
        private RecordingConfig? _prepared;
        private StreamWriter? _file;
        private Timer? _progressTimer;
        private Timer? _previewTimer;
        private DateTime _segmentStart;
        private double _completedSeconds;
        private CameraOverlayConfig _overlay;
        private BackgroundEffectConfig _effect;
        private BackgroundEffectConfig _previewEffect;
        private FocusZoomConfig _focusZoom;
        private bool _bubblePreview;

        public event TypedEventHandler<NativeRecorder, bool>? CursorFocusChanged;
        public event TypedEventHandler<NativeRecorder, string>? ErrorOccurred;
        public event TypedEventHandler<NativeRecorder, SoftwareBitmap>? PreviewFrameReady;
        public event TypedEventHandler<NativeRecorder, RecordingProgress>? ProgressChanged;
        public event TypedEventHandler<NativeRecorder, object>? Started;
        public event TypedEventHandler<NativeRecorder, string>? Stopped;
        public event TypedEventHandler<NativeRecorder, object>? WindowMinimized;

        public double DurationSeconds
        {
            get
            {
                lock (_gate)
                {
                    return _completedSeconds + (IsRecording && !IsPaused ? (DateTime.UtcNow - _segmentStart).TotalSeconds : 0);
                }
            }
        }

        public long FileSize => IsRecording ? _file!.BaseStream.Length : File.Exists(OutputPath) ? new FileInfo(OutputPath).Length : 0;
        public bool HasMLEffectsSupport => false;
        public bool IsCameraOverlayActive => _overlay.Enabled && _overlay.Visible && !string.IsNullOrEmpty(_overlay.CameraId);
        public bool IsCursorFocusActive { get; private set; }
        public bool IsPaused { get; private set; }
        public bool IsPrepared => _prepared is not null;
        public bool IsPreviewActive => _previewTimer is not null;
        public bool IsRecording => _file is not null;
        public string OutputPath { get; private set; } = string.Empty;

        public IAsyncOperation<bool> StartAsync(RecordingConfig config) => AsyncInfo.Run(_ => Task.Run(() => Start(config)));

        public IAsyncOperation<bool> PrepareAsync(RecordingConfig config) => AsyncInfo.Run(_ => Task.Run(() =>
        {
            if (IsRecording || !Validate(config))
            {
                return false;
            }
            _prepared = config;
            return true;
        }));

        public IAsyncOperation<bool> StartPreparedAsync() => AsyncInfo.Run(_ => Task.Run(() =>
        {
            var config = _prepared;
            if (config is null)
            {
                ErrorOccurred?.Invoke(null!, "No recording is prepared.");
                return false;
            }
            _prepared = null;
            return Start(config);
        }));

        public IAsyncOperation<bool> PrepareCameraOverlayAsync() => AsyncInfo.Run(_ => Task.FromResult(_overlay.Enabled && !string.IsNullOrEmpty(_overlay.CameraId)));

        public void CancelPrepare() => _prepared = null;

        private bool Validate(RecordingConfig config)
        {
            string? error = config.Width <= 0 || config.Height <= 0 ? $"Invalid size {config.Width}x{config.Height}."
                : config.FrameRate <= 0 ? $"Invalid frame rate {config.FrameRate}."
                : string.IsNullOrWhiteSpace(config.OutputPath) ? "No output path."
                : null;
            if (error is not null)
            {
                ErrorOccurred?.Invoke(null!, error);
            }
            return error is null;
        }

        private bool Start(RecordingConfig config)
        {
            lock (_gate)
            {
                if (IsRecording || !Validate(config))
                {
                    return false;
                }
                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(config.OutputPath))!);
                    _file = new StreamWriter(config.OutputPath, false) { AutoFlush = true };
                }
                catch (Exception ex)
                {
                    ErrorOccurred?.Invoke(null!, $"Cannot create {config.OutputPath}: {ex.Message}");
                    return false;
                }
                OutputPath = config.OutputPath;
                _completedSeconds = 0;
                _segmentStart = DateTime.UtcNow;
                IsPaused = false;
                _focusZoom = config.FocusZoom;
                var target = config.Mode switch
                {
                    CaptureMode.Window => $"window {config.WindowHandle}",
                    CaptureMode.Region => $"region {config.Region.X},{config.Region.Y} {config.Region.Width}x{config.Region.Height}",
                    _ => $"monitor {config.MonitorHandle}",
                };
                _file.WriteLine($"mode: {config.Mode}, target: {target}");
                _file.WriteLine($"size: {config.Width}x{config.Height}, fps: {config.FrameRate}, quality: {config.QualityPreset}, bitrate: {config.VideoBitrate}");
                _file.WriteLine(config.RecordMicrophone
                    ? $"microphone: {config.MicrophoneId}, volume {config.MicrophoneVolume}, noise suppression {(config.NoiseSuppression ? $"{config.NoiseMode}/{config.NoiseStrength}" : "off")}"
                    : "microphone: none");
                _file.WriteLine(config.RecordSystemAudio
                    ? $"system audio: volume {config.SystemAudioVolume}, auto ducking {(config.AutoDuckingEnabled ? $"{config.AutoDuckingAmountDb} dB" : "off")}"
                    : "system audio: none");
                _file.WriteLine(_overlay.Enabled
                    ? $"camera overlay: {_overlay.CameraId}, {_overlay.Shape}, {_overlay.FillMode}, at {Num(_overlay.X)},{Num(_overlay.Y)} size {Num(_overlay.Width)}x{Num(_overlay.Height)}{(_overlay.Visible ? "" : ", hidden")}, background {config.BackgroundEffect.Type}"
                    : "camera overlay: none");
                var period = TimeSpan.FromSeconds(Math.Max(1, config.ProgressUpdateSeconds));
                _progressTimer = new Timer(_ => Tick(), null, period, period);
            }
            Started?.Invoke(null!, null!);
            return true;
        }

        private static string Num(double value) => value.ToString("0.###", CultureInfo.InvariantCulture);

        private void Tick()
        {
            RecordingProgress progress;
            lock (_gate)
            {
                if (!IsRecording || IsPaused)
                {
                    return;
                }
                progress = new RecordingProgress { DurationSeconds = DurationSeconds, CurrentFps = 0, DroppedFrames = 0 };
                _file!.WriteLine($"progress: {Num(progress.DurationSeconds)} s");
                progress.FileSize = _file.BaseStream.Length;
            }
            ProgressChanged?.Invoke(null!, progress);
        }

        /// <summary>Writes one line for a live change; nothing is written outside a recording.</summary>
        private void Log(string line)
        {
            lock (_gate)
            {
                _file?.WriteLine($"{Num(DurationSeconds)} s: {line}");
            }
        }

        public void Stop()
        {
            string path;
            lock (_gate)
            {
                if (_file is null)
                {
                    return;
                }
                var duration = DurationSeconds;
                _progressTimer?.Dispose();
                _progressTimer = null;
                _file.WriteLine($"duration: {Num(duration)} s");
                _file.Dispose();
                _file = null;
                _completedSeconds = duration;
                IsPaused = false;
                IsCursorFocusActive = false;
                path = OutputPath;
            }
            Stopped?.Invoke(null!, path);
        }

        public void Pause()
        {
            lock (_gate)
            {
                if (!IsRecording || IsPaused)
                {
                    return;
                }
                _completedSeconds = DurationSeconds;
                IsPaused = true;
            }
            Log("paused");
        }

        public void Resume()
        {
            lock (_gate)
            {
                if (!IsRecording || !IsPaused)
                {
                    return;
                }
                IsPaused = false;
                _segmentStart = DateTime.UtcNow;
            }
            Log("resumed");
        }

        public void SetMicrophoneVolume(double volume) => Log($"microphone volume {Num(volume)}");
        public void SetSystemAudioVolume(double volume) => Log($"system audio volume {Num(volume)}");
        public void SetFocusZoomConfig(FocusZoomConfig config) => _focusZoom = config;

        public void ToggleCursorFocus(bool active)
        {
            IsCursorFocusActive = active;
            Log($"cursor focus {(active ? "on" : "off")}");
            CursorFocusChanged?.Invoke(null!, active);
        }

        public void TriggerZoomPulse() => Log(_focusZoom.ZoomPulseEnabled ? "zoom pulse" : "zoom pulse (disabled)");
        public void UpdateSourceRect(CaptureRegion region) => Log($"source rect {region.X},{region.Y} {region.Width}x{region.Height}");
        public void SetBackgroundEffectConfig(BackgroundEffectConfig config) => _effect = config;
        public ulong GetSharedMaskHandle() => 0;

        public void SetCameraOverlay(CameraOverlayConfig config)
        {
            _overlay = config;
            Log($"camera overlay {(config.Enabled ? config.Visible ? "shown" : "hidden" : "off")}");
        }

        public void UpdateCameraOverlayLayout(double x, double y, double width, double height)
        {
            (_overlay.X, _overlay.Y, _overlay.Width, _overlay.Height) = (x, y, width, height);
            Log($"camera overlay layout {Num(x)},{Num(y)} size {Num(width)}x{Num(height)}");
        }

        public void SetOverlayBubblePreviewEnabled(bool enabled) => _bubblePreview = enabled;

        public IAsyncOperation<bool> StartCameraPreviewAsync(string cameraId, int width, int height, int frameRate, BackgroundEffectConfig effect) => AsyncInfo.Run(_ => Task.Run(() =>
        {
            if (string.IsNullOrEmpty(cameraId) || width <= 0 || height <= 0 || frameRate <= 0)
            {
                ErrorOccurred?.Invoke(null!, $"Cannot preview camera '{cameraId}' at {width}x{height}, {frameRate} fps.");
                return false;
            }
            StopCameraPreview();
            _previewEffect = effect;
            var period = TimeSpan.FromSeconds(1.0 / frameRate);
            _previewTimer = new Timer(_ => PreviewFrameReady?.Invoke(null!, new SoftwareBitmap(BitmapPixelFormat.Bgra8, width, height, BitmapAlphaMode.Premultiplied)), null, period, period);
            return true;
        }));

        public void StopCameraPreview()
        {
            _previewTimer?.Dispose();
            _previewTimer = null;
        }

        public void UpdatePreviewEffect(BackgroundEffectConfig effect) => _previewEffect = effect;
    }
}
