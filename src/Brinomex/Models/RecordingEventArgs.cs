/*
 * Event payloads the recording service raises: a status change with both its old and new status, a
 * progress tick's duration and file size, and an error message.
 */
namespace Brinomex.Models;

public class RecordingStateChangedEventArgs : EventArgs
{
    public RecordingStatus OldStatus { get; }
    public RecordingStatus NewStatus { get; }

    public RecordingStateChangedEventArgs(RecordingStatus oldStatus, RecordingStatus newStatus)
    {
        OldStatus = oldStatus;
        NewStatus = newStatus;
    }
}

public class RecordingProgressEventArgs : EventArgs
{
    public TimeSpan Duration { get; }
    public long FileSize { get; }

    public RecordingProgressEventArgs(TimeSpan duration, long fileSize)
    {
        Duration = duration;
        FileSize = fileSize;
    }
}

public class RecordingErrorEventArgs : EventArgs
{
    public string Message { get; }
    public Exception? Exception { get; }

    /// <summary>
    /// The exception is optional; the recording service raises its errors with only the message.
    /// </summary>
    public RecordingErrorEventArgs(string message, Exception? exception = null)
    {
        Message = message;
        Exception = exception;
    }
}
