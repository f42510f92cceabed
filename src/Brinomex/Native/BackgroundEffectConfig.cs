namespace Brinomex.Native
{
    /// <summary>
    /// Type selects which of the other fields applies; Quality Off disables every effect.
    /// </summary>
    [WinRT.WindowsRuntimeType("Brinomex.Native")]
    [WinRT.WindowsRuntimeHelperType(typeof(global::ABI.Brinomex.Native.BackgroundEffectConfig))]
    public struct BackgroundEffectConfig
    {
        public BackgroundEffectType Type;
        public BlurIntensity Blur;
        public ColorPreset Color;
        public GradientPreset Gradient;
        public string ImagePath;
        public EffectQuality Quality;
    }
}
