/*
 * Declares the FullScreen, Window and Region capture modes, numbered like RecordingMode's first
 * three members.
 */
namespace Brinomex.Native
{
    [WinRT.WindowsRuntimeType("Brinomex.Native")]
    [WinRT.WinRTExposedType(typeof(WinRT.EnumTypeDetails<CaptureMode>))]
    public enum CaptureMode
    {
        FullScreen = 0,
        Window = 1,
        Region = 2,
    }
}
