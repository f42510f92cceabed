/*
 * Declares three blur strengths, Light (0) through Strong (2), as a Windows Runtime enum.
 */
namespace Brinomex.Native
{
    [WinRT.WindowsRuntimeType("Brinomex.Native")]
    [WinRT.WinRTExposedType(typeof(WinRT.EnumTypeDetails<BlurIntensity>))]
    public enum BlurIntensity
    {
        Light = 0,
        Medium = 1,
        Strong = 2,
    }
}
