namespace Brinomex.Native
{
    /// <summary>
    /// The native side blends raw and suppressed audio in three steps; the values must match it.
    /// </summary>
    [WinRT.WindowsRuntimeType("Brinomex.Native")]
    [WinRT.WinRTExposedType(typeof(WinRT.EnumTypeDetails<NoiseSuppressionStrength>))]
    public enum NoiseSuppressionStrength
    {
        Low = 0,
        Medium = 1,
        High = 2,
    }
}
