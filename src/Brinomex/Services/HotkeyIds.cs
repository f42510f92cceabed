/*
 * Gives each recording hotkey action a fixed snake_case string key, so code can match or store
 * actions by these constants instead of repeating the literals.
 */
namespace Brinomex.Services;

/// <summary>
///     Identifiers for the recording hotkey actions.
/// </summary>
public static class HotkeyIds
{
    /// <summary>
    /// One identifier covers both pausing and resuming, rather than one for each.
    /// </summary>
    public const string PauseResume = "pause_resume";
    public const string ToggleAnnotation = "toggle_annotation";
    public const string ToggleCursorHighlight = "toggle_cursor_highlight";
    public const string CursorFocus = "cursor_focus";
    public const string ToggleCamera = "toggle_camera";
    public const string StopRecording = "stop_recording";
    public const string RestartRecording = "restart_recording";
    public const string DiscardRecording = "discard_recording";
}
