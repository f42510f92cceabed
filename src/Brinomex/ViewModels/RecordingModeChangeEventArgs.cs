/*
 * Event arguments carrying a single RequestedMode value, fixed at construction because Mode has no
 * setter.
 */
using System;

namespace Brinomex.ViewModels
{
    public class RecordingModeChangeEventArgs : EventArgs
    {
        public RequestedMode Mode { get; }

        public RecordingModeChangeEventArgs(RequestedMode mode)
        {
            Mode = mode;
        }
    }
}
