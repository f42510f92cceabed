using Brinomex.Native;
using Brinomex.Native.Component;
using Windows.Foundation;
using Xunit;

namespace Brinomex.Tests;

public class NativeRecorderTests
{
    /// <summary>
    /// These size and rate values reappear in the output text as "size: 1280x720, fps: 30".
    /// </summary>
    private static RecordingConfig Config(string path) => new() { OutputPath = path, Width = 1280, Height = 720, FrameRate = 30 };

    /// <summary>
    /// Each call gives a new GUID-based name in the temp folder, so tests never share an output
    /// file.
    /// </summary>
    private static string TempFile() => Path.Combine(Path.GetTempPath(), $"brinomex-{Guid.NewGuid():N}.mp4");

    [Fact]
    public async Task StartProgressPauseStop_RunThroughTheProjection()
    {
        var recorder = new NativeRecorder();
        var path = TempFile();
        var started = new TaskCompletionSource<object?>();
        var progress = new TaskCompletionSource<RecordingProgress>();
        var stopped = new TaskCompletionSource<string>();
        recorder.Started += (s, _) => started.TrySetResult(s);
        recorder.ProgressChanged += (_, p) => progress.TrySetResult(p);
        recorder.Stopped += (_, p) => stopped.TrySetResult(p);

        Assert.True(await recorder.StartAsync(Config(path)));
        // The sender must be this same wrapper instance, not a second wrapper made for the native
        // object behind it.
        Assert.Same(recorder, await started.Task.WaitAsync(TimeSpan.FromSeconds(5)));
        Assert.True(File.Exists(path));
        Assert.True(recorder.IsRecording);
        // A second start while one recording runs must fail and leave the first running.
        Assert.False(await recorder.StartAsync(Config(TempFile())));

        var first = await progress.Task.WaitAsync(TimeSpan.FromSeconds(5));
        Assert.True(first.DurationSeconds > 0.5);
        Assert.True(first.FileSize > 0);

        recorder.Pause();
        var held = recorder.DurationSeconds;
        await Task.Delay(300);
        Assert.True(recorder.IsPaused);
        // While paused the duration must not advance: the value read 300 ms later equals the one
        // held at Pause.
        Assert.Equal(held, recorder.DurationSeconds);
        recorder.Resume();
        await Task.Delay(100);
        // After Resume the duration grows again within 100 ms.
        Assert.True(recorder.DurationSeconds > held);

        recorder.Stop();
        Assert.Equal(path, await stopped.Task.WaitAsync(TimeSpan.FromSeconds(5)));
        Assert.False(recorder.IsRecording);
        var text = File.ReadAllText(path);
        Assert.Contains("size: 1280x720, fps: 30", text);
        Assert.Contains("paused", text);
        Assert.Contains("duration:", text);
    }

    [Fact]
    public async Task BadConfig_RaisesErrorAndFails()
    {
        var recorder = new NativeRecorder();
        var errors = new List<string>();
        recorder.ErrorOccurred += (_, e) => errors.Add(e);

        Assert.False(await recorder.StartAsync(new RecordingConfig { OutputPath = TempFile(), Width = 0 }));
        Assert.False(await recorder.StartAsync(new RecordingConfig { OutputPath = "" }));
        Assert.Equal(2, errors.Count);
        // Each bad config raises exactly one error, so the count is 2. The zero width case comes
        // first and its message mentions the size.
        Assert.Contains("size", errors[0]);
        Assert.False(recorder.IsRecording);
    }

    [Fact]
    public async Task Prepare_ThenStartPrepared_OrCancel()
    {
        var recorder = new NativeRecorder();
        Assert.True(await recorder.PrepareAsync(Config(TempFile())));
        Assert.True(recorder.IsPrepared);
        recorder.CancelPrepare();
        Assert.False(recorder.IsPrepared);
        // CancelPrepare drops the preparation, so StartPreparedAsync has nothing to start and
        // returns false.
        Assert.False(await recorder.StartPreparedAsync());

        var path = TempFile();
        Assert.True(await recorder.PrepareAsync(Config(path)));
        Assert.True(await recorder.StartPreparedAsync());
        Assert.True(recorder.IsRecording);
        // Starting consumes the preparation, so IsPrepared is false once recording.
        Assert.False(recorder.IsPrepared);
        recorder.Stop();
        Assert.True(File.Exists(path));
    }

    [Fact]
    public async Task CameraPreview_RaisesFramesOfTheAskedSize_UntilStopped()
    {
        var recorder = new NativeRecorder();
        var frame = new TaskCompletionSource<Windows.Graphics.Imaging.SoftwareBitmap>();
        recorder.PreviewFrameReady += (_, f) => frame.TrySetResult(f);

        Assert.True(await recorder.StartCameraPreviewAsync("cam-1", 320, 240, 30, default));
        var bitmap = await frame.Task.WaitAsync(TimeSpan.FromSeconds(5));
        // The delivered bitmap has the requested 320x240 size.
        Assert.Equal((320, 240), (bitmap.PixelWidth, bitmap.PixelHeight));
        Assert.True(recorder.IsPreviewActive);
        recorder.StopCameraPreview();
        Assert.False(recorder.IsPreviewActive);
    }

    [Fact]
    public void Events_SenderIsTheWrapper_AndARemovedHandlerNoLongerRuns()
    {
        var recorder = new NativeRecorder();
        var seen = new List<(NativeRecorder, bool)>();
        TypedEventHandler<NativeRecorder, bool> handler = (s, active) => seen.Add((s, active));

        recorder.CursorFocusChanged += handler;
        recorder.ToggleCursorFocus(true);
        // The handler is removed before the second toggle, so only the (true) call is seen.
        recorder.CursorFocusChanged -= handler;
        recorder.ToggleCursorFocus(false);

        var only = Assert.Single(seen);
        Assert.Same(recorder, only.Item1);
        Assert.True(only.Item2);
        // The second toggle still reached the object, even though no handler saw it.
        Assert.False(recorder.IsCursorFocusActive);
    }

    [Fact]
    public void TwoWrappersOverOneObject_CompareEqualAndHashAlike()
    {
        var recorder = new NativeRecorder();
        // Builds a second wrapper over the first one's NativeObject. The two must be distinct
        // instances yet compare equal and hash alike. A separately activated recorder must compare
        // unequal.
        var second = new NativeRecorder(((WinRT.IWinRTObject)recorder).NativeObject);

        Assert.NotSame(recorder, second);
        Assert.True(recorder == second);
        Assert.Equal(recorder.GetHashCode(), second.GetHashCode());
        Assert.NotEqual(recorder, new NativeRecorder());
    }

    [Fact]
    public void Statics_ReachTheFactory()
    {
        // PreWarmRuns counts calls by method name and is read under a lock on itself. A single
        // static call must raise its count by exactly one.
        int Runs() { lock (NativeRecorderFactory.PreWarmRuns) return NativeRecorderFactory.PreWarmRuns.GetValueOrDefault("PreWarmEncoder"); }
        var before = Runs();
        NativeRecorder.PreWarmEncoder();
        Assert.Equal(before + 1, Runs());
        Assert.False(NativeRecorder.HasHardwareEncoder());
    }
}
