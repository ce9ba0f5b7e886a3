/*
 * Catalogue of the module's signals as static fields, grouped by nested abstract classes:
 * DatasetComparisonPort, UserInterface, Module and SequenceSignals. Each field is created by a
 * static initializer, so a signal and its sub-signals receive identifiers when their nested class
 * is first initialized, and the numbers depend on which group is touched first.
 */
namespace ZenbeFen.Components.CoDIABased.DatasetComparison.GUI.StateMachine.StateMachineSignals
{
    abstract class Signals
    {
        internal abstract class DatasetComparisonPort
        {
            internal abstract class DatasetComparisonService
            {
                /// <summary>
                /// Both use typeof(Signals.DatasetComparisonPort), so the text form is e.g.
                /// "DatasetComparisonPort.ProgressNotification"; each also carries Request and
                /// Response sub-signals.
                /// </summary>
                internal static AsyncSignal ComparisonFinishedNotification = new AsyncSignal("ComparisonFinishedNotification", typeof(Signals.DatasetComparisonPort), null);
                internal static AsyncSignal ProgressNotification = new AsyncSignal("ProgressNotification", typeof(Signals.DatasetComparisonPort), null);
            }
        }

        internal abstract class UserInterface
        {
            /// <summary>
            /// Four sequence signals, each bringing Failed and Succeeded sub-signals, so this group
            /// creates twelve signals.
            /// </summary>
            internal static SequenceSignal CompareButtonPressed = new SequenceSignal("CompareButtonPressed", typeof(Signals.UserInterface), null);
            internal static SequenceSignal CancelButtonPressed = new SequenceSignal("CancelButtonPressed", typeof(Signals.UserInterface), null);
            internal static SequenceSignal InputSelectionChanged = new SequenceSignal("InputSelectionChanged", typeof(Signals.UserInterface), null);
            internal static SequenceSignal FileSelectionChanged = new SequenceSignal("FileSelectionChanged", typeof(Signals.UserInterface), null);
        }

        internal abstract class Module
        {
            internal abstract class MainStateMachine
            {
                internal static SyncSignal InitializationCompleted = new SyncSignal("InitializationCompleted", typeof(Signals.Module), null);
                internal static SyncSignal PrepareToShutdown = new SyncSignal("PrepareToShutdown", typeof(Signals.Module), null);
            }
        }

        internal abstract class SequenceSignals
        {
            internal abstract class MainStateMachine
            {
                /// <summary>
                /// These two pass typeof(Signals.Module), so they print as "Module.ConnectionLost"
                /// and so on, while the three SequenceSignals below print as
                /// "SequenceSignals.ComparisonSuccess" and so on.
                /// </summary>
                internal static SyncSignal ConnectionStatusChanged = new SyncSignal("ConnectionStatusChanged", typeof(Signals.Module), null);
                internal static SyncSignal ConnectionLost = new SyncSignal("ConnectionLost", typeof(Signals.Module), null);
                internal static SequenceSignal SelectionIsReady = new SequenceSignal("SelectionIsReady", typeof(Signals.SequenceSignals), null);
                internal static SequenceSignal ComparisonSuccess = new SequenceSignal("ComparisonSuccess", typeof(Signals.SequenceSignals), null);
                internal static SequenceSignal ComparisonError = new SequenceSignal("ComparisonError", typeof(Signals.SequenceSignals), null);
            }
        }
    }
}
