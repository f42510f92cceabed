namespace Brinomex.Native
{
    /// <summary>
    /// Cursor focus and zoom pulse switches; a disabled effect ignores its live calls.
    /// </summary>
    [WinRT.WindowsRuntimeType("Brinomex.Native")]
    [WinRT.WindowsRuntimeHelperType(typeof(global::ABI.Brinomex.Native.FocusZoomConfig))]
    public struct FocusZoomConfig
    {
        public bool CursorFocusEnabled;
        public bool ZoomPulseEnabled;
    }
}
