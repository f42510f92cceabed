namespace Brinomex.Models;

/// <summary>
///     A top-level window that can be recorded. The handle changes when the window is
///     recreated; process and title then identify it again.
/// </summary>
public record WindowInfo
{
    public ulong Handle { get; set; }
    public string Title { get; set; } = string.Empty;
    public string ProcessName { get; set; } = string.Empty;
    public int X { get; set; }
    public int Y { get; set; }
    public int Width { get; set; }
    public int Height { get; set; }
}
