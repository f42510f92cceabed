/*
 * Tests QuickRecordViewModel over the real RecordingService and SettingsService of a fresh
 * TestServices. The constructor fills the device lists and preselects a display, no microphone and
 * the first camera. StartAndStop runs the start and stop commands and returns the configuration
 * the service recorded with. Each mode's configuration and the refusal of bad input are checked
 * against that.
 */
using Brinomex.Models;
using Brinomex.Services;
using Brinomex.ViewModels;
using Xunit;

namespace Brinomex.Tests;

public class QuickRecordViewModelTests : IDisposable
{
    private readonly TestServices _services = new();
    private readonly SettingsService _settings;
    private readonly DeviceService _devices;
    private readonly RecordingService _recording;
    private readonly QuickRecordViewModel _viewModel;

    public QuickRecordViewModelTests()
    {
        (_settings, _devices, _recording) = (_services.Settings, _services.Devices, _services.Recording);
        // xUnit constructors cannot await, so the refresh is waited on here. The device lists must
        // be filled before they are indexed below.
        _devices.RefreshDevicesAsync().GetAwaiter().GetResult();
        _viewModel = new QuickRecordViewModel(_recording, _settings)
        {
            SelectedDisplay = _devices.Displays[1],
            SelectedMicrophone = QuickRecordViewModel.NoneMicrophone,
            SelectedCamera = _devices.Cameras[0],
        };
    }

    public void Dispose() => _services.Dispose();

    private async Task<RecordingConfiguration> StartAndStop()
    {
        await _viewModel.StartRecordingCommand.ExecuteAsync(null);
        // StatusMessage is passed as the failure message, so a refused start shows why.
        Assert.True(_viewModel.IsRecording, _viewModel.StatusMessage);
        // Read while the recording runs, before the stop command.
        var config = _recording.CurrentConfiguration!;
        await _viewModel.StopRecordingCommand.ExecuteAsync(null);
        Assert.StartsWith("Saved to ", _viewModel.StatusMessage);
        return config;
    }

    [Fact]
    public async Task Start_BuildsTheConfigurationForEachMode()
    {
        _settings.UpdateCanonicalRecordingQuality(VideoResolution.Resolution720p, 60, VideoCodec.HEVC);
        _viewModel.ShowCameraOverlay = true;
        var fullScreen = await StartAndStop();
        // 65539 is the handle of Displays[1] and camera-integrated the id of Cameras[0]. The
        // microphone is null because NoneMicrophone is selected. The quality saved in settings
        // carries into the configuration.
        Assert.Equal((RecordingMode.FullScreen, 65539UL, "camera-integrated", null), (fullScreen.Mode, fullScreen.Display!.Handle, fullScreen.Camera!.Id, fullScreen.Microphone));
        Assert.Equal((VideoResolution.Resolution720p, 60, VideoCodec.HEVC), (fullScreen.Resolution, fullScreen.FrameRate, fullScreen.VideoCodec));

        _viewModel.SelectedMode = RecordingMode.Window;
        _viewModel.SelectedWindow = _devices.Windows[2];
        Assert.Equal("Terminal", (await StartAndStop()).Window!.Title);

        _viewModel.SelectedMode = RecordingMode.Region;
        (_viewModel.CustomWidth, _viewModel.CustomHeight) = ("800", "600");
        var region = await StartAndStop();
        // The region is expected at 1920,0 with the typed 800x600 size.
        Assert.Equal((1920, 0, 800, 600), (region.RegionX, region.RegionY, region.RegionWidth, region.RegionHeight));

        _viewModel.SelectedMode = RecordingMode.CameraOnly;
        Assert.Equal(RecordingMode.CameraOnly, (await StartAndStop()).Mode);
        // Camera-only mode with no camera is refused before anything starts, and the status
        // message says why.
        _viewModel.SelectedCamera = QuickRecordViewModel.NoneCamera;
        await _viewModel.StartRecordingCommand.ExecuteAsync(null);
        Assert.False(_recording.IsRecording);
        Assert.Contains("needs a camera", _viewModel.StatusMessage);
    }

    [Fact]
    public async Task EmptyOrNonPositiveCustomSize_IsRefusedAndNothingStarts()
    {
        _viewModel.SelectedMode = RecordingMode.Region;
        // Covers an empty width, a zero height and a negative width. Each must give the same
        // message and leave the service Idle.
        foreach (var (width, height) in new[] { ("", "600"), ("800", "0"), ("-5", "600") })
        {
            (_viewModel.CustomWidth, _viewModel.CustomHeight) = (width, height);
            await _viewModel.StartRecordingCommand.ExecuteAsync(null);
            Assert.Equal("Enter a width and a height greater than zero.", _viewModel.StatusMessage);
            Assert.Equal(RecordingStatus.Idle, _recording.CurrentState.Status);
        }
    }
}
