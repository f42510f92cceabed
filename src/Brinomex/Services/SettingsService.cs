/*
 * Keeps application settings in one in-memory JsonObject, which is read from a JSON file at
 * construction and written back only when Save is called. Each typed property passes its own
 * member name as the key to GetValue/SetValue, so the property's name is its key in the file.
 * Renaming a property therefore stops a value stored under the old name from being read. A missing
 * key, a JSON null or a value that cannot be deserialized into the property's type gives the
 * default written in the getter. All access to the object and to the file goes through one lock.
 * Save first rebuilds DefaultRecordingConfig from the separate resolution, frame rate, codec,
 * quality preset and system-audio properties, so the stored object agrees with them.
 */
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using Brinomex.Models;
using Serilog;

namespace Brinomex.Services;

/// <summary>
///     Settings kept as JSON in the local application data folder (Brinomex/settings.json).
///     Every property is read and written through GetValue/SetValue under its own name; a key
///     that was never set gives the property's default.
/// </summary>
public class SettingsService : ISettingsService
{
    /// <summary>
    /// Shared by reads and writes. Enums are written as their names, so VideoCodec.H264 is stored
    /// as "H264". JsonStringEnumConverter also accepts integers by default, so a stored number
    /// still reads.
    /// </summary>
    private static readonly JsonSerializerOptions JsonOptions = new() { WriteIndented = true, Converters = { new JsonStringEnumConverter() } };

    /// <summary>
    /// Keyed by property name, so ResetHotkeysToDefaults removes exactly these keys and the hotkey
    /// getters take their defaults from the same table. A new hotkey property needs an entry here,
    /// or its getter throws KeyNotFoundException on every read.
    /// </summary>
    private static readonly Dictionary<string, string> HotkeyDefaults = new()
    {
        [nameof(RecordHotkey)] = "Ctrl+Shift+R",
        [nameof(StopHotkey)] = "Ctrl+Shift+S",
        [nameof(AnnotationHotkey)] = "Ctrl+Shift+A",
        [nameof(CursorHighlightHotkey)] = "Ctrl+Shift+H",
        [nameof(CameraToggleHotkey)] = "Ctrl+Shift+C",
        [nameof(MicrophoneToggleHotkey)] = "Ctrl+Shift+M",
        [nameof(FocusHotkey)] = "Ctrl+Shift+F",
        [nameof(FlipCameraHotkey)] = "Ctrl+Shift+X",
        [nameof(CameraSizeIncreaseHotkey)] = "Ctrl+Shift+Up",
        [nameof(CameraSizeDecreaseHotkey)] = "Ctrl+Shift+Down",
        [nameof(CameraShapeCycleHotkey)] = "Ctrl+Shift+O",
        [nameof(AnnotationClearHotkey)] = "Ctrl+Shift+Delete",
        [nameof(AnnotationExitHotkey)] = "Escape",
    };

    /// <summary>
    /// Guards _values and the settings file. Every public read, write, load and save takes it.
    /// </summary>
    private readonly object _gate = new();
    private readonly string _filePath;
    /// <summary>
    /// Load and Reset replace this object as a whole. It starts empty, so with no file every getter
    /// returns its default.
    /// </summary>
    private JsonObject _values = new();

    public SettingsService(string? filePath = null)
    {
        // With no path given, this resolves to Brinomex\settings.json under the user's local
        // application data folder. A path can be passed in to point the service at another file.
        _filePath = filePath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Brinomex", "settings.json");
        // A missing or unreadable file leaves the empty object in place, so construction still
        // succeeds and the defaults apply.
        Load();
    }

    /// <summary>
    /// The argument to Get is the value returned while the key is absent. For example,
    /// ShowOnStartup reads key "ShowOnStartup" and gives true until a value is set.
    /// </summary>
    public bool ShowOnStartup { get => Get(true); set => Set(value); }
    public bool MinimizeToTray { get => Get(true); set => Set(value); }
    public bool StartWithWindows { get => Get(false); set => Set(value); }
    public string Language { get => Get("en-US"); set => Set(value); }
    public string AppTheme { get => Get("Dark"); set => Set(value); }
    public bool ShowCountdown { get => Get(true); set => Set(value); }
    public int CountdownSeconds { get => Get(3); set => Set(value); }
    public bool ShowToolbarInRecording { get => Get(true); set => Set(value); }
    public bool ShowAnnotationToolbarInRecording { get => Get(false); set => Set(value); }
    public string DefaultCamera { get => Get(""); set => Set(value); }
    public string DefaultMicrophone { get => Get(""); set => Set(value); }
    public bool NoiseSuppressionEnabled { get => Get(false); set => Set(value); }
    public int NoiseSuppressionMode { get => Get(0); set => Set(value); }
    public int NoiseSuppressionStrength { get => Get(100); set => Set(value); }
    public bool AutoDuckingEnabled { get => Get(false); set => Set(value); }
    public double AutoDuckingAmountDb { get => Get(12.0); set => Set(value); }
    public double MicrophoneVolume { get => Get(100.0); set => Set(value); }
    public double SystemAudioVolume { get => Get(100.0); set => Set(value); }
    public bool RecordSystemAudio { get => Get(true); set => Set(value); }
    public VideoResolution DefaultResolution { get => Get(VideoResolution.Resolution1080p); set => Set(value); }
    public int DefaultFrameRate { get => Get(30); set => Set(value); }
    public VideoCodec DefaultVideoCodec { get => Get(VideoCodec.H264); set => Set(value); }
    public EncoderQualityPreset EncoderQualityPreset { get => Get(EncoderQualityPreset.Balanced); set => Set(value); }
    public string CameraBubbleSize { get => Get("Medium"); set => Set(value); }
    public string CameraShape { get => Get("Circle"); set => Set(value); }
    public double CameraBubbleOpacity { get => Get(1.0); set => Set(value); }
    public string CameraFillMode { get => Get("Fill"); set => Set(value); }
    public bool CameraFlipped { get => Get(true); set => Set(value); }
    public string CameraBorderColor { get => Get("#FFFFFF"); set => Set(value); }
    public double CameraBorderWidth { get => Get(2.0); set => Set(value); }
    public double CameraBorderOpacity { get => Get(100.0); set => Set(value); }
    public string CameraBorderStyle { get => Get("solid"); set => Set(value); }
    public bool CameraShadowEnabled { get => Get(true); set => Set(value); }
    public double CameraShadowRadius { get => Get(12.0); set => Set(value); }
    public double CameraShadowOpacity { get => Get(0.4); set => Set(value); }
    public bool ControlBarPinned { get => Get(false); set => Set(value); }
    public string BackgroundEffectType { get => Get("None"); set => Set(value); }
    public string BlurIntensity { get => Get("Medium"); set => Set(value); }
    public string BackgroundColorPreset { get => Get("DarkNavy"); set => Set(value); }
    public string BackgroundGradientPreset { get => Get("Ocean"); set => Set(value); }
    public string BackgroundImagePreset { get => Get(""); set => Set(value); }
    public string BackgroundEffectQuality { get => Get("Performance"); set => Set(value); }
    public string PreviousBackgroundEffectType { get => Get("Blur"); set => Set(value); }
    public double CameraNormalizedX { get => Get(0.85); set => Set(value); }
    public double CameraNormalizedY { get => Get(0.8); set => Set(value); }
    public double CameraNormalizedSize { get => Get(0.2); set => Set(value); }
    public string CameraDragBehavior { get => Get("Stop"); set => Set(value); }
    public string CameraDisplayId { get => Get(""); set => Set(value); }
    public int ToolbarPositionX { get => Get(-1); set => Set(value); }
    public int ToolbarPositionY { get => Get(-1); set => Set(value); }
    public ToolbarPosition ToolbarDefaultPosition { get => Get(ToolbarPosition.BottomCenter); set => Set(value); }
    public string CursorHighlightStyle { get => Get("Circle"); set => Set(value); }
    public string CursorHighlightColor { get => Get("#FFD700"); set => Set(value); }
    public double CursorHighlightOpacity { get => Get(0.5); set => Set(value); }
    public double CursorHighlightDiameter { get => Get(40.0); set => Set(value); }
    public double CursorHighlightStrokeWidth { get => Get(2.0); set => Set(value); }
    public bool ClickEffectsEnabled { get => Get(true); set => Set(value); }
    public string RightClickColor { get => Get("#FF4040"); set => Set(value); }
    public bool EnableCursorFocus { get => Get(false); set => Set(value); }
    public bool EnableZoomPulse { get => Get(false); set => Set(value); }
    public string FocusBoxSize { get => Get("Medium"); set => Set(value); }
    public string SmoothingSpeed { get => Get("Medium"); set => Set(value); }
    public string DeadZone { get => Get("Medium"); set => Set(value); }
    public string ZoomIntensity { get => Get("Medium"); set => Set(value); }
    public bool AutoUpload { get => Get(false); set => Set(value); }
    public bool CopyLinkAfterUpload { get => Get(true); set => Set(value); }
    public bool ShowNotificationAfterUpload { get => Get(true); set => Set(value); }
    public bool ShareBubbleEnabled { get => Get(true); set => Set(value); }
    public bool AutoCopyShareLink { get => Get(true); set => Set(value); }
    public int ShareAutoDismissSeconds { get => Get(10); set => Set(value); }
    public string ShareBubblePosition { get => Get("BottomRight"); set => Set(value); }
    /// <summary>
    /// DefaultOutputDirectory() is evaluated on every read, even when a value is stored, because
    /// the default argument is computed before GetValue runs.
    /// </summary>
    public string OutputDirectory { get => Get(DefaultOutputDirectory()); set => Set(value); }
    public int MaxLocalStorageMB { get => Get(10240); set => Set(value); }
    public bool VerboseLoggingEnabled { get => Get(false); set => Set(value); }
    public bool AutoCheckUpdates { get => Get(true); set => Set(value); }
    public bool AutoDownloadAndInstallUpdates { get => Get(false); set => Set(value); }
    public string LastUpdateCheck { get => Get(""); set => Set(value); }
    public string SkippedVersion { get => Get(""); set => Set(value); }

    /// <summary>
    /// Each read returns a fresh object, either deserialized or newly constructed. Changes made to
    /// it persist only when it is assigned back, as RebuildDefaultRecordingConfig does.
    /// </summary>
    public RecordingConfiguration DefaultRecordingConfig { get => Get(new RecordingConfiguration()); set => Set(value); }
    public PIPConfiguration DefaultPIPConfig { get => Get(new PIPConfiguration()); set => Set(value); }

    public string RecordHotkey { get => Get(HotkeyDefaults[nameof(RecordHotkey)]); set => Set(value); }
    public string StopHotkey { get => Get(HotkeyDefaults[nameof(StopHotkey)]); set => Set(value); }
    public string AnnotationHotkey { get => Get(HotkeyDefaults[nameof(AnnotationHotkey)]); set => Set(value); }
    public string CursorHighlightHotkey { get => Get(HotkeyDefaults[nameof(CursorHighlightHotkey)]); set => Set(value); }
    public string CameraToggleHotkey { get => Get(HotkeyDefaults[nameof(CameraToggleHotkey)]); set => Set(value); }
    public string MicrophoneToggleHotkey { get => Get(HotkeyDefaults[nameof(MicrophoneToggleHotkey)]); set => Set(value); }
    public string FocusHotkey { get => Get(HotkeyDefaults[nameof(FocusHotkey)]); set => Set(value); }
    public string FlipCameraHotkey { get => Get(HotkeyDefaults[nameof(FlipCameraHotkey)]); set => Set(value); }
    public string CameraSizeIncreaseHotkey { get => Get(HotkeyDefaults[nameof(CameraSizeIncreaseHotkey)]); set => Set(value); }
    public string CameraSizeDecreaseHotkey { get => Get(HotkeyDefaults[nameof(CameraSizeDecreaseHotkey)]); set => Set(value); }
    public string CameraShapeCycleHotkey { get => Get(HotkeyDefaults[nameof(CameraShapeCycleHotkey)]); set => Set(value); }
    public string AnnotationClearHotkey { get => Get(HotkeyDefaults[nameof(AnnotationClearHotkey)]); set => Set(value); }
    public string AnnotationExitHotkey { get => Get(HotkeyDefaults[nameof(AnnotationExitHotkey)]); set => Set(value); }

    /// <summary>
    /// Inside a property accessor, CallerMemberName supplies the property's name. Get(true) in
    /// ShowOnStartup therefore looks up "ShowOnStartup".
    /// </summary>
    private T Get<T>(T defaultValue, [CallerMemberName] string key = "") => GetValue(key, defaultValue)!;

    /// <summary>
    /// Uses the same key derivation as Get, so a property's getter and setter always share one key.
    /// </summary>
    private void Set<T>(T value, [CallerMemberName] string key = "") => SetValue(key, value);

    /// <summary>
    /// Uses the Videos folder, or UserProfile\Videos when the system reports no Videos path, and
    /// appends a Brinomex subfolder.
    /// </summary>
    private static string DefaultOutputDirectory()
    {
        var videos = Environment.GetFolderPath(Environment.SpecialFolder.MyVideos);
        if (string.IsNullOrEmpty(videos))
        {
            videos = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Videos");
        }
        return Path.Combine(videos, "Brinomex");
    }

    /// <summary>
    /// Removes the keys instead of writing the default strings, so the getters fall back to
    /// HotkeyDefaults. The change stays in memory until Save.
    /// </summary>
    public void ResetHotkeysToDefaults()
    {
        lock (_gate)
        {
            foreach (var name in HotkeyDefaults.Keys)
            {
                _values.Remove(name);
            }
        }
    }

    /// <summary>
    /// Reads the stored config (or a new one) and overwrites five fields from the standalone
    /// properties. Other fields, such as OutputFormat, keep their stored values. The result is
    /// written back as the DefaultRecordingConfig key.
    /// </summary>
    public void RebuildDefaultRecordingConfig()
    {
        var config = DefaultRecordingConfig;
        config.Resolution = DefaultResolution;
        config.FrameRate = DefaultFrameRate;
        config.VideoCodec = DefaultVideoCodec;
        config.QualityPreset = EncoderQualityPreset;
        config.RecordSystemAudio = RecordSystemAudio;
        DefaultRecordingConfig = config;
    }

    /// <summary>
    /// Rebuilds right away, so DefaultRecordingConfig carries the new values before any Save.
    /// Persisting them still needs Save.
    /// </summary>
    public void UpdateCanonicalRecordingQuality(VideoResolution resolution, int frameRate, VideoCodec videoCodec)
    {
        DefaultResolution = resolution;
        DefaultFrameRate = frameRate;
        DefaultVideoCodec = videoCodec;
        RebuildDefaultRecordingConfig();
    }

    public void Save()
    {
        // Runs before the file is written, so the saved DefaultRecordingConfig matches the
        // separate quality properties even if only those were changed.
        RebuildDefaultRecordingConfig();
        lock (_gate)
        {
            // Creates the settings folder if needed; it does nothing when the folder exists.
            Directory.CreateDirectory(Path.GetDirectoryName(_filePath)!);
            // Overwrites the whole file. Unlike Load, this method catches nothing, so an I/O or
            // access error reaches the caller.
            File.WriteAllText(_filePath, _values.ToJsonString(JsonOptions));
        }
    }

    public void Load()
    {
        lock (_gate)
        {
            // With no file, the current _values stay as they are. A later Load call therefore
            // keeps unsaved in-memory changes rather than clearing them.
            if (!File.Exists(_filePath))
            {
                Log.Information("[SettingsService] No settings at {Path}; using defaults", _filePath);
                return;
            }
            try
            {
                // The document must be a JSON object. A file holding [1,2] or the literal null
                // parses, fails the cast and is turned into a JsonException that the catch below
                // handles.
                _values = JsonNode.Parse(File.ReadAllText(_filePath)) as JsonObject ?? throw new JsonException("not a JSON object");
            }
            catch (Exception ex) when (ex is JsonException or IOException or UnauthorizedAccessException)
            {
                // _values is left unchanged, so at construction the defaults apply. Other
                // exception types are not caught and propagate.
                Log.Warning(ex, "[SettingsService] Cannot read {Path}; keeping the defaults", _filePath);
            }
        }
    }

    public void Reset()
    {
        lock (_gate)
        {
            // After the clear, Save's rebuild writes DefaultRecordingConfig back from the
            // defaults. The saved file therefore holds that single key rather than an empty
            // object.
            _values = new JsonObject();
        }
        Save();
    }

    public T? GetValue<T>(string key, T? defaultValue)
    {
        lock (_gate)
        {
            // The indexer gives null both for a missing key and for a stored JSON null, and both
            // cases return the default.
            if (_values[key] is not { } node)
            {
                return defaultValue;
            }
            try
            {
                // Uses the same options as SetValue, so enums round-trip as names. A mismatched
                // value such as "ShowOnStartup": "yes" throws JsonException and ends in the catch.
                return node.Deserialize<T>(JsonOptions);
            }
            catch (Exception ex) when (ex is JsonException or InvalidOperationException)
            {
                // The bad value stays in _values and in the file, so this warning repeats on every
                // read until the key is set or removed.
                Log.Warning("[SettingsService] {Key} holds no {Type}; using the default", key, typeof(T).Name);
                return defaultValue;
            }
        }
    }

    public void SetValue<T>(string key, T value)
    {
        lock (_gate)
        {
            // A null value serializes to a null node and is stored as JSON null, which reads back
            // as the default. For example, Language = null makes Language read "en-US".
            _values[key] = JsonSerializer.SerializeToNode(value, JsonOptions);
        }
    }
}
