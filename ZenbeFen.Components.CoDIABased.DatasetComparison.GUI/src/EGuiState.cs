/*
 * GUI states passed to the panel through SignalStateMachineTransition, from Idle to Printing.
 */
using CoDIA.Infrastructure.DesignByContract;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.GUI
{
    public enum EGuiState
    {
        Idle,
        InputSelection,
        Ready,
        StartingReadingData,
        Canceling,
        ReadingData,
        Printing
    }
}
