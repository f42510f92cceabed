// Stand-in for the generated generic instantiations of the Brinomex.Native projection. Each one
// registers, once, the entries the stand-in marshalers (stubs/WinRT/Foundation.cs) call.
using System.Runtime.InteropServices;
using Brinomex.Native;
using Windows.Foundation;
using Windows.Graphics.Imaging;

namespace WinRT.GenericTypeInstantiations
{
    internal static partial class Windows_Foundation_IAsyncOperation_1_Boolean
    {
        private static void put_Completed(IObjectReference obj, AsyncOperationCompletedHandler<bool>? handler) => obj.AsInterface<IAsyncOperation<bool>>().Completed = handler;

        private static AsyncOperationCompletedHandler<bool>? get_Completed(IObjectReference obj) => obj.AsInterface<IAsyncOperation<bool>>().Completed;

        private static bool GetResults(IObjectReference obj) => obj.AsInterface<IAsyncOperation<bool>>().GetResults();
    }

    /// <summary>The invoke entry of a marshaled TypedEventHandler&lt;NativeRecorder, TResult&gt;.</summary>
    internal static unsafe class NativeRecorderEventInvoke<TResult>
    {
        /// <summary>Registers the invoke entry where the stand-in marshaler calls it.</summary>
        internal static bool Init()
        {
            ABI.Windows.Foundation.TypedEventHandler<NativeRecorder, TResult>.InitRcwHelper(&Do_Abi_Invoke);
            return true;
        }

        /// <summary>
        /// Unlike the invoke entries C#/WinRT generates, which catch a handler's exception and
        /// return its HRESULT, this one lets the exception propagate and returns 0 only when the
        /// handler finishes normally; args arrive as the managed TResult, not in ABI form.
        /// </summary>
        private static int Do_Abi_Invoke(IntPtr thisPtr, IntPtr sender, TResult args)
        {
            var handler = (TypedEventHandler<NativeRecorder, TResult>)GCHandle.FromIntPtr(thisPtr).Target!;
            handler(NativeRecorder.FromAbi(sender), args);
            return 0;
        }
    }

    internal static class Windows_Foundation_TypedEventHandler_2_Brinomex_Native_NativeRecorder__String
    {
        public static bool EnsureInitialized() => Initialized;

        private static bool Initialized { get; } = NativeRecorderEventInvoke<string>.Init();
    }

    internal static class Windows_Foundation_TypedEventHandler_2_Brinomex_Native_NativeRecorder__object
    {
        public static bool EnsureInitialized() => Initialized;

        private static bool Initialized { get; } = NativeRecorderEventInvoke<object>.Init();
    }

    internal static class Windows_Foundation_TypedEventHandler_2_Brinomex_Native_NativeRecorder__Windows_Graphics_Imaging_SoftwareBitmap
    {
        public static bool EnsureInitialized() => Initialized;

        private static bool Initialized { get; } = NativeRecorderEventInvoke<SoftwareBitmap>.Init();
    }

    internal static class Windows_Foundation_TypedEventHandler_2_Brinomex_Native_NativeRecorder__Brinomex_Native_RecordingProgress
    {
        public static bool EnsureInitialized() => Initialized;

        private static bool Initialized { get; } = NativeRecorderEventInvoke<RecordingProgress>.Init();
    }

    internal static class Windows_Foundation_TypedEventHandler_2_Brinomex_Native_NativeRecorder__Boolean
    {
        public static bool EnsureInitialized() => Initialized;

        private static bool Initialized { get; } = NativeRecorderEventInvoke<bool>.Init();
    }
}
