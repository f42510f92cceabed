using System.Text.Json.Nodes;
using Brinomex.Services;

namespace Brinomex.Tests;

/// <summary>
/// The services joined as the program joins them, on a temporary folder: a copy of the shipped
/// devices file (named by BRINOMEX_DEVICES), the settings file, the device cache and the output folder.
/// </summary>
internal sealed class TestServices : IDisposable
{
    public TestServices()
    {
        DevicesFile = Path.Combine(Dir, "devices.json");
        File.Copy(Path.Combine(AppContext.BaseDirectory, "devices.json"), DevicesFile);
        Environment.SetEnvironmentVariable("BRINOMEX_DEVICES", DevicesFile);
        Settings = new SettingsService(Path.Combine(Dir, "settings.json")) { OutputDirectory = Path.Combine(Dir, "out") };
        Devices = NewDeviceService(Settings);
        Recording = new RecordingService(Settings, Devices);
    }

    public string Dir { get; } = Directory.CreateTempSubdirectory("brinomex").FullName;
    public string DevicesFile { get; }
    public SettingsService Settings { get; }
    public DeviceService Devices { get; }
    public RecordingService Recording { get; }

    public DeviceService NewDeviceService(SettingsService settings) => new(settings, Path.Combine(Dir, "cache.json"));

    public void EditDevices(Action<JsonObject> edit)
    {
        var json = JsonNode.Parse(File.ReadAllText(DevicesFile))!.AsObject();
        edit(json);
        File.WriteAllText(DevicesFile, json.ToJsonString());
    }

    public void Dispose() => Environment.SetEnvironmentVariable("BRINOMEX_DEVICES", null);
}
