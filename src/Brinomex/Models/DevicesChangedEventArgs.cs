namespace Brinomex.Models;

/// <summary>
///     Which device lists a refresh found changed; at least one is true.
/// </summary>
public class DevicesChangedEventArgs : EventArgs
{
    public bool DisplaysChanged { get; }
    public bool CamerasChanged { get; }
    public bool MicrophonesChanged { get; }
    public bool WindowsChanged { get; }

    public DevicesChangedEventArgs(bool displaysChanged, bool camerasChanged, bool microphonesChanged, bool windowsChanged)
    {
        DisplaysChanged = displaysChanged;
        CamerasChanged = camerasChanged;
        MicrophonesChanged = microphonesChanged;
        WindowsChanged = windowsChanged;
    }
}
