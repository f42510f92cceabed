/*
 * Desktop entry point: builds an Uno host for App on X11 and runs it.
 */
using Uno.UI.Hosting;

namespace Brinomex;

internal class Program
{
    [STAThread]
    public static void Main(string[] args)
    {
        var host = UnoPlatformHostBuilder.Create()
            .App(() => new App())
            .UseX11()
            .Build();

        host.Run();
    }
}
