/*
 * Declares the Windows Runtime recording configuration interface, whose marshaling goes through
 * the ABI helper type named in its attribute. It exposes read-write properties covering the
 * capture target and video encoding, microphone and system audio mixing, and noise suppression.
 * Further properties cover ducking and soft limiting, focus zoom and background effects.
 */
using System.Runtime.InteropServices;

namespace Brinomex.Native
{
    [WinRT.WindowsRuntimeType("Brinomex.Native")]
    [Guid("318FD9B5-54B9-56C0-B139-BE474336DE4A")]
    [WinRT.WindowsRuntimeHelperType(typeof(global::ABI.Brinomex.Native.IRecordingConfig))]
    internal interface IRecordingConfig
    {
        int AudioBitrate { get; set; }
        double AudioBufferSeconds { get; set; }
        int AudioChannels { get; set; }
        /// <summary>
        /// Time settings differ in type. AudioLevelUpdateMs, CameraPipelineLatencyMs and the focus
        /// transition times are int, while AudioOutputIntervalMs and AudioBufferSeconds are double,
        /// so only the double ones accept fractional values such as 10.5.
        /// </summary>
        int AudioLevelUpdateMs { get; set; }
        int AudioOutputFrameSamples { get; set; }
        double AudioOutputIntervalMs { get; set; }
        int AudioRingBufferSamples { get; set; }
        int AudioSampleRate { get; set; }
        double AutoDuckingAmountDb { get; set; }
        bool AutoDuckingEnabled { get; set; }
        int BFrameCount { get; set; }
        BackgroundEffectConfig BackgroundEffect { get; set; }
        bool CABACEnabled { get; set; }
        int CameraPipelineLatencyMs { get; set; }
        int CameraQueueSize { get; set; }
        double DuckingAttack { get; set; }
        double DuckingRelease { get; set; }
        int FocusTransitionInMs { get; set; }
        int FocusTransitionOutMs { get; set; }
        FocusZoomConfig FocusZoom { get; set; }
        int FrameRate { get; set; }
        int GOPSizeSeconds { get; set; }
        int Height { get; set; }
        double MicBoostEnhancedMult { get; set; }
        double MicBoostMax { get; set; }
        double MicBoostMin { get; set; }
        double MicBoostWithDSP { get; set; }
        double MicTargetLevel { get; set; }
        string MicrophoneId { get; set; }
        double MicrophoneVolume { get; set; }
        int MinFocusBoxHeight { get; set; }
        int MinFocusBoxWidth { get; set; }
        CaptureMode Mode { get; set; }
        /// <summary>
        /// MonitorHandle and WindowHandle are unsigned 64-bit numbers, so a handle held as IntPtr
        /// or nint needs an explicit conversion before it is assigned.
        /// </summary>
        ulong MonitorHandle { get; set; }
        NoiseSuppressionMode NoiseMode { get; set; }
        NoiseSuppressionStrength NoiseStrength { get; set; }
        bool NoiseSuppression { get; set; }
        string OutputPath { get; set; }
        int ProgressUpdateSeconds { get; set; }
        /// <summary>
        /// QualityPreset is typed with the Brinomex.Native enum, not the Models enum of the same
        /// name, so code holding a Models value has to cast it before assigning it here.
        /// </summary>
        EncoderQualityPreset QualityPreset { get; set; }
        int QualityVsSpeed { get; set; }
        bool RecordAppAudio { get; set; }
        bool RecordMicrophone { get; set; }
        bool RecordSystemAudio { get; set; }
        CaptureRegion Region { get; set; }
        int ScreenCaptureBuffers { get; set; }
        bool ShowCursor { get; set; }
        double SoftLimiterKnee { get; set; }
        double SoftLimiterRatio { get; set; }
        double SoftLimiterThreshold { get; set; }
        double SystemAudioVolume { get; set; }
        int VideoBitrate { get; set; }
        double VoiceThreshold { get; set; }
        double VolumeSmoothCoeff { get; set; }
        int Width { get; set; }
        ulong WindowHandle { get; set; }
    }
}
