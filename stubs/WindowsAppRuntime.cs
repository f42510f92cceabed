// Stand-in for the Windows App SDK bootstrap loader. Uno is the runtime here and is loaded with the
// program, so there is nothing to load: the call only checks that the runtime's folder is set.
namespace Microsoft.Windows.Foundation.UndockedRegFreeWinRTCS
{
    internal static class NativeMethods
    {
        private const int E_FAIL = unchecked((int)0x80004005);

        internal static int WindowsAppRuntime_EnsureIsLoaded() =>
            Directory.Exists(Environment.GetEnvironmentVariable("MICROSOFT_WINDOWSAPPRUNTIME_BASE_DIRECTORY")) ? 0 : E_FAIL;
    }
}
