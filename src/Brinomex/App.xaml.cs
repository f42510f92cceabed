/*
 * Sets up logging and the service container when the application object is built, then opens the
 * single Quick Record window at launch. The constructor creates the logger before any service,
 * builds the provider, and only then reads the verbose setting to set the logging level; anything
 * logged before that uses the switch's initial level. OnLaunched gives the window its view with
 * the theme from the AppTheme setting and flushes the log when that window closes.
 */
using Brinomex.Services;
using Brinomex.ViewModels;
using Brinomex.Views;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml;
using Serilog;
using Serilog.Core;
using Serilog.Events;

namespace Brinomex;

public partial class App : Application
{
    private Window? _quickRecordWindow;

    public App()
    {
        // A switch instead of a fixed level, so the level can be set after the settings service
        // exists.
        var level = new LoggingLevelSwitch();
        Log.Logger = new LoggerConfiguration()
            .MinimumLevel.ControlledBy(level)
            .WriteTo.File(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Brinomex", "logs", "brinomex-.log"), rollingInterval: RollingInterval.Day)
            .CreateLogger();

        // Settings, devices and recording are singletons, so every resolve shares one instance;
        // the view model is made anew on each request.
        Services = new ServiceCollection()
            .AddSingleton<ISettingsService>(_ => new SettingsService())
            .AddSingleton<IDeviceService, DeviceService>()
            .AddSingleton<IRecordingService, RecordingService>()
            .AddTransient<QuickRecordViewModel>()
            .BuildServiceProvider();

        var settings = Services.GetRequiredService<ISettingsService>();
        level.MinimumLevel = settings.VerboseLoggingEnabled ? LogEventLevel.Debug : LogEventLevel.Information;
        Log.Information("[App] Starting");

        InitializeComponent();
    }

    public static new App Current => (App)Application.Current;

    public IServiceProvider Services { get; }

    /// <summary>The theme chosen in the AppTheme setting; anything else follows the system.</summary>
    public ElementTheme CurrentTheme => Services.GetRequiredService<ISettingsService>().AppTheme switch
    {
        "Dark" => ElementTheme.Dark,
        "Light" => ElementTheme.Light,
        _ => ElementTheme.Default,
    };

    protected override void OnLaunched(LaunchActivatedEventArgs args)
    {
        _quickRecordWindow = new Window { Title = "Brinomex - Quick Record" };
        _quickRecordWindow.Content = new QuickRecordView(_quickRecordWindow) { RequestedTheme = CurrentTheme };
        _quickRecordWindow.Closed += (_, _) => Log.CloseAndFlush();
        _quickRecordWindow.Activate();
        Log.Information("[App] Quick Record window opened");
    }
}
