/*
 * Carries the complete set of native recorder parameters for one recording as a projected runtime
 * class: capture target, video size, rate and encoder, microphone and system audio with their
 * processing, and camera, background and focus effects. The recording service fills the target,
 * size, frame rate, bitrate, quality preset, audio choices and volumes, noise and ducking
 * settings, effects and output path from the user's configuration and settings; the other
 * properties keep the defaults set here.
 */
namespace Brinomex.Native
{
    /// <summary>
    /// Everything the native recorder needs for one recording. Volumes are 0–100; Mode selects
    /// which of MonitorHandle, WindowHandle and Region is the capture target.
    /// </summary>
    [WinRT.WindowsRuntimeType("Brinomex.Native")]
    [WinRT.ProjectedRuntimeClass(typeof(IRecordingConfig))]
    public sealed class RecordingConfig : IRecordingConfig
    {
        public int AudioBitrate { get; set; } = 192000;
        public double AudioBufferSeconds { get; set; } = 1.0;
        public int AudioChannels { get; set; } = 2;
        public int AudioLevelUpdateMs { get; set; } = 50;
        /// <summary>
        /// 480 samples at the 48000 Hz sample rate last 10 ms, the same span as
        /// AudioOutputIntervalMs.
        /// </summary>
        public int AudioOutputFrameSamples { get; set; } = 480;
        public double AudioOutputIntervalMs { get; set; } = 10.0;
        /// <summary>
        /// 48000 samples at 48000 Hz hold one second, the same span as AudioBufferSeconds.
        /// </summary>
        public int AudioRingBufferSamples { get; set; } = 48000;
        public int AudioSampleRate { get; set; } = 48000;
        public double AutoDuckingAmountDb { get; set; } = 12.0;
        public bool AutoDuckingEnabled { get; set; }
        public int BFrameCount { get; set; }
        public BackgroundEffectConfig BackgroundEffect { get; set; }
        public bool CABACEnabled { get; set; } = true;
        public int CameraPipelineLatencyMs { get; set; } = 100;
        public int CameraQueueSize { get; set; } = 3;
        public double DuckingAttack { get; set; } = 0.01;
        public double DuckingRelease { get; set; } = 0.3;
        public int FocusTransitionInMs { get; set; } = 300;
        public int FocusTransitionOutMs { get; set; } = 500;
        public FocusZoomConfig FocusZoom { get; set; }
        public int FrameRate { get; set; } = 30;
        /// <summary>
        /// At the default 30 frames per second, a two-second group of pictures puts a key frame
        /// every 60 frames.
        /// </summary>
        public int GOPSizeSeconds { get; set; } = 2;
        public int Height { get; set; } = 1080;
        public double MicBoostEnhancedMult { get; set; } = 1.5;
        public double MicBoostMax { get; set; } = 4.0;
        public double MicBoostMin { get; set; } = 1.0;
        public double MicBoostWithDSP { get; set; } = 2.0;
        public double MicTargetLevel { get; set; } = 0.25;
        public string MicrophoneId { get; set; } = string.Empty;
        public double MicrophoneVolume { get; set; } = 100.0;
        /// <summary>
        /// 320 by 180 has the 16:9 shape of the default 1920 by 1080, at one sixth of its width and
        /// height.
        /// </summary>
        public int MinFocusBoxHeight { get; set; } = 180;
        public int MinFocusBoxWidth { get; set; } = 320;
        /// <summary>
        /// The service sets this from RecordingMode, whose values up to Region share their numbers
        /// with CaptureMode.
        /// </summary>
        public CaptureMode Mode { get; set; } = CaptureMode.FullScreen;
        public ulong MonitorHandle { get; set; }
        public NoiseSuppressionMode NoiseMode { get; set; } = NoiseSuppressionMode.Optimized;
        public NoiseSuppressionStrength NoiseStrength { get; set; } = NoiseSuppressionStrength.High;
        public bool NoiseSuppression { get; set; }
        public string OutputPath { get; set; } = string.Empty;
        public int ProgressUpdateSeconds { get; set; } = 1;
        public EncoderQualityPreset QualityPreset { get; set; } = EncoderQualityPreset.Balanced;
        public int QualityVsSpeed { get; set; } = 50;
        public bool RecordAppAudio { get; set; }
        public bool RecordMicrophone { get; set; }
        public bool RecordSystemAudio { get; set; }
        public CaptureRegion Region { get; set; }
        public int ScreenCaptureBuffers { get; set; } = 3;
        public bool ShowCursor { get; set; } = true;
        public double SoftLimiterKnee { get; set; } = 0.1;
        public double SoftLimiterRatio { get; set; } = 4.0;
        public double SoftLimiterThreshold { get; set; } = 0.9;
        public double SystemAudioVolume { get; set; } = 100.0;
        /// <summary>
        /// The service replaces this default with width × height × frame rate × 0.1, or 0.06 for
        /// HEVC; 1920×1080 at 30 fps with H.264 gives 6,220,800.
        /// </summary>
        public int VideoBitrate { get; set; } = 8_000_000;
        public double VoiceThreshold { get; set; } = 0.02;
        public double VolumeSmoothCoeff { get; set; } = 0.9;
        public int Width { get; set; } = 1920;
        public ulong WindowHandle { get; set; }
    }
}
