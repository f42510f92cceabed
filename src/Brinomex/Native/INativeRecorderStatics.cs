/*
 * Declares a Windows Runtime statics interface, bound by its GUID, that offers three parameterless
 * pre-warm calls and a hardware encoder check.
 */
using System.Runtime.InteropServices;

namespace Brinomex.Native
{
    [WinRT.WindowsRuntimeType("Brinomex.Native")]
    [Guid("C8C4E7FB-D081-51FA-9716-90AF6E699A61")]
    [WinRT.WindowsRuntimeHelperType(typeof(global::ABI.Brinomex.Native.INativeRecorderStatics))]
    internal interface INativeRecorderStatics
    {
        void PreWarmEncoder();
        void PreWarmRuntime();
        void PreWarmMLModel();
        bool HasHardwareEncoder();
    }
}
