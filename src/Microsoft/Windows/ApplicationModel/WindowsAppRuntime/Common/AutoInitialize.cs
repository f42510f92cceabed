/*
 * Runs once when this module loads and hands Windows App SDK startup to the UndockedRegFreeWinRTCS
 * initializer.
 */
using System.Runtime.CompilerServices;

namespace Microsoft.Windows.ApplicationModel.WindowsAppRuntime.Common
{
    internal class AutoInitialize
    {
        /// <summary>
        /// The runtime calls this automatically before other module code runs.
        /// </summary>
        [ModuleInitializer]
        internal static void InitializeWindowsAppSDK()
        {
            global::Microsoft.Windows.Foundation.UndockedRegFreeWinRTCS.AutoInitialize.AccessWindowsAppSDK();
        }
    }
}
