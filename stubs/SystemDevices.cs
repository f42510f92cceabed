// Stand-in for the operating system's device lists (monitors, top-level windows, cameras and
// microphones), which the Windows APIs give and Uno does not. Reads devices.json beside the program,
// or the file that the BRINOMEX_DEVICES variable names, on every call: a device added to or removed
// from the file while the program runs is seen by the next refresh.
using System.Text.Json;
using Brinomex.Models;

namespace Brinomex.Services;

public static class SystemDevices
{
    private static readonly JsonSerializerOptions JsonOptions = new(JsonSerializerDefaults.Web);

    public sealed class Snapshot
    {
        public List<DeviceInfo> Displays { get; set; } = new();
        public List<DeviceInfo> Cameras { get; set; } = new();
        public List<DeviceInfo> Microphones { get; set; } = new();
        public List<WindowInfo> Windows { get; set; } = new();
    }

    public static string FilePath =>
        Environment.GetEnvironmentVariable("BRINOMEX_DEVICES") is { Length: > 0 } path ? path : Path.Combine(AppContext.BaseDirectory, "devices.json");

    public static Snapshot Read()
    {
        var snapshot = JsonSerializer.Deserialize<Snapshot>(File.ReadAllText(FilePath), JsonOptions) ?? new Snapshot();
        snapshot.Displays.ForEach(d => d.Type = DeviceType.Display);
        snapshot.Cameras.ForEach(d => d.Type = DeviceType.Camera);
        snapshot.Microphones.ForEach(d => d.Type = DeviceType.Microphone);
        return snapshot;
    }
}
