/*
 * Declares effect quality levels as a Windows Runtime enum; Off is 0, so it is the default value.
 */
namespace Brinomex.Native
{
    [WinRT.WindowsRuntimeType("Brinomex.Native")]
    [WinRT.WinRTExposedType(typeof(WinRT.EnumTypeDetails<EffectQuality>))]
    public enum EffectQuality
    {
        Off = 0,
        Auto = 1,
        High = 2,
        Balanced = 3,
        Performance = 4,
    }
}
