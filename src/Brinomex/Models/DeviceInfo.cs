namespace Brinomex.Models;

/// <summary>
///     A display, camera or microphone. Handle and bounds are set for displays only.
///     Compared by value, so a refreshed list equal to the cached one is no change.
/// </summary>
public record DeviceInfo
{
    public string Id { get; set; } = string.Empty;
    public string Name { get; set; } = string.Empty;
    public DeviceType Type { get; set; }
    public bool IsDefault { get; set; }
    public ulong Handle { get; set; }
    public int X { get; set; }
    public int Y { get; set; }
    public int Width { get; set; }
    public int Height { get; set; }
}
