using Brinomex.Models;

namespace Brinomex.Services;

/// <summary>
///     Service interface for device enumeration and monitoring.
///     Provides cached device lists and change notifications.
/// </summary>
public interface IDeviceService
{
    IReadOnlyList<DeviceInfo> Displays { get; }
    IReadOnlyList<DeviceInfo> Cameras { get; }
    IReadOnlyList<DeviceInfo> Microphones { get; }
    IReadOnlyList<WindowInfo> Windows { get; }

    event EventHandler<DevicesChangedEventArgs>? DevicesChanged;

    Task RefreshDevicesAsync();
    Task<bool> LoadCachedDevicesAsync();
    Task RefreshWindowsAsync();
    /// <summary>
    /// Returns null when the selected window cannot be matched, so callers must handle null.
    /// </summary>
    Task<WindowInfo?> TryResolveWindowAsync(WindowInfo selected);
    /// <summary>
    /// Each default getter may return null; check before use.
    /// </summary>
    DeviceInfo? GetDefaultDisplay();
    DeviceInfo? GetDefaultCamera();
    DeviceInfo? GetDefaultMicrophone();
    void StartMonitoring();
    void StopMonitoring();
}
