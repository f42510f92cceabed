namespace Brinomex.Native
{
    /// <summary>
    /// Position and size are fractions of the frame (0 to 1), not pixels. Visible false keeps the
    /// camera running without compositing it.
    /// </summary>
    [WinRT.WindowsRuntimeType("Brinomex.Native")]
    [WinRT.WindowsRuntimeHelperType(typeof(global::ABI.Brinomex.Native.CameraOverlayConfig))]
    public struct CameraOverlayConfig
    {
        public bool Enabled;
        public bool Visible;
        public string CameraId;
        public double X;
        public double Y;
        public double Width;
        public double Height;
        public CameraOverlayShape Shape;
        public CameraOverlayFillMode FillMode;
        public bool Mirrored;
        public double BorderWidth;
        public double BorderOpacity;
        public bool ShadowEnabled;
    }
}
