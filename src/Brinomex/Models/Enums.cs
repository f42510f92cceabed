/*
 * Defines the model-side enumerations for recording mode and status, uploads, video output,
 * picture-in-picture layout, annotation and highlight tools, sign-in providers and subscription
 * tiers. Every member has an explicit number, so integers stored or cast from these types keep
 * their meaning if members are reordered. The member numbered 0 is what an unassigned field of
 * each type holds.
 */
namespace Brinomex.Models
{
    public enum AnnotationTool
    {
        Pen = 0,
        Rectangle = 1,
        Circle = 2,
        Arrow = 3,
        Line = 4,
        Highlight = 5,
        Text = 6,
        Eraser = 7,
    }

    public enum AuthProvider
    {
        Email = 0,
        Google = 1,
        Microsoft = 2,
        Apple = 3,
    }

    public enum DeviceType
    {
        Display = 0,
        Window = 1,
        Camera = 2,
        Microphone = 3,
        SystemAudio = 4,
    }

    /// <summary>
    /// Mirrors Brinomex.Native.EncoderQualityPreset value for value; a cast between the two relies
    /// on Best, Balanced and Performance keeping the numbers 0, 1 and 2.
    /// </summary>
    public enum EncoderQualityPreset
    {
        Best = 0,
        Balanced = 1,
        Performance = 2,
    }

    public enum HighlightStyle
    {
        Circle = 0,
        Square = 1,
        Glow = 2,
        Pulse = 3,
        Crosshair = 4,
        Spotlight = 5,
    }

    public enum OutputFormat
    {
        MP4 = 0,
        MKV = 1,
        WebM = 2,
    }

    public enum PIPPosition
    {
        TopLeft = 0,
        TopRight = 1,
        BottomLeft = 2,
        BottomRight = 3,
        Custom = 4,
    }

    public enum PIPShape
    {
        Circle = 0,
        Square = 1,
        RoundedSquare = 2,
    }

    public enum PIPSize
    {
        Small = 0,
        Medium = 1,
        Large = 2,
        XLarge = 3,
        Custom = 4,
    }

    /// <summary>
    /// FullScreen, Window and Region share names and numbers 0 to 2 with
    /// Brinomex.Native.CaptureMode. ScreenAndCamera (3) and CameraOnly (4) have no member there, so
    /// casting either to CaptureMode yields a value CaptureMode does not name.
    /// </summary>
    public enum RecordingMode
    {
        FullScreen = 0,
        Window = 1,
        Region = 2,
        ScreenAndCamera = 3,
        CameraOnly = 4,
    }

    public enum RecordingStatus
    {
        Idle = 0,
        Initializing = 1,
        Recording = 2,
        Paused = 3,
        Stopping = 4,
        Processing = 5,
        Completed = 6,
        Error = 7,
    }

    /// <summary>
    /// RecordingUploadStatus, UploadRecordStatus and UploadStatus share member names but not
    /// numbers. Completed is 2 here and in UploadRecordStatus but 4 in UploadStatus, so an integer
    /// cast between UploadStatus and either of the other two does not map by name.
    /// </summary>
    public enum RecordingUploadStatus
    {
        NotUploaded = 0,
        Uploading = 1,
        Completed = 2,
        Failed = 3,
    }

    public enum SubscriptionTier
    {
        Free = 0,
        Pro = 1,
        Team = 2,
        Enterprise = 3,
    }

    public enum ToolbarPosition
    {
        BottomRight = 0,
        BottomLeft = 1,
        BottomCenter = 2,
        TopRight = 3,
        TopLeft = 4,
        TopCenter = 5,
    }

    public enum UploadRecordStatus
    {
        Initializing = 0,
        Active = 1,
        Completed = 2,
        Aborted = 3,
        Error = 4,
    }

    public enum UploadStatus
    {
        Pending = 0,
        Preparing = 1,
        Uploading = 2,
        Processing = 3,
        Completed = 4,
        Failed = 5,
        Cancelled = 6,
    }

    public enum VideoCodec
    {
        H264 = 0,
        HEVC = 1,
    }

    public enum VideoResolution
    {
        Resolution720p = 0,
        Resolution1080p = 1,
        Resolution1440p = 2,
        Resolution4K = 3,
        Native = 4,
    }

    public enum VideoVisibility
    {
        Private = 0,
        Unlisted = 1,
        Public = 2,
    }
}
