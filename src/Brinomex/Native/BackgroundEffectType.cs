/*
 * Enumerates background effect kinds, None (0) through Image (4), as a Windows Runtime enum in
 * Brinomex.Native.
 */
namespace Brinomex.Native
{
    [WinRT.WindowsRuntimeType("Brinomex.Native")]
    [WinRT.WinRTExposedType(typeof(WinRT.EnumTypeDetails<BackgroundEffectType>))]
    public enum BackgroundEffectType
    {
        None = 0,
        Blur = 1,
        SolidColor = 2,
        Gradient = 3,
        Image = 4,
    }
}
