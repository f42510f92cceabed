namespace Brinomex.Native
{
    /// <summary>
    /// A snapshot taken by the native side at each progress tick.
    /// </summary>
    [WinRT.WindowsRuntimeType("Brinomex.Native")]
    [WinRT.ProjectedRuntimeClass(typeof(IRecordingProgress))]
    public sealed class RecordingProgress : IRecordingProgress
    {
        public double CurrentFps { get; internal set; }
        public int DroppedFrames { get; internal set; }
        public double DurationSeconds { get; internal set; }
        public long FileSize { get; internal set; }
    }
}
