/*
 * Tests DeviceService against a fresh TestServices per test, whose device data each test edits as
 * JSON through EditDevices. A refresh reads that data into the Displays, Cameras, Microphones and
 * Windows lists. Then a DevicesChanged event must name only the list that changed. The tests also
 * cover the device cache shared by later services, window lookup after the data changes,
 * default-device selection and file monitoring.
 */
using System.Text.Json.Nodes;
using Brinomex.Models;
using Brinomex.Services;
using Xunit;

namespace Brinomex.Tests;

public class DeviceServiceTests : IDisposable
{
    private readonly TestServices _services = new();

    public void Dispose() => _services.Dispose();

    private DeviceService Create(SettingsService? settings = null) => _services.NewDeviceService(settings ?? _services.Settings);

    private void EditDevices(Action<JsonObject> edit) => _services.EditDevices(edit);

    [Fact]
    public async Task Refresh_FillsTheLists_AndRaisesDevicesChangedOnlyOnAChange()
    {
        var devices = Create();
        var changes = new List<DevicesChangedEventArgs>();
        await devices.RefreshDevicesAsync();
        // Subscribed only after the first refresh, so filling the empty lists is not counted. The
        // next refresh over the same data must then raise nothing.
        devices.DevicesChanged += (_, e) => changes.Add(e);

        Assert.Equal((2, 2, 2, 3), (devices.Displays.Count, devices.Cameras.Count, devices.Microphones.Count, devices.Windows.Count));
        Assert.All(devices.Cameras, c => Assert.Equal(DeviceType.Camera, c.Type));

        await devices.RefreshDevicesAsync();
        Assert.Empty(changes);

        // Removing the second display changes only that list, so exactly one event is expected,
        // with DisplaysChanged set and CamerasChanged clear.
        EditDevices(json => json["displays"]!.AsArray().RemoveAt(1));
        await devices.RefreshDevicesAsync();
        var change = Assert.Single(changes);
        Assert.True(change.DisplaysChanged);
        Assert.False(change.CamerasChanged);
        Assert.Single(devices.Displays);
    }

    [Fact]
    public async Task Cache_GivesANewServiceTheLastRefreshedLists()
    {
        // Before any refresh in this TestServices there is nothing cached. A refresh by one
        // service makes the lists loadable by a third, separate service.
        Assert.False(await Create().LoadCachedDevicesAsync());
        await Create().RefreshDevicesAsync();

        var next = Create();
        Assert.True(await next.LoadCachedDevicesAsync());
        Assert.Equal(2, next.Displays.Count);
        Assert.Equal("Terminal", next.Windows[2].Title);
    }

    [Fact]
    public async Task ResolveWindow_ByHandle_ThenByProcessAndTitle_ThenNull()
    {
        var devices = Create();
        await devices.RefreshDevicesAsync();
        var notepad = devices.Windows[0];
        Assert.Equal(notepad, await devices.TryResolveWindowAsync(notepad));

        // No refresh follows the edit, so TryResolveWindowAsync must read the current data itself.
        // The old handle no longer matches, and the entry found has the new handle 999.
        EditDevices(json => json["windows"]![0]!["handle"] = 999);
        Assert.Equal(999UL, (await devices.TryResolveWindowAsync(notepad))!.Handle);

        EditDevices(json => json["windows"]!.AsArray().RemoveAt(0));
        // With the window gone from the data, neither the handle nor the process and title match,
        // and the result is null.
        Assert.Null(await devices.TryResolveWindowAsync(notepad));
    }

    [Fact]
    public async Task Defaults_SettingThenDefaultFlagThenFirstThenNull()
    {
        var settings = _services.Settings;
        settings.DefaultCamera = "camera-usb";
        var devices = Create();
        // The setting already names camera-usb, but the lists are still empty before a refresh, so
        // there is no default to give.
        Assert.Null(devices.GetDefaultCamera());
        await devices.RefreshDevicesAsync();

        Assert.Equal("camera-usb", devices.GetDefaultCamera()!.Id);
        Assert.Equal("mic-array", devices.GetDefaultMicrophone()!.Id);
        settings.DefaultCamera = "unplugged";
        // An id missing from the list falls back to the camera flagged as default, here
        // camera-integrated.
        Assert.Equal("camera-integrated", devices.GetDefaultCamera()!.Id);

        EditDevices(json => json["displays"]![0]!["isDefault"] = false);
        await devices.RefreshDevicesAsync();
        // With no display flagged default any more, the first display is expected, handle 65537.
        Assert.Equal(65537UL, devices.GetDefaultDisplay()!.Handle);
    }

    [Fact]
    public async Task Monitoring_NoticesAChangedFile_UntilStopped()
    {
        var devices = Create();
        await devices.RefreshDevicesAsync();
        var changed = new TaskCompletionSource();
        devices.DevicesChanged += (_, _) => changed.TrySetResult();

        devices.StartMonitoring();
        EditDevices(json => json["microphones"]!.AsArray().RemoveAt(1));
        // Only the monitor can pick up this edit, since no refresh is called. A TimeoutException
        // after ten seconds fails the test.
        await changed.Task.WaitAsync(TimeSpan.FromSeconds(10));
        Assert.Single(devices.Microphones);

        devices.StopMonitoring();
        EditDevices(json => json["cameras"]!.AsArray().RemoveAt(1));
        // After StopMonitoring the edit must not be applied. The delay gives a running monitor
        // time to react, and the camera count must still be 2.
        await Task.Delay(2500);
        Assert.Equal(2, devices.Cameras.Count);
    }
}
