/*
 * Declares four camera overlay shapes, Circle (0) through Rectangle (3), as a Windows Runtime
 * enum.
 */
namespace Brinomex.Native
{
    [WinRT.WindowsRuntimeType("Brinomex.Native")]
    [WinRT.WinRTExposedType(typeof(WinRT.EnumTypeDetails<CameraOverlayShape>))]
    public enum CameraOverlayShape
    {
        Circle = 0,
        Squircle = 1,
        Rounded = 2,
        Rectangle = 3,
    }
}
