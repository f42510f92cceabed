/*
 * Keeps the latest snapshot of displays, cameras, microphones and windows read from the system and
 * picks defaults from it. A full refresh reads a new snapshot on the thread pool, swaps it in,
 * writes it to a JSON cache file and raises DevicesChanged with a flag for each list that differs
 * by value; a window refresh replaces only the window list. Both run under one semaphore, so
 * snapshots are swapped one at a time. LoadCachedDevicesAsync fills the snapshot from the cache
 * file, and StartMonitoring repeats the full refresh every two seconds on a timer.
 */
using System.Text.Json;
using Brinomex.Models;
using Serilog;

namespace Brinomex.Services;

/// <summary>
///     Device lists from the system, cached on disk so the next start can show them at once.
///     DevicesChanged is raised only when a refresh finds a list changed.
/// </summary>
public class DeviceService : IDeviceService
{
    private static readonly TimeSpan MonitoringInterval = TimeSpan.FromSeconds(2);

    private readonly ISettingsService _settings;
    private readonly string _cachePath;
    private readonly SemaphoreSlim _refreshGate = new(1, 1);
    private Timer? _monitor;
    /// <summary>
    /// Each refresh or cache load replaces this whole object rather than editing its lists, so the
    /// four list properties read from one snapshot.
    /// </summary>
    private SystemDevices.Snapshot _devices = new();

    public DeviceService(ISettingsService settings, string? cachePath = null)
    {
        _settings = settings;
        _cachePath = cachePath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Brinomex", "devices-cache.json");
    }

    public IReadOnlyList<DeviceInfo> Displays => _devices.Displays;
    public IReadOnlyList<DeviceInfo> Cameras => _devices.Cameras;
    public IReadOnlyList<DeviceInfo> Microphones => _devices.Microphones;
    public IReadOnlyList<WindowInfo> Windows => _devices.Windows;

    public event EventHandler<DevicesChangedEventArgs>? DevicesChanged;

    public async Task RefreshDevicesAsync()
    {
        await _refreshGate.WaitAsync();
        try
        {
            var current = await Task.Run(SystemDevices.Read);
            var old = _devices;
            _devices = current;
            // SequenceEqual compares the records by value, so a refresh that reads the same
            // devices again in the same order gives all four flags false and raises no event.
            var args = new DevicesChangedEventArgs(
                !old.Displays.SequenceEqual(current.Displays),
                !old.Cameras.SequenceEqual(current.Cameras),
                !old.Microphones.SequenceEqual(current.Microphones),
                !old.Windows.SequenceEqual(current.Windows));
            Directory.CreateDirectory(Path.GetDirectoryName(_cachePath)!);
            // The cache is written on every refresh, changed or not, so it holds the last read.
            await File.WriteAllTextAsync(_cachePath, JsonSerializer.Serialize(current));
            if (args.DisplaysChanged || args.CamerasChanged || args.MicrophonesChanged || args.WindowsChanged)
            {
                Log.Debug("[DeviceService] Devices changed: {Displays} displays, {Cameras} cameras, {Microphones} microphones, {Windows} windows",
                    current.Displays.Count, current.Cameras.Count, current.Microphones.Count, current.Windows.Count);
                DevicesChanged?.Invoke(this, args);
            }
        }
        finally
        {
            _refreshGate.Release();
        }
    }

    public async Task<bool> LoadCachedDevicesAsync()
    {
        if (!File.Exists(_cachePath))
        {
            return false;
        }
        try
        {
            // A cache file holding JSON null leaves an empty snapshot and still returns true.
            _devices = JsonSerializer.Deserialize<SystemDevices.Snapshot>(await File.ReadAllTextAsync(_cachePath)) ?? new();
            return true;
        }
        catch (Exception ex) when (ex is JsonException or IOException)
        {
            Log.Warning(ex, "[DeviceService] Cannot read the device cache {Path}", _cachePath);
            return false;
        }
    }

    public async Task RefreshWindowsAsync()
    {
        // Under the refresh gate, so a full refresh cannot replace _devices while this copies its other lists.
        await _refreshGate.WaitAsync();
        try
        {
            // Reads the whole system snapshot but keeps only its windows; the other three lists
            // are carried over from the current snapshot.
            var windows = (await Task.Run(SystemDevices.Read)).Windows;
            var changed = !_devices.Windows.SequenceEqual(windows);
            _devices = new SystemDevices.Snapshot { Displays = _devices.Displays, Cameras = _devices.Cameras, Microphones = _devices.Microphones, Windows = windows };
            if (changed)
            {
                DevicesChanged?.Invoke(this, new DevicesChangedEventArgs(false, false, false, true));
            }
        }
        finally
        {
            _refreshGate.Release();
        }
    }

    public async Task<WindowInfo?> TryResolveWindowAsync(WindowInfo selected)
    {
        await RefreshWindowsAsync();
        // The handle is tried first; if the window was recreated, the first window with the same
        // process name and title is taken instead, and null means neither matched.
        return Windows.FirstOrDefault(w => w.Handle == selected.Handle)
            ?? Windows.FirstOrDefault(w => w.ProcessName == selected.ProcessName && w.Title == selected.Title);
    }

    public DeviceInfo? GetDefaultDisplay() => PickDefault(Displays, null);
    public DeviceInfo? GetDefaultCamera() => PickDefault(Cameras, _settings.DefaultCamera);
    public DeviceInfo? GetDefaultMicrophone() => PickDefault(Microphones, _settings.DefaultMicrophone);

    /// <summary>
    /// Order of choice: the device whose Id equals a non-empty preferred Id, then the one marked
    /// default, then the first; null only for an empty list. Displays pass no preferred Id, so they
    /// skip the first step.
    /// </summary>
    private static DeviceInfo? PickDefault(IReadOnlyList<DeviceInfo> devices, string? preferredId) =>
        devices.FirstOrDefault(d => !string.IsNullOrEmpty(preferredId) && d.Id == preferredId)
        ?? devices.FirstOrDefault(d => d.IsDefault)
        ?? devices.FirstOrDefault();

    public void StartMonitoring()
    {
        // ??= keeps a second call from creating a second timer. The first tick comes one interval
        // after the start, and a failed refresh is logged so its exception does not escape the
        // async timer callback.
        _monitor ??= new Timer(async _ =>
        {
            try
            {
                await RefreshDevicesAsync();
            }
            catch (Exception ex)
            {
                Log.Warning(ex, "[DeviceService] Device refresh failed");
            }
        }, null, MonitoringInterval, MonitoringInterval);
    }

    public void StopMonitoring()
    {
        _monitor?.Dispose();
        _monitor = null;
    }
}
