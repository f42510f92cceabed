/*
 * Drives a compact recording panel that looks up its named buttons and lists once loaded and fills
 * the display, microphone and camera choices from the device service, cached values first and then
 * a fresh scan. While the control is in the visual tree, device-change events refresh the display
 * list. Mode, window, size, audio and device choices are kept in fields and copied onto the shared
 * view model only when Start is clicked, just before the view model's start command runs. The
 * Loaded handler raises _suppressCameraModeChange, and device loading lowers it when it ends, so
 * camera selections the code makes while filling the list are not taken as the user's.
 */
using System;
using System.Threading.Tasks;
using Brinomex.Models;
using Brinomex.Services;
using Brinomex.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Serilog;

namespace Brinomex.Views
{
    public sealed partial class QuickRecordView : UserControl
    {
        /// <summary>
        /// The element lookup is retried once if any of the four title-bar and start buttons is
        /// missing. The device load is started without being awaited, so this handler returns
        /// before any devices are shown.
        /// </summary>
        private async void UserControl_Loaded(object? sender, RoutedEventArgs e)
        {
            try
            {
                Log.Debug("[QuickRecordView] UserControl_Loaded starting...");

                InitializeImageReferences();

                // Counts which of the four buttons FindName resolved; _displayListView and
                // _displayChangeButton are resolved too but are not part of this check.
                int criticalFoundCount = 0;
                if (_minimizeButton != null) criticalFoundCount++;
                if (_closeButton != null) criticalFoundCount++;
                if (_menuButton != null) criticalFoundCount++;
                if (_startRecordingButton != null) criticalFoundCount++;

                Log.Debug("[QuickRecordView] Found {Count}/4 critical buttons after InitializeImageReferences", criticalFoundCount);

                if (criticalFoundCount < 4)
                {
                    Log.Warning("[QuickRecordView] Some buttons not found, retrying after layout pass...");
                    // Queuing at Normal priority runs the second lookup after the current
                    // dispatcher work, giving the layout pass a chance to create the missing
                    // elements. Only this path also sets the hotkey label again and hands the
                    // title bar to the window.
                    DispatcherQueue.TryEnqueue(Microsoft.UI.Dispatching.DispatcherQueuePriority.Normal, () =>
                    {
                        try
                        {
                            InitializeImageReferences();

                            int retryFoundCount = 0;
                            if (_minimizeButton != null) retryFoundCount++;
                            if (_closeButton != null) retryFoundCount++;
                            if (_menuButton != null) retryFoundCount++;
                            if (_startRecordingButton != null) retryFoundCount++;

                            Log.Debug("[QuickRecordView] Retry found {Count}/4 critical buttons", retryFoundCount);
                            ApplyRecordHotkeyFromSettings();
                            ApplyTitleBarDragTargetIfReady();
                        }
                        catch (Exception retryEx)
                        {
                            Log.Error(retryEx, "[QuickRecordView] Retry initialization error: {Message}", retryEx.Message);
                        }
                    });
                }

                // Stays true until LoadDevicesInBackgroundAsync finishes, successfully or not, so
                // camera selections made while the lists are filled are ignored by
                // CameraSelector_SelectionChanged.
                _suppressCameraModeChange = true;
                UpdateRecordButtonText();
                ApplyRecordHotkeyFromSettings();
                LoadDevicesInBackgroundAsync();

                Log.Debug("[QuickRecordView] UserControl_Loaded completed");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "[QuickRecordView] UserControl_Loaded error: {Message}", ex.Message);
            }
        }

        /// <summary>
        /// Re-scans devices, but rebuilds the display list only when the number of displays differs
        /// from the view model's copy. For example, going from 2 to 3 displays refreshes the list,
        /// while swapping one monitor for another with the count unchanged leaves the old entries
        /// in place.
        /// </summary>
        private async Task CheckAndRefreshDisplaysAsync()
        {
            try
            {
                await _deviceService.RefreshDevicesAsync();

                var currentCount = _deviceService.Displays.Count;
                var cachedCount = _viewModel.Displays.Count;

                if (currentCount != cachedCount)
                {
                    Log.Debug("[QuickRecordView] Display count changed: {CachedCount} -> {CurrentCount}", cachedCount, currentCount);
                    _viewModel.Displays = _deviceService.Displays;
                    await LoadDisplaysWithThumbnailsAsync();
                    UpdateDisplaySelectorText();
                    UpdateDisplayChangeButtonVisibility();
                    Log.Debug("[QuickRecordView] Display list refreshed - Change button visible: {Visible}", _displayChangeButton?.Visibility == Visibility.Visible);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "[QuickRecordView] Error checking display changes: {Message}", ex.Message);
            }
        }

        /// <summary>
        /// Several setup steps await before recording starts, so two fast clicks could start twice;
        /// the flag and the disabled button stop that.
        /// </summary>
        private async void StartRecordingButton_Click(object sender, RoutedEventArgs e)
        {
            // Atomically changes the flag from 0 to 1; any other result means a start is already
            // running, so this click does nothing. An int is used because Interlocked works on
            // integers, not bools.
            if (System.Threading.Interlocked.CompareExchange(ref _isRecordingStartInProgress, 1, 0) != 0)
            {
                Log.Debug("[QuickRecordView] Start recording ignored: start already in progress");
                return;
            }

            if (_startRecordingButton != null)
            {
                _startRecordingButton.IsEnabled = false;
            }

            try
            {
                // Guard against starting a recording while one is already active
                var recordingSvc = App.Current.Services.GetRequiredService<IRecordingService>();
                // An active recording from any source shows a dialog and returns; the finally
                // block still clears the flag and re-enables the button.
                if (recordingSvc.IsRecording)
                {
                    Log.Warning("[QuickRecordView] Cannot start - already recording");
                    var alreadyRecordingDialog = new ContentDialog
                    {
                        Title = "Recording in Progress",
                        Content = "Please stop the current recording before starting a new one.",
                        CloseButtonText = "OK",
                        XamlRoot = this.XamlRoot,
                        RequestedTheme = App.Current.CurrentTheme
                    };
                    await alreadyRecordingDialog.ShowAsync();
                    return;
                }

                // The list normally holds DisplayListItem wrappers, so the wrapped device is
                // unwrapped. The fallback accepts a raw DeviceInfo and becomes null when nothing
                // is selected.
                if (_displayListView?.SelectedItem is DisplayListItem selectedDisplayItem)
                {
                    _viewModel.SelectedDisplay = selectedDisplayItem.DeviceInfo;
                }
                else
                {
                    _viewModel.SelectedDisplay = _displayListView?.SelectedItem as DeviceInfo;
                }
                _viewModel.SelectedMicrophone = _selectedMicrophone;
                _viewModel.SelectedCamera = _selectedCamera;

                // "None" options = button visually off
                bool noMicSelected = _selectedMicrophone?.Id == QuickRecordViewModel.NoneMicrophone.Id;
                // Any microphone other than the None entry counts as recording the microphone,
                // including a null _selectedMicrophone, since its Id comparison is then false.
                _viewModel.RecordMicrophone = !noMicSelected;
                // Camera-only recordings never include system audio, whatever the toggle says.
                _viewModel.RecordSystemAudio = _currentMode != RecordingModeType.CameraOnly && _recordSystemAudio;

                Log.Information("[QuickRecordView] UpdateViewModelForRecording: _currentMode={Mode}", _currentMode);

                // Set recording mode
                if (_currentMode == RecordingModeType.CameraOnly)
                {
                    Log.Information("[QuickRecordView] Setting CameraOnly mode on ViewModel");
                    _viewModel.SelectedMode = RecordingMode.CameraOnly;
                    _viewModel.ShowCameraOverlay = false; // No overlay in camera-only mode
                    Log.Information("[QuickRecordView] Camera-only mode configured: SelectedMode={Mode}, ShowCameraOverlay={Overlay}",
                        _viewModel.SelectedMode, _viewModel.ShowCameraOverlay);
                }
                else
                {
                    // Uses the last screen source rather than _currentMode, so this stays right
                    // even though _currentMode may hold CameraOnly elsewhere. CustomSize maps to
                    // Region, and any unnamed value falls back to FullScreen.
                    _viewModel.SelectedMode = _currentScreenSource switch
                    {
                        ScreenSourceType.FullScreen => RecordingMode.FullScreen,
                        ScreenSourceType.Window => RecordingMode.Window,
                        ScreenSourceType.CustomSize => RecordingMode.Region,
                        _ => RecordingMode.FullScreen
                    };

                    // Set camera overlay - None camera means no overlay
                    bool noCameraSelected = _viewModel.SelectedCamera?.Id == QuickRecordViewModel.NoneCamera.Id;
                    // The overlay is shown only in full-screen mode with a real camera. In Window
                    // or CustomSize mode, or with the None camera, it stays off.
                    _viewModel.ShowCameraOverlay = _currentMode == RecordingModeType.FullScreen && !noCameraSelected;
                }

                // Close any active window selector before recording starts
                _activeWindowSelector?.Close();
                // Cleared by hand as well, since the selector's Closed handler may not have run
                // yet when StartRecordingCommand executes.
                _activeWindowSelector = null;

                await _viewModel.StartRecordingCommand.ExecuteAsync(null);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "[QuickRecordView] StartRecordingButton_Click error: {Message}", ex.Message);
            }
            finally
            {
                System.Threading.Interlocked.Exchange(ref _isRecordingStartInProgress, 0);

                if (_startRecordingButton != null)
                {
                    _startRecordingButton.IsEnabled = true;
                }
            }
        }
        /// <summary>
        /// Built by casting ModeSelector.SelectedIndex, so the members must keep the selector's
        /// item order: 0 FullScreen, 1 Window, 2 CustomSize, 3 CameraOnly.
        /// </summary>
        private enum RecordingModeType
        {
            FullScreen,
            Window,
            CustomSize,
            CameraOnly,
        }

        /// <summary>
        /// Its first three members share numeric values with RecordingModeType, which lets
        /// ModeSelector_SelectionChanged convert between them with a plain cast.
        /// </summary>
        private enum ScreenSourceType
        {
            FullScreen,
            Window,
            CustomSize,
        }

        /// <summary>
        /// One display in the display list: the device, its name and size, and a thumbnail. The
        /// thumbnail is a blank placeholder, since no screen is captured for it here.
        /// </summary>
        public sealed class DisplayListItem
        {
            /// <summary>
            /// Each rebuild of the display list creates new items; selection is carried across
            /// rebuilds by DeviceInfo.Id, not by item identity.
            /// </summary>
            public DisplayListItem(DeviceInfo deviceInfo)
            {
                DeviceInfo = deviceInfo;
            }

            public DeviceInfo DeviceInfo { get; }
            public string Name => DeviceInfo.Name;
            public string Details => $"{DeviceInfo.Width} × {DeviceInfo.Height}";
            public Microsoft.UI.Xaml.Media.ImageSource Thumbnail { get; } = new Microsoft.UI.Xaml.Media.Imaging.WriteableBitmap(160, 90);
        }

        private readonly Window _hostWindow;
        private readonly IDeviceService _deviceService;
        private readonly ISettingsService _settingsService;
        private readonly QuickRecordViewModel _viewModel;
        private Button? _minimizeButton;
        private Button? _closeButton;
        private Button? _menuButton;
        private Button? _startRecordingButton;
        private Button? _displayChangeButton;
        private ListView? _displayListView;
        /// <summary>
        /// Holds at most one open window picker; its Closed handler resets this field to null.
        /// </summary>
        private Window? _activeWindowSelector;
        private DeviceInfo? _selectedMicrophone;
        private DeviceInfo? _selectedCamera;
        private RecordingModeType _currentMode = RecordingModeType.FullScreen;
        /// <summary>
        /// Stores the last non-camera mode, so a return from CameraOnly to recording the screen
        /// knows which source to use.
        /// </summary>
        private ScreenSourceType _currentScreenSource = ScreenSourceType.FullScreen;
        private bool _recordSystemAudio;
        private bool _suppressCameraModeChange;
        /// <summary>
        /// Is 1 while a start is in progress and 0 otherwise; only the Interlocked calls in
        /// StartRecordingButton_Click change it.
        /// </summary>
        private int _isRecordingStartInProgress;

        public QuickRecordView(Window hostWindow)
        {
            _hostWindow = hostWindow;
            _deviceService = App.Current.Services.GetRequiredService<IDeviceService>();
            _settingsService = App.Current.Services.GetRequiredService<ISettingsService>();
            _viewModel = App.Current.Services.GetRequiredService<QuickRecordViewModel>();
            // Takes the saved setting as the starting value; after that, only the toggle changes
            // the field.
            _recordSystemAudio = _settingsService.RecordSystemAudio;
            InitializeComponent();
            // Can only be set after InitializeComponent, because that call creates
            // SystemAudioToggle.
            SystemAudioToggle.IsOn = _recordSystemAudio;
            // Subscribing on Loaded and unsubscribing on Unloaded means device monitoring runs
            // only while the control is in the tree, and a detached view is not kept alive by the
            // service's event.
            Loaded += (_, _) =>
            {
                _deviceService.DevicesChanged += DeviceService_DevicesChanged;
                _deviceService.StartMonitoring();
            };
            Unloaded += (_, _) =>
            {
                _deviceService.DevicesChanged -= DeviceService_DevicesChanged;
                _deviceService.StopMonitoring();
            };
        }

        public QuickRecordViewModel ViewModel => _viewModel;

        /// <summary>
        /// Each element is looked up by name, and the cast gives null if it is missing or of
        /// another type, so every user of these fields checks for null.
        /// </summary>
        private void InitializeImageReferences()
        {
            _minimizeButton = FindName("MinimizeButton") as Button;
            _closeButton = FindName("CloseButton") as Button;
            _menuButton = FindName("MenuButton") as Button;
            _startRecordingButton = FindName("StartRecordingButton") as Button;
            _displayListView = FindName("DisplayListView") as ListView;
            _displayChangeButton = FindName("DisplayChangeButton") as Button;
        }

        private void ApplyRecordHotkeyFromSettings() => RecordHotkeyText.Text = _settingsService.RecordHotkey;

        /// <summary>The custom title bar becomes the window's drag area once both exist.</summary>
        private void ApplyTitleBarDragTargetIfReady()
        {
            // SetTitleBar needs a loaded element, so nothing happens if TitleBarArea is not loaded
            // yet.
            if (TitleBarArea.IsLoaded)
            {
                _hostWindow.ExtendsContentIntoTitleBar = true;
                _hostWindow.SetTitleBar(TitleBarArea);
            }
        }

        private void UpdateRecordButtonText()
        {
            if (_startRecordingButton != null)
            {
                _startRecordingButton.Content = _currentMode == RecordingModeType.CameraOnly ? "Start Camera Recording" : "Start Recording";
            }
        }

        private async Task LoadDevicesInBackgroundAsync()
        {
            try
            {
                // Cached devices, when available, are shown first so the lists fill quickly. The
                // live scan that follows replaces them.
                if (await _deviceService.LoadCachedDevicesAsync())
                {
                    await ShowDevicesAsync();
                }
                await _deviceService.RefreshDevicesAsync();
                await ShowDevicesAsync();
                Log.Debug("[QuickRecordView] Devices loaded: {Displays} displays", _viewModel.Displays.Count);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "[QuickRecordView] Loading devices failed: {Message}", ex.Message);
            }
            finally
            {
                // Lowered even after a failure, so the camera selector accepts the user's choices
                // again.
                _suppressCameraModeChange = false;
            }
        }

        private async Task ShowDevicesAsync()
        {
            _viewModel.Displays = _deviceService.Displays;
            await LoadDisplaysWithThumbnailsAsync();
            UpdateDisplaySelectorText();
            UpdateDisplayChangeButtonVisibility();

            // A None entry always heads each list, and the service's default device is picked, or
            // None when there is no default.
            _selectedMicrophone = _deviceService.GetDefaultMicrophone() ?? QuickRecordViewModel.NoneMicrophone;
            MicrophoneSelector.ItemsSource = _deviceService.Microphones.Prepend(QuickRecordViewModel.NoneMicrophone).ToList();
            MicrophoneSelector.SelectedItem = _selectedMicrophone;

            _selectedCamera = _deviceService.GetDefaultCamera() ?? QuickRecordViewModel.NoneCamera;
            CameraSelector.ItemsSource = _deviceService.Cameras.Prepend(QuickRecordViewModel.NoneCamera).ToList();
            CameraSelector.SelectedItem = _selectedCamera;
        }

        private Task LoadDisplaysWithThumbnailsAsync()
        {
            if (_displayListView != null)
            {
                // Keeps the current choice across rebuilds by Id, falls back to the default
                // display, then to the first item. With an empty list the selection is null and
                // the selector text reads "No display".
                var selectedId = (_displayListView.SelectedItem as DisplayListItem)?.DeviceInfo.Id ?? _deviceService.GetDefaultDisplay()?.Id;
                var items = _viewModel.Displays.Select(d => new DisplayListItem(d)).ToList();
                _displayListView.ItemsSource = items;
                _displayListView.SelectedItem = items.FirstOrDefault(i => i.DeviceInfo.Id == selectedId) ?? items.FirstOrDefault();
            }
            // All the work is synchronous; the returned task is already complete.
            return Task.CompletedTask;
        }

        private void UpdateDisplaySelectorText()
        {
            DisplaySelectorText.Text = _displayListView?.SelectedItem is DisplayListItem item ? $"{item.Name} ({item.Details})" : "No display";
        }

        private void UpdateDisplayChangeButtonVisibility()
        {
            if (_displayChangeButton != null)
            {
                // With fewer than two displays there is nothing to switch to, so the change button
                // is collapsed along with the list. With two or more, the list's visibility is
                // left for the change button to toggle.
                _displayChangeButton.Visibility = _viewModel.Displays.Count >= 2 ? Visibility.Visible : Visibility.Collapsed;
            }
            if (_displayListView != null && _viewModel.Displays.Count < 2)
            {
                _displayListView.Visibility = Visibility.Collapsed;
            }
        }

        private void DeviceService_DevicesChanged(object? sender, DevicesChangedEventArgs e)
        {
            if (e.DisplaysChanged)
            {
                // Runs the check on this control's dispatcher queue, where its UI elements can be
                // changed; events that report no display change are ignored.
                DispatcherQueue.TryEnqueue(async () => await CheckAndRefreshDisplaysAsync());
            }
        }

        private void DisplayChangeButton_Click(object sender, RoutedEventArgs e)
        {
            DisplayListView.Visibility = DisplayListView.Visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
        }

        private void DisplayListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateDisplaySelectorText();
            // Closes the list only when one selection replaces another. The first selection made
            // while the list is filled has nothing removed, so the list does not close then.
            if (e.AddedItems.Count > 0 && e.RemovedItems.Count > 0)
            {
                DisplayListView.Visibility = Visibility.Collapsed;
            }
        }

        private void ModeSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 2 becomes CustomSize, which also sets ScreenSourceType.CustomSize and later
            // RecordingMode.Region. Index 3 (CameraOnly) keeps the previous screen source.
            _currentMode = (RecordingModeType)ModeSelector.SelectedIndex;
            if (_currentMode != RecordingModeType.CameraOnly)
            {
                _currentScreenSource = (ScreenSourceType)_currentMode;
            }
            WindowPanel.Visibility = _currentMode == RecordingModeType.Window ? Visibility.Visible : Visibility.Collapsed;
            CustomSizePanel.Visibility = _currentMode == RecordingModeType.CustomSize ? Visibility.Visible : Visibility.Collapsed;
            UpdateRecordButtonText();
        }

        private async void ChooseWindowButton_Click(object sender, RoutedEventArgs e)
        {
            // A second click brings the open picker to the front instead of opening another.
            if (_activeWindowSelector != null)
            {
                _activeWindowSelector.Activate();
                return;
            }
            try
            {
                // If the window scan fails, the error is logged and the picker still opens with
                // whatever window list the service last held.
                await _deviceService.RefreshWindowsAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "[QuickRecordView] Listing windows failed: {Message}", ex.Message);
            }
            var list = new ListView { ItemsSource = _deviceService.Windows, DisplayMemberPath = nameof(WindowInfo.Title) };
            list.SelectionChanged += (_, _) =>
            {
                // Every selection change updates the view model at once, so the chosen window
                // applies even without clicking Start again.
                _viewModel.SelectedWindow = list.SelectedItem as WindowInfo;
                SelectedWindowText.Text = _viewModel.SelectedWindow?.Title ?? "No window chosen";
            };
            _activeWindowSelector = new Window { Title = "Choose a window to record", Content = new Grid { Padding = new Thickness(12), Children = { list } } };
            _activeWindowSelector.Closed += (_, _) => _activeWindowSelector = null;
            _activeWindowSelector.Activate();
        }

        private void CustomSizeBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Both boxes are copied on each edit as raw text; any parsing or checks happen in the
            // view model.
            _viewModel.CustomWidth = CustomWidthBox.Text;
            _viewModel.CustomHeight = CustomHeightBox.Text;
        }

        private void MicrophoneSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A null selection, such as the one raised while the items are replaced, keeps the
            // previous microphone.
            if (MicrophoneSelector.SelectedItem is DeviceInfo microphone)
            {
                _selectedMicrophone = microphone;
            }
        }

        private void CameraSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // While the view fills the list, the selection it passes through is not the user's choice.
            if (!_suppressCameraModeChange && CameraSelector.SelectedItem is DeviceInfo camera)
            {
                _selectedCamera = camera;
                Log.Debug("[QuickRecordView] Camera chosen: {Camera}", camera.Name);
            }
        }

        private void SystemAudioToggle_Toggled(object sender, RoutedEventArgs e) => _recordSystemAudio = SystemAudioToggle.IsOn;

        private void MinimizeButton_Click(object sender, RoutedEventArgs e)
        {
            // Minimizing works only when the window uses an overlapped presenter; for any other
            // presenter the click does nothing.
            if (_hostWindow.AppWindow.Presenter is Microsoft.UI.Windowing.OverlappedPresenter presenter)
            {
                presenter.Minimize();
            }
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e) => _hostWindow.Close();
    }
}
