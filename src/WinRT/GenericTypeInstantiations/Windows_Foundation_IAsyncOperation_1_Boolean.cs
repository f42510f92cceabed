/*
 * Registers function pointers for the IAsyncOperation<bool> members with a shared helper, exactly
 * once, via a static property initializer.
 */
namespace WinRT.GenericTypeInstantiations
{
    internal static partial class Windows_Foundation_IAsyncOperation_1_Boolean
    {
        public static bool EnsureInitialized()
        {
            // Reading the property forces the type's static initialization, which runs Init.
            return Initialized;
        }

        private static unsafe bool Init()
        {
            ABI.Windows.Foundation.IAsyncOperationMethods<bool, byte>.InitRcwHelper(
                &put_Completed,
                &get_Completed,
                &GetResults);

            return true;
        }

        private static bool Initialized { get; } = Init();
    }
}
