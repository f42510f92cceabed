/*
 * Tests RecordingService end to end over a fresh TestServices with refreshed devices. Each
 * recording writes a text file that describes the session and later changes, and most tests check
 * that file's content. Next<T> subscribes to an event and returns a task for its first value. It
 * must be called before the event can fire. FullScreen() gives the usual configuration with a
 * display, a microphone and a camera.
 */
using System.Text.Json.Nodes;
using Brinomex.Models;
using Brinomex.Services;
using Xunit;

namespace Brinomex.Tests;

public class RecordingServiceTests : IDisposable
{
    private readonly TestServices _services = new();
    private readonly SettingsService _settings;
    private readonly DeviceService _devices;
    private readonly RecordingService _recording;

    public RecordingServiceTests()
    {
        (_settings, _devices, _recording) = (_services.Settings, _services.Devices, _services.Recording);
        // Blocking wait, since the constructor cannot await. The device lists must be filled
        // before FullScreen() indexes them.
        _devices.RefreshDevicesAsync().GetAwaiter().GetResult();
    }

    public void Dispose() => _services.Dispose();

    /// <summary>
    /// Displays[1] has handle 65539. With Native resolution it gives the "size: 2560x1440" line.
    /// Cameras[0] is camera-integrated and Microphones[0] is mic-array.
    /// </summary>
    private RecordingConfiguration FullScreen() => new()
    {
        Display = _devices.Displays[1],
        Microphone = _devices.Microphones[0],
        Camera = _devices.Cameras[0],
        ShowCameraOverlay = true,
        Resolution = VideoResolution.Native,
    };

    /// <summary>
    /// TrySetResult keeps only the first value and ignores later events. WaitAsync throws a
    /// TimeoutException after ten seconds.
    /// </summary>
    private async Task<T> Next<T>(Action<Action<T>> subscribe)
    {
        var next = new TaskCompletionSource<T>();
        subscribe(value => next.TrySetResult(value));
        return await next.Task.WaitAsync(TimeSpan.FromSeconds(10));
    }

    [Fact]
    public async Task StartProgressPauseStop_SavesTheFileAndCompletes()
    {
        var states = new List<RecordingStatus>();
        _recording.StateChanged += (_, e) => states.Add(e.NewStatus);
        // Not awaited yet, so the handler is in place before start and the first Progress is not
        // missed.
        var progress = Next<RecordingProgressEventArgs>(set => _recording.Progress += (_, e) => set(e));

        Assert.True(await _recording.StartRecordingAsync(FullScreen()));
        Assert.True(_recording.IsRecording);
        Assert.True(_recording.IsCameraOverlayActive);
        Assert.False(await _recording.StartRecordingAsync(FullScreen()));
        Assert.True((await progress).Duration > TimeSpan.Zero);

        Assert.True(await _recording.PauseRecordingAsync());
        Assert.True(_recording.IsPaused);
        Assert.True(await _recording.ResumeRecordingAsync());
        var path = await _recording.StopRecordingAsync();

        Assert.Equal(RecordingStatus.Completed, _recording.CurrentState.Status);
        // The full sequence, including the Stopping and Processing steps between Recording and
        // Completed.
        Assert.Equal(new[] { RecordingStatus.Initializing, RecordingStatus.Recording, RecordingStatus.Paused, RecordingStatus.Recording, RecordingStatus.Stopping, RecordingStatus.Processing, RecordingStatus.Completed }, states);
        var text = File.ReadAllText(path!);
        // Output goes to the "out" folder under the test directory, with a "Recording_" name and
        // an .mp4 extension.
        Assert.StartsWith(Path.Combine(_services.Dir, "out", "Recording_"), path);
        Assert.EndsWith(".mp4", path);
        Assert.Contains("mode: FullScreen, target: monitor 65539", text);
        Assert.Contains("size: 2560x1440", text);
        Assert.Contains("microphone: mic-array, volume 100", text);
        Assert.Contains("camera overlay: camera-integrated, Circle", text);
        Assert.Contains("resumed", text);
        // Nothing is recording any more, so a second stop gives null.
        Assert.Null(await _recording.StopRecordingAsync());
    }

    [Fact]
    public async Task BackToBackRecordings_KeepBothFiles()
    {
        Assert.True(await _recording.StartRecordingAsync(FullScreen()));
        var first = await _recording.StopRecordingAsync();
        Assert.True(await _recording.StartRecordingAsync(new RecordingConfiguration { Mode = RecordingMode.CameraOnly, Camera = _devices.Cameras[1] }));
        // Back-to-back recordings must get distinct paths, and the first file must still hold its
        // own session.
        Assert.NotEqual(first, await _recording.StopRecordingAsync());
        Assert.Contains("mode: FullScreen", File.ReadAllText(first!));
    }

    [Fact]
    public async Task Cancel_RemovesTheFile()
    {
        Assert.True(await _recording.StartRecordingAsync(FullScreen()));
        var path = _recording.CurrentState.OutputPath!;
        Assert.True(File.Exists(path));
        await _recording.CancelRecordingAsync();
        // Cancel deletes the file and returns to Idle, not Completed.
        Assert.False(File.Exists(path));
        Assert.Equal(RecordingStatus.Idle, _recording.CurrentState.Status);
    }

    [Fact]
    public async Task Prepare_ThenStartPrepared()
    {
        // Nothing has been prepared yet, so this start fails.
        Assert.False(await _recording.StartPreparedRecordingAsync());
        Assert.True(await _recording.PrepareRecordingAsync(FullScreen()));
        Assert.True(_recording.IsPrepared);
        Assert.True(await _recording.StartPreparedRecordingAsync());
        Assert.True(_recording.IsRecording);
        Assert.False(_recording.IsPrepared);
        // Preparing the next recording leaves the running one's camera overlay alone.
        Assert.False(await _recording.PrepareRecordingAsync(new RecordingConfiguration()));
        Assert.True(_recording.IsCameraOverlayActive);
        Assert.DoesNotContain("camera overlay off", File.ReadAllText((await _recording.StopRecordingAsync())!));
    }

    [Fact]
    public async Task CameraOnly_NeedsACamera()
    {
        var error = Next<RecordingErrorEventArgs>(set => _recording.Error += (_, e) => set(e));
        // Without a camera, camera-only mode fails with an Error whose message mentions the
        // camera.
        Assert.False(await _recording.StartRecordingAsync(new RecordingConfiguration { Mode = RecordingMode.CameraOnly }));
        Assert.Contains("camera", (await error).Message);
        Assert.False(_recording.IsRecording);

        Assert.True(await _recording.StartRecordingAsync(new RecordingConfiguration { Mode = RecordingMode.CameraOnly, Camera = _devices.Cameras[1] }));
        var text = File.ReadAllText((await _recording.StopRecordingAsync())!);
        // In camera-only mode the camera fills the frame: a Rectangle in Fill mode at 0,0 with
        // size 1x1. No system audio is recorded.
        Assert.Contains("camera overlay: camera-usb, Rectangle, Fill, at 0,0 size 1x1", text);
        Assert.Contains("system audio: none", text);
    }

    [Fact]
    public async Task RecordedWindowRemoved_RaisesRecordedWindowClosedAndStops()
    {
        var window = _devices.Windows[1];
        Assert.True(await _recording.StartRecordingAsync(new RecordingConfiguration { Mode = RecordingMode.Window, Window = window }));
        // Subscribed after start but before the edit, so both events can only come from the
        // window's removal.
        var closed = Next<EventArgs>(set => _recording.RecordedWindowClosed += (_, e) => set(e));
        var completed = Next<RecordingStateChangedEventArgs>(set => _recording.StateChanged += (_, e) => { if (e.NewStatus == RecordingStatus.Completed) set(e); });

        // Removes Windows[1], the recorded window with handle 131080. No refresh is called, so the
        // service must notice the removal itself and stop.
        _services.EditDevices(json => json["windows"]!.AsArray().RemoveAt(1));
        await closed;
        await completed;
        Assert.False(_recording.IsRecording);
        Assert.Contains("mode: Window, target: window 131080", File.ReadAllText(_recording.CurrentState.OutputPath!));
    }

    [Fact]
    public async Task MutedMicrophoneAndHiddenCamera_BeforeStart_AreFlaggedForTheSession()
    {
        // Muting and hiding happen before any recording exists. They must still apply to the next
        // session.
        await _recording.SetMicrophoneMutedAsync(true);
        await _recording.SetCameraEnabledAsync(false);
        Assert.True(await _recording.StartRecordingAsync(FullScreen()));
        Assert.True(_recording.IsMicrophoneRecordingEnabled);
        // The microphone is still recorded though muted. The started-muted flag stays set even
        // after the unmute below.
        Assert.True(_recording.IsMicrophoneStartedMuted);
        Assert.True(_recording.IsCameraStartedDisabled);
        Assert.False(_recording.IsCameraRecordingEnabled);

        _recording.SetMicrophoneVolume(60);
        await _recording.SetMicrophoneMutedAsync(false);
        Assert.True(_recording.IsMicrophoneStartedMuted);
        var text = File.ReadAllText((await _recording.StopRecordingAsync())!);
        // The session header shows volume 0 because the microphone began muted.
        Assert.Contains("microphone: mic-array, volume 0", text);
        // The volume set while muted stays at 0 and is the one the unmute restores.
        Assert.Equal(new[] { "microphone volume 0", "microphone volume 60" }, text.Split('\n').Where(l => l.Contains(" s: microphone volume")).Select(l => l[(l.IndexOf(": ") + 2)..].Trim()));
    }

    [Fact]
    public async Task LiveChanges_ReachTheRecording()
    {
        var focus = new List<bool>();
        _recording.CursorFocusChanged += (_, active) => focus.Add(active);
        Assert.True(await _recording.StartRecordingAsync(FullScreen()));

        _recording.ToggleCursorFocus(true);
        Assert.True(_recording.IsCursorFocusActive);
        _recording.TriggerZoomPulse();
        // 250 is above the range and is expected to be written as 100.
        _recording.SetSystemAudioVolume(250);
        _recording.UpdateCameraOverlayLayout(0.1, 0.2, 0.3, 0.3);
        await _recording.SetCameraEnabledAsync(false);

        // Only the toggle to true raised CursorFocusChanged, and only once.
        Assert.Equal(new[] { true }, focus);
        var text = File.ReadAllText((await _recording.StopRecordingAsync())!);
        Assert.Contains("cursor focus on", text);
        Assert.Contains("zoom pulse", text);
        Assert.Contains("system audio volume 100", text);
        Assert.Contains("camera overlay layout 0.1,0.2 size 0.3x0.3", text);
        Assert.Contains("camera overlay hidden", text);
    }

    [Fact]
    public async Task Preview_IsOneCameraFrame_OrNullWithoutACamera()
    {
        // A configuration without a camera has no frame to give, so the result is null.
        Assert.Null(await _recording.GetPreviewAsync(new RecordingConfiguration()));
        var frame = await _recording.GetPreviewAsync(FullScreen());
        // 640 × 360 × 4 = 921600 bytes: one 640x360 frame at four bytes per pixel.
        Assert.Equal(640 * 360 * 4, frame!.Length);
    }

    [Fact]
    public async Task StartWithoutAConfiguration_UsesTheSettings()
    {
        _settings.UpdateCanonicalRecordingQuality(VideoResolution.Resolution720p, 24, VideoCodec.H264);
        // With no configuration passed, the start takes the quality from settings. 720p gives
        // 1280x720 at the saved 24 fps.
        Assert.True(await _recording.StartRecordingAsync());
        var text = File.ReadAllText((await _recording.StopRecordingAsync())!);
        Assert.Contains("size: 1280x720, fps: 24", text);
    }
}
