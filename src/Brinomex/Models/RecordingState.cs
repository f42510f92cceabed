namespace Brinomex.Models;

/// <summary>
///     The recording service's state: status, the running duration and size, and the file.
/// </summary>
public class RecordingState
{
    public RecordingStatus Status { get; set; } = RecordingStatus.Idle;
    public TimeSpan Duration { get; set; }
    public long FileSize { get; set; }
    public string? OutputPath { get; set; }
    public string? ErrorMessage { get; set; }
}
