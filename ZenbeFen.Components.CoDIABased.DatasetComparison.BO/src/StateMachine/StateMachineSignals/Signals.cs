/*
 * Static registry of signal objects, grouped by nested abstract classes that act as namespaces.
 * Each signal is created once in a static field from a name string, an owner type and a null last
 * argument. Port signals are asynchronous, Module signals are synchronous, and SequenceSignals
 * holds sequence signals, so the path under which a signal is reached also tells its kind.
 */
using CoDIA.Services.Framework;
using Services=CoDIA.Services;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.BO.StateMachine.StateMachineSignals
{
  /// <summary>
  /// The abstract classes with protected constructors carry no instance state; signals are reached
  /// by path, for example Signals.Module.PrintingStateMachines.Close.
  /// </summary>
  internal abstract class Signals
  {
    protected Signals()
    {
    }

    internal abstract class DatasetComparisonPort
    {
      protected DatasetComparisonPort()
      {
      }

      internal abstract class DatasetComparisonService
      {
        /// <summary>
        /// The owner type passed is the port class, not the nested service class in which the field
        /// is declared.
        /// </summary>
        internal static AsyncSignal CompareDataTrigger = new AsyncSignal("CompareDataTrigger", typeof(Signals.DatasetComparisonPort), null);
        internal static AsyncSignal AbortComparisonTrigger = new AsyncSignal("AbortComparisonTrigger", typeof(Signals.DatasetComparisonPort), null);

        protected DatasetComparisonService()
        {
        }
      }
    }

    internal abstract class Module
    {
      protected Module()
      {
      }

      internal static SyncSignal InitializationCompleted = new SyncSignal("InitializationCompleted", typeof(Signals.Module), null);
      internal static SyncSignal PrepareToShutdown = new SyncSignal("PrepareToShutdown", typeof(Signals.Module), null);


      internal abstract class PrintingStateMachines
      {
        protected PrintingStateMachines()
        {
        }

        /// <summary>
        /// These signals also register Signals.Module as their owner type, the same owner as
        /// InitializationCompleted and PrepareToShutdown, so the owner type does not separate them.
        /// </summary>
        internal static SyncSignal Close = new SyncSignal("Close", typeof(Signals.Module), null);
        internal static SyncSignal ChangeStatus = new SyncSignal("ChangeStatus", typeof(Signals.Module), null);
        internal static SyncSignal Initialize = new SyncSignal("Initialize", typeof(Signals.Module), null);
        internal static SyncSignal InitializeWithoutData = new SyncSignal("InitializeWithoutData", typeof(Signals.Module), null);
        internal static SyncSignal ContinueSequenceExecution = new SyncSignal("ContinueSequenceExecution", typeof(Signals.Module), null);
        /// <summary>
        /// Field name and signal name differ here: PrintDataChanged is registered as
        /// "PrintDataAvailable", and PrintDataDeleted as "PrintDataNotAvailable". Anything that
        /// matches by name string sees the registered names.
        /// </summary>
        internal static SyncSignal PrintDataChanged = new SyncSignal("PrintDataAvailable", typeof(Signals.Module), null);
        internal static SyncSignal PrintDataDeleted = new SyncSignal("PrintDataNotAvailable", typeof(Signals.Module), null);
      }
    }

    internal abstract class SequenceSignals
    {
      protected SequenceSignals()
      {
      }

      /// <summary>
      /// Every sequence signal, including those in the nested class below, registers
      /// Signals.SequenceSignals as its owner.
      /// </summary>
      internal static SequenceSignal ComparisonCompleted = new SequenceSignal("ComparisonCompleted", typeof(Signals.SequenceSignals), null);

      internal abstract class PrintingStateMachines
      {
        protected PrintingStateMachines()
        {
        }

        internal static SequenceSignal StatusInitialization = new SequenceSignal("StatusInitialization", typeof(Signals.SequenceSignals), null);
        /// <summary>
        /// CloseCatalog and ResetStatus also exist as asynchronous port signals further down. Those
        /// are separate objects of a different signal type with a different owner type, so the
        /// sequence and port versions are not interchangeable.
        /// </summary>
        internal static SequenceSignal CloseCatalog = new SequenceSignal("CloseCatalog", typeof(Signals.SequenceSignals), null);
        internal static SequenceSignal ResetStatus = new SequenceSignal("ResetStatus", typeof(Signals.SequenceSignals), null);
        internal static SequenceSignal ReadParameters = new SequenceSignal("ReadParameters", typeof(Signals.SequenceSignals), null);
      }
    }

    internal abstract class OneClickPrintPort
    {
      protected OneClickPrintPort()
      {
      }

      internal abstract class OneClickPrintCatalogService
      {
        protected OneClickPrintCatalogService()
        {
        }


        /// <summary>
        /// The catalog-service and print-service signals both register Signals.OneClickPrintPort as
        /// owner, so the owner type does not tell the two services apart.
        /// </summary>
        internal static AsyncSignal ResetStatus = new AsyncSignal("ResetStatus", typeof(Signals.OneClickPrintPort), null);
        internal static AsyncSignal CloseCatalog = new AsyncSignal("CloseCatalog", typeof(Signals.OneClickPrintPort), null);
        internal static AsyncSignal OpenCatalog = new AsyncSignal("OpenCatalog", typeof(Signals.OneClickPrintPort), null);
        internal static AsyncSignal ApplyConfiguration = new AsyncSignal("ApplyConfiguration", typeof(Signals.OneClickPrintPort), null);
        internal static AsyncSignal PrintCatalogChangedNotification = new AsyncSignal("PrintCatalogChangedNotification", typeof(Signals.OneClickPrintPort), null);
        internal static AsyncSignal StatusChangedNotification = new AsyncSignal("StatusChangedNotification", typeof(Signals.OneClickPrintPort), null);
      }

      internal abstract class OneClickPrintService
      {
        protected OneClickPrintService()
        {
        }


        /// <summary>
        /// Like the catalog-service signals, these are AsyncSignal instances owned by the port type
        /// rather than by this nested class.
        /// </summary>
        internal static AsyncSignal Cancel = new AsyncSignal("Cancel", typeof(Signals.OneClickPrintPort), null);
        internal static AsyncSignal PreparePrint = new AsyncSignal("PreparePrint", typeof(Signals.OneClickPrintPort), null);
        internal static AsyncSignal PrintNextPage = new AsyncSignal("PrintNextPage", typeof(Signals.OneClickPrintPort), null);

        internal static AsyncSignal PrintFinishedNotification = new AsyncSignal("PrintFinishedNotification", typeof(Signals.OneClickPrintPort), null);
        internal static AsyncSignal PrintPreparingFinishedNotification = new AsyncSignal("PrintPreparingFinishedNotification", typeof(Signals.OneClickPrintPort), null);
        internal static AsyncSignal PagePrintedNotification = new AsyncSignal("PagePrintedNotification", typeof(Signals.OneClickPrintPort), null);
        internal static AsyncSignal ProgressNotification = new AsyncSignal("ProgressNotification", typeof(Signals.OneClickPrintPort), null);
      }
    }
  }
}
