namespace Brinomex.Native
{
    /// <summary>
    /// Same numbers as the NoiseSuppressionMode setting: 0 Optimized, 1 Session, 2 Custom.
    /// </summary>
    [WinRT.WindowsRuntimeType("Brinomex.Native")]
    [WinRT.WinRTExposedType(typeof(WinRT.EnumTypeDetails<NoiseSuppressionMode>))]
    public enum NoiseSuppressionMode
    {
        Optimized = 0,
        Session = 1,
        Custom = 2,
    }
}
