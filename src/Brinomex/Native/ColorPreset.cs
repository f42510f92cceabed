/*
 * Declares six named color presets, WarmWhite (0) through DustyRose (5), as a Windows Runtime
 * enum.
 */
namespace Brinomex.Native
{
    [WinRT.WindowsRuntimeType("Brinomex.Native")]
    [WinRT.WinRTExposedType(typeof(WinRT.EnumTypeDetails<ColorPreset>))]
    public enum ColorPreset
    {
        WarmWhite = 0,
        SoftGray = 1,
        DeepNavy = 2,
        Charcoal = 3,
        SageGreen = 4,
        DustyRose = 5,
    }
}
