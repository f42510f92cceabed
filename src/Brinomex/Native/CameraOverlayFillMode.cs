/*
 * Declares the Fit and Fill camera overlay modes as a Windows Runtime enum.
 */
namespace Brinomex.Native
{
    [WinRT.WindowsRuntimeType("Brinomex.Native")]
    [WinRT.WinRTExposedType(typeof(WinRT.EnumTypeDetails<CameraOverlayFillMode>))]
    public enum CameraOverlayFillMode
    {
        Fit = 0,
        Fill = 1,
    }
}
