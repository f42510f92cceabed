/*
 * Declares a read-only Windows Runtime progress snapshot of current frame rate, dropped frames,
 * duration in seconds and file size, with no setters.
 */
using System.Runtime.InteropServices;

namespace Brinomex.Native
{
    [WinRT.WindowsRuntimeType("Brinomex.Native")]
    [Guid("31682BC0-48F0-57F1-ACB4-0367122D7545")]
    [WinRT.WindowsRuntimeHelperType(typeof(global::ABI.Brinomex.Native.IRecordingProgress))]
    internal interface IRecordingProgress
    {
        double CurrentFps { get; }
        int DroppedFrames { get; }
        double DurationSeconds { get; }
        long FileSize { get; }
    }
}
