/*
 * Builds a RecordingConfiguration from the view's current selections and the saved default
 * recording config, then hands it to IRecordingService to start or stop. The service's
 * StateChanged, Progress and Error events update IsRecording and StatusMessage. The handlers are
 * routed through the synchronization context captured at construction, so these observable
 * properties change on that context's thread. The "No microphone" and "No camera" entries become
 * null devices before a recording starts.
 */
using Brinomex.Models;
using Brinomex.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Serilog;

namespace Brinomex.ViewModels;

/// <summary>
///     The Quick Record choices, and the start and stop of a recording with them.
/// </summary>
public partial class QuickRecordViewModel : ObservableObject
{
    /// <summary>The "No microphone" entry the view puts first in its microphone list.</summary>
    public static readonly DeviceInfo NoneMicrophone = new() { Id = "none-microphone", Name = "No microphone", Type = DeviceType.Microphone };

    /// <summary>The "No camera" entry the view puts first in its camera list.</summary>
    public static readonly DeviceInfo NoneCamera = new() { Id = "none-camera", Name = "No camera", Type = DeviceType.Camera };

    private readonly IRecordingService _recordingService;
    private readonly ISettingsService _settings;
    /// <summary>
    /// Captured when the view model is constructed. It is null when construction happens off a UI
    /// thread, and then event handlers run on whatever thread raises the event.
    /// </summary>
    private readonly SynchronizationContext? _uiContext = SynchronizationContext.Current;

    [ObservableProperty]
    private IReadOnlyList<DeviceInfo> _displays = Array.Empty<DeviceInfo>();

    [ObservableProperty]
    private bool _isRecording;

    [ObservableProperty]
    private string _statusMessage = string.Empty;

    public QuickRecordViewModel(IRecordingService recordingService, ISettingsService settings)
    {
        _recordingService = recordingService;
        _settings = settings;
        _recordingService.StateChanged += (_, e) => OnUi(() =>
        {
            // Paused counts as recording, so progress ticks keep updating the status text while
            // paused.
            IsRecording = e.NewStatus is RecordingStatus.Recording or RecordingStatus.Paused;
            if (e.NewStatus == RecordingStatus.Completed)
            {
                StatusMessage = $"Saved to {_recordingService.CurrentState.OutputPath}";
            }
        });
        _recordingService.Progress += (_, e) => OnUi(() =>
        {
            if (IsRecording)
            {
                // Minutes come from TotalMinutes and do not wrap, while "ss" is the seconds part.
                // A duration of 1 h 5 min 7 s shows "Recording 65:07".
                StatusMessage = $"Recording {(int)e.Duration.TotalMinutes:00}:{e.Duration:ss}";
            }
        });
        _recordingService.Error += (_, e) => OnUi(() => StatusMessage = e.Message);
    }

    public DeviceInfo? SelectedDisplay { get; set; }
    public DeviceInfo? SelectedMicrophone { get; set; }
    public DeviceInfo? SelectedCamera { get; set; }
    public WindowInfo? SelectedWindow { get; set; }
    public bool RecordMicrophone { get; set; } = true;
    public bool RecordSystemAudio { get; set; } = true;
    public bool ShowCameraOverlay { get; set; }
    public RecordingMode SelectedMode { get; set; } = RecordingMode.FullScreen;
    public string CustomWidth { get; set; } = string.Empty;
    public string CustomHeight { get; set; } = string.Empty;

    [RelayCommand]
    private async Task StartRecordingAsync()
    {
        // Quality settings come from the stored DefaultRecordingConfig, which matches the separate
        // quality settings once SettingsService has rebuilt it.
        var defaults = _settings.DefaultRecordingConfig;
        // The window is kept only in Window mode. The "No …" entries are matched by Id, so an
        // equal copy of such an entry also becomes null.
        var config = new RecordingConfiguration
        {
            Mode = SelectedMode,
            Display = SelectedDisplay,
            Window = SelectedMode == RecordingMode.Window ? SelectedWindow : null,
            Microphone = SelectedMicrophone is { } mic && mic.Id != NoneMicrophone.Id ? mic : null,
            Camera = SelectedCamera is { } camera && camera.Id != NoneCamera.Id ? camera : null,
            RecordMicrophone = RecordMicrophone,
            RecordSystemAudio = RecordSystemAudio,
            ShowCameraOverlay = ShowCameraOverlay,
            Resolution = defaults.Resolution,
            FrameRate = defaults.FrameRate,
            VideoCodec = defaults.VideoCodec,
            QualityPreset = defaults.QualityPreset,
            OutputFormat = defaults.OutputFormat,
        };
        if (SelectedMode == RecordingMode.Region)
        {
            // Rejects non-numeric, zero or negative values. For example, width "1280" with height
            // "0" shows the message and starts nothing. A valid region starts at the selected
            // display's X/Y, or at 0,0 when no display is selected.
            if (!int.TryParse(CustomWidth, out var width) || !int.TryParse(CustomHeight, out var height) || width <= 0 || height <= 0)
            {
                StatusMessage = "Enter a width and a height greater than zero.";
                return;
            }
            (config.RegionX, config.RegionY, config.RegionWidth, config.RegionHeight) = (SelectedDisplay?.X ?? 0, SelectedDisplay?.Y ?? 0, width, height);
        }

        StatusMessage = "Starting…";
        Log.Information("[QuickRecordViewModel] Starting {Mode} recording", config.Mode);
        // On failure, the generic text is shown only if the status is still "Starting…". An error
        // message that an Error handler has already shown is kept.
        if (await _recordingService.StartRecordingAsync(config))
        {
            StatusMessage = "Recording 00:00";
        }
        else if (StatusMessage == "Starting…")
        {
            StatusMessage = "The recording did not start.";
        }
    }

    [RelayCommand]
    private async Task StopRecordingAsync()
    {
        // A null result is read as "no recording was in progress".
        if (await _recordingService.StopRecordingAsync() is null)
        {
            StatusMessage = "Nothing was recording.";
        }
    }

    private void OnUi(Action action)
    {
        // Runs inline when there is no captured context or the caller is already on it. Otherwise
        // Post queues the action, so the property changes after the raising handler has returned.
        if (_uiContext is null || SynchronizationContext.Current == _uiContext)
        {
            action();
        }
        else
        {
            _uiContext.Post(_ => action(), null);
        }
    }
}
