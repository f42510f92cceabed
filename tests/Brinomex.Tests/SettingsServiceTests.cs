/*
 * Tests a settings service that stores its values in a JSON file in the temp folder. Values saved
 * through one instance must be read back by a new instance on the same path, and resets must
 * restore the defaults. Unknown keys, mistyped keys and an unreadable file must fall back to
 * defaults. The assembly attribute turns off parallel running for every test in this assembly.
 */
using Brinomex.Models;
using Brinomex.Services;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Brinomex.Tests;

public class SettingsServiceTests
{
    /// <summary>
    /// xUnit creates a new class instance for each test, so each test gets its own file name.
    /// </summary>
    private readonly string _path = Path.Combine(Path.GetTempPath(), $"brinomex-settings-{Guid.NewGuid():N}.json");

    [Fact]
    public void SavedSettings_AreReadBackAfterARestart_AndResetRestoresDefaults()
    {
        var settings = new SettingsService(_path);
        settings.MicrophoneVolume = 42;
        settings.AppTheme = "Light";
        settings.DefaultResolution = VideoResolution.Resolution4K;
        settings.Save();

        var restarted = new SettingsService(_path);
        Assert.Equal(42, restarted.MicrophoneVolume);
        Assert.Equal("Light", restarted.AppTheme);
        Assert.Equal(VideoResolution.Resolution4K, restarted.DefaultRecordingConfig.Resolution);

        restarted.Reset();
        // A fresh instance reads the file, so this checks that Reset saved the defaults and did
        // not only change the instance in memory.
        Assert.Equal(100, new SettingsService(_path).MicrophoneVolume);
        Assert.Equal("Dark", restarted.AppTheme);
    }

    [Fact]
    public void CanonicalQuality_KeepsTheRecordingConfigInStep()
    {
        var settings = new SettingsService(_path);
        settings.UpdateCanonicalRecordingQuality(VideoResolution.Resolution1440p, 60, VideoCodec.HEVC);
        var config = settings.DefaultRecordingConfig;
        Assert.Equal((VideoResolution.Resolution1440p, 60, VideoCodec.HEVC), (config.Resolution, config.FrameRate, config.VideoCodec));

        // Assigned alone the scalars leave the config stale until Save rebuilds it.
        settings.DefaultFrameRate = 24;
        Assert.Equal(60, settings.DefaultRecordingConfig.FrameRate);
        settings.Save();
        // A fresh instance shows that Save wrote 24 to the file.
        Assert.Equal(24, new SettingsService(_path).DefaultRecordingConfig.FrameRate);
    }

    [Fact]
    public void Hotkeys_ResetToDefaults()
    {
        var settings = new SettingsService(_path);
        var original = settings.RecordHotkey;
        settings.RecordHotkey = "Ctrl+Alt+9";
        settings.StopHotkey = "Ctrl+Alt+0";
        settings.ResetHotkeysToDefaults();
        Assert.Equal(original, settings.RecordHotkey);
        Assert.NotEqual("Ctrl+Alt+0", settings.StopHotkey);
    }

    [Fact]
    public void GetValue_GivesTheDefaultForAMissingOrMistypedKey_AndAnUnreadableFileKeepsDefaults()
    {
        var settings = new SettingsService(_path);
        Assert.Equal(7, settings.GetValue("NoSuchKey", 7));
        settings.SetValue("Name", "text");
        Assert.Equal("text", settings.GetValue<string>("Name", null));
        // "Name" holds a string, so asking for an int returns the default 5.
        Assert.Equal(5, settings.GetValue("Name", 5));

        // Malformed JSON must not make the constructor throw, and the defaults, such as the
        // 3-second countdown, stay in place.
        File.WriteAllText(_path, "{ not json");
        Assert.Equal(3, new SettingsService(_path).CountdownSeconds);
    }
}
