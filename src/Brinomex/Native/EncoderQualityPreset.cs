namespace Brinomex.Native
{
    /// <summary>
    /// Duplicates Brinomex.Models.EncoderQualityPreset; both must keep the same values for casts to
    /// hold.
    /// </summary>
    [WinRT.WindowsRuntimeType("Brinomex.Native")]
    [WinRT.WinRTExposedType(typeof(WinRT.EnumTypeDetails<EncoderQualityPreset>))]
    public enum EncoderQualityPreset
    {
        Best = 0,
        Balanced = 1,
        Performance = 2,
    }
}
