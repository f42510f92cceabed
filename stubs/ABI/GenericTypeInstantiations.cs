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
    internal static class NativeRecorderEventInvoke<TResult>
    {
        internal static int Do_Abi_Invoke(IntPtr thisPtr, IntPtr sender, TResult args)
        {
            var handler = (TypedEventHandler<NativeRecorder, TResult>)GCHandle.FromIntPtr(thisPtr).Target!;
            handler(NativeRecorder.FromAbi(sender), args);
            return 0;
        }
    }

    internal static unsafe class Windows_Foundation_TypedEventHandler_2_Brinomex_Native_NativeRecorder__String
    {
        public static bool EnsureInitialized() => Initialized;

        private static bool Init()
        {
            ABI.Windows.Foundation.TypedEventHandler<NativeRecorder, string>.InitRcwHelper(&NativeRecorderEventInvoke<string>.Do_Abi_Invoke);
            return true;
        }

        private static bool Initialized { get; } = Init();
    }

    internal static unsafe class Windows_Foundation_TypedEventHandler_2_Brinomex_Native_NativeRecorder__object
    {
        public static bool EnsureInitialized() => Initialized;

        private static bool Init()
        {
            ABI.Windows.Foundation.TypedEventHandler<NativeRecorder, object>.InitRcwHelper(&NativeRecorderEventInvoke<object>.Do_Abi_Invoke);
            return true;
        }

        private static bool Initialized { get; } = Init();
    }

    internal static unsafe class Windows_Foundation_TypedEventHandler_2_Brinomex_Native_NativeRecorder__Windows_Graphics_Imaging_SoftwareBitmap
    {
        public static bool EnsureInitialized() => Initialized;

        private static bool Init()
        {
            ABI.Windows.Foundation.TypedEventHandler<NativeRecorder, SoftwareBitmap>.InitRcwHelper(&NativeRecorderEventInvoke<SoftwareBitmap>.Do_Abi_Invoke);
            return true;
        }

        private static bool Initialized { get; } = Init();
    }

    internal static unsafe class Windows_Foundation_TypedEventHandler_2_Brinomex_Native_NativeRecorder__Brinomex_Native_RecordingProgress
    {
        public static bool EnsureInitialized() => Initialized;

        private static bool Init()
        {
            ABI.Windows.Foundation.TypedEventHandler<NativeRecorder, RecordingProgress>.InitRcwHelper(&NativeRecorderEventInvoke<RecordingProgress>.Do_Abi_Invoke);
            return true;
        }

        private static bool Initialized { get; } = Init();
    }

    internal static unsafe class Windows_Foundation_TypedEventHandler_2_Brinomex_Native_NativeRecorder__Boolean
    {
        public static bool EnsureInitialized() => Initialized;

        private static bool Init()
        {
            ABI.Windows.Foundation.TypedEventHandler<NativeRecorder, bool>.InitRcwHelper(&NativeRecorderEventInvoke<bool>.Do_Abi_Invoke);
            return true;
        }

        private static bool Initialized { get; } = Init();
    }
}
