namespace Brinomex.Native
{
    /// <summary>
    /// A rectangle in screen pixels; used when the capture mode is Region.
    /// </summary>
    [WinRT.WindowsRuntimeType("Brinomex.Native")]
    [WinRT.WindowsRuntimeHelperType(typeof(global::ABI.Brinomex.Native.CaptureRegion))]
    public struct CaptureRegion
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;
    }
}
