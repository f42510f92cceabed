/*
 * Declares four named gradient presets, SoftSunrise (0) through Midnight (3), as a Windows Runtime
 * enum.
 */
namespace Brinomex.Native
{
    [WinRT.WindowsRuntimeType("Brinomex.Native")]
    [WinRT.WinRTExposedType(typeof(WinRT.EnumTypeDetails<GradientPreset>))]
    public enum GradientPreset
    {
        SoftSunrise = 0,
        OceanCalm = 1,
        PurpleHaze = 2,
        Midnight = 3,
    }
}
