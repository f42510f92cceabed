namespace Brinomex.Models;

/// <summary>
///     What to record and how. Mode selects which of Display, Window and the region is the
///     target; the region is in screen pixels.
/// </summary>
public class RecordingConfiguration
{
    public RecordingMode Mode { get; set; } = RecordingMode.FullScreen;
    public DeviceInfo? Display { get; set; }
    public WindowInfo? Window { get; set; }
    public int RegionX { get; set; }
    public int RegionY { get; set; }
    public int RegionWidth { get; set; }
    public int RegionHeight { get; set; }
    public DeviceInfo? Microphone { get; set; }
    public DeviceInfo? Camera { get; set; }
    public bool RecordMicrophone { get; set; } = true;
    public bool RecordSystemAudio { get; set; } = true;
    public bool ShowCameraOverlay { get; set; }
    public VideoResolution Resolution { get; set; } = VideoResolution.Resolution1080p;
    public int FrameRate { get; set; } = 30;
    public VideoCodec VideoCodec { get; set; } = VideoCodec.H264;
    public EncoderQualityPreset QualityPreset { get; set; } = EncoderQualityPreset.Balanced;
    public OutputFormat OutputFormat { get; set; } = OutputFormat.MP4;
}
