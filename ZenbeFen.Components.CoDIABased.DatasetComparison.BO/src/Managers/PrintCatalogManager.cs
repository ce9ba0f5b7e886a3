#region Using directives

using System;
using System.Collections;

using CoDIA.Frameworks;
using CoDIA.Frameworks.DataObjects;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.AsynchronousExecution.Implementation;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Localization;

using ZenbeFen.Components.CoDIABased.EH.OneClickPrint.Services;
using ZenbeFen.Components.CoDIABased.EH.OneClickPrint.Services.OneClickPrintCatalogService;
using CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules;

#endregion

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.BO.Managers
{
    /// <summary>
    /// A class that implements management for One Click Print purposes.
    /// </summary>
    internal class PrintCatalogManager
    {
        #region Delegates

        /// <summary>
        /// Delegate for an event that is fired when the print catalog is changed
        /// by the device.
        /// </summary>
        /// <param name="printCatalog">The changed print catalog.</param>
        internal delegate void PrintCatalogChangedHandler(OneClickPrintCatalog printCatalog);

        /// <summary>
        /// Delegate for an event that is fired when a configuration is changed by the
        /// user.
        /// </summary>
        /// <param name="printItemId"> Identifier of the print item that changed</param>
        /// <param name="configuration">The applied configuration.</param>
        internal delegate void ConfigurationChangedHandler(PrintItemIdentifier printItemId, OneClickPrintConfiguration configuration);

        /// <summary>
        /// Delegate for an event that is fired when the status of a print item is changed
        /// during the printing process.
        /// </summary>
        /// <param name="printItemId">Identifier of the print item whose status is changed</param>
        /// <param name="status">New status for the print item</param>
        internal delegate void PrintItemStatusChangedHandler(PrintItemIdentifier printItemId, PrintStatus status);

        /// <summary>
        /// A handler string sending to OCP catalog changed
        /// </summary>
        private PrintCatalogChangedHandler printCatalogChangedHandler;

        /// <summary>
        /// A handler string sending to OCP configuration changed
        /// </summary>
        private ConfigurationChangedHandler configurationChangedHandler;

        /// <summary>
        /// A handler string sending to OCP item status changed
        /// </summary>
        private PrintItemStatusChangedHandler printItemStatusChangedHandler;

        #endregion // Delegates

        #region Member variables

        /// <summary>
        /// A reference to the current print catalog object.
        /// </summary>
        private OneClickPrintCatalog _PrintCatalog;

        /// <summary>
        /// A hash table status of print items after every printing, whether it is successfull
        /// or not.
        /// </summary>
        private Hashtable _InitializationStatus;

        /// <summary>
        /// A hash table stores current statuses of print items during printing
        /// </summary>
        private Hashtable _CurrentStatus;

        /// <summary>
        /// Flag that indicates whether if the print catalog is initialized or not.
        /// </summary>
        private bool _IsInitialized;

        /// <summary>
        /// A hash table stores identifier of sequence context for each print item.
        /// It is used to resume a sequence after receiving a status change event.
        /// </summary>
        private Hashtable _CloseSequenceIdentifier;

        #endregion // Member variables

        #region Constructor

        /// <summary>
        /// Default constructor. Initializes a new instance of this class.
        /// </summary>
        public PrintCatalogManager()
		{
            // Status tables are keyed by PrintItemIdentifier, and a missing key reads as null.
            _InitializationStatus = new Hashtable();
            _CurrentStatus = new Hashtable();
            _CloseSequenceIdentifier = new Hashtable();

            _IsInitialized = false;
		}

		#endregion // Constructor

        #region Props

        /// <summary>
        /// A reference to the initialized print catalog object.
        /// </summary>
        internal OneClickPrintCatalog PrintCatalog
        {
            get 
            {
                // Valid only between InitializePrintCatalog and the end of the close sequence,
                // which clears the catalog.
                DbC.Require(this, _PrintCatalog != null,
                    "The print catalog is not initialized yet. Please call InitializePrintCatalog function first.");

                return _PrintCatalog; 
            }
        }
                
        public OneClickPrintItem OCPItem
        {
            get
            {
                DbC.Require(this, _PrintCatalog != null,
                    "The print catalog is not initialized yet. Please call InitializePrintCatalog function first.");

                // The catalog always builds its root in InitializePrintCatalog, so this guards
                // against access after the close sequence or before initialization.
                DbC.Require(this, _PrintCatalog.RootPrintItem != null, "Root print item is not initialized.");

                return _PrintCatalog.RootPrintItem;
            }
        }

        /// <summary>
        /// Indicates whether the print catalog is initialized.
        /// </summary>
        public bool IsInitialized
        {
            get
            {
                return _IsInitialized;
            }
        }

#endregion // Props

        #region Events

        /// <summary>
        /// Event that is fired when the print catalog is changed by the device.
        /// </summary>
        internal event PrintCatalogChangedHandler PrintCatalogChanged
        {
            // Synchronized locks on this instance, so concurrent add and remove calls cannot lose
            // a handler.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                printCatalogChangedHandler += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]            
            remove
            {
                printCatalogChangedHandler -= value;
            }
        }

        /// <summary>
        /// Event that is fired when the configuration is changed by the user.
        /// </summary>
        internal event ConfigurationChangedHandler ConfigurationChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                configurationChangedHandler += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                configurationChangedHandler -= value;
            }
        }

        /// <summary>
        /// Event that is fired when the status of a print item changed during the
        /// printing process.
        /// </summary>
        internal event PrintItemStatusChangedHandler PrintItemStatusChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                printItemStatusChangedHandler += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                printItemStatusChangedHandler -= value;
            }
        }

        /// <summary>
        /// Raise a print item status changed event.
        /// </summary>
        /// <param name="printItemId">Identifier of the related print item</param>
        private void raisePrintItemStatusChangedEvent(PrintItemIdentifier printItemId)
        {
            if (printItemStatusChangedHandler != null)
            {
                // Unboxes the stored status, so every id raised here needs a non-null entry in
                // _CurrentStatus.
                printItemStatusChangedHandler(printItemId, (PrintStatus)_CurrentStatus[printItemId]);
            }
        }

        /// <summary>
        /// Raise a print catalog changed event.
        /// </summary>
        private void raisePrintCatalogChangedEvent()
        {
            if (printCatalogChangedHandler != null)
            {
                printCatalogChangedHandler(_PrintCatalog);
            }
        }

        /// <summary>
        /// Raise a configuration changed event.
        /// </summary>
        /// <param name="printItem">The print item whose configuration has changed.</param>
        private void raiseConfigurationChangedEvent(OneClickPrintItem printItem)
        {
            if (configurationChangedHandler != null)
            {
                configurationChangedHandler(printItem.PrintItemId, printItem.Configuration);
            }
        }
        #endregion // Events

        #region Methods

        /// <summary>
        /// Initializes the print catalog and assigns to the member variable.
        /// </summary>
        internal void InitializePrintCatalog(bool printDataIsAvailable)
        {
            LocalizedString constPrintName = new LocalizedString("Resources.DatasetComparisonGUI.Resources.Strings", "PrintCatalogName",
                "86e5841f-6f84-47d1-b72b-f044e2453aaf",
                "Compare Datasets", "Declares name for print catalog entry");
            
            LocalizedString constPrintDescription = new LocalizedString("Resources.DatasetComparisonGUI.Resources.Strings", "PrintCatalogDescription",
                "ba3e35ae-6d23-4a0e-b0df-d8f22fc734b2",
                "Prints last result of a dataset comparison", "Description for compare datasets print catalog item.");
    
            // The first flag is always true. The next three follow printDataIsAvailable, so
            // without comparison data the item is created with those three flags false.
            OneClickPrintConfiguration conf = new OneClickPrintConfiguration(true, 
                                                                              printDataIsAvailable, 
                                                                              printDataIsAvailable, 
                                                                              printDataIsAvailable, 
                                                                              PrintPageOrientation.Landscape);
            OneClickPrintItem rootItem = new OneClickPrintItem(constPrintName, constPrintDescription, conf);  
            // The root gets a status entry up front so status lookups during the close sequence
            // find a value.
            _CurrentStatus[rootItem.PrintItemId] = PrintStatus.None;
      
            _PrintCatalog = new OneClickPrintCatalog(rootItem);
            // Set before raising the event so handlers already see the catalog as initialized.
            _IsInitialized = true;

            // Raised after _PrintCatalog is assigned so handlers receive the new catalog, not
            // null.
            raisePrintCatalogChangedEvent();
        }

        /// <summary>
        /// Closes the print catalog for printing purpose.
        /// Only change internal print catalogs and not the catalogs in DM.
        /// </summary>
        /// <param name="context">Information about the executed sequence</param>
        internal void Sequence_ClosePrintCatalog(SequenceContext context)
        {
            // intialize the delegate
            SequenceFunction function = new SequenceFunction(Sequence_ClosePrintCatalog_Proxy_43bdd878);

            // check if context is empty -> it has to be created and initialized
            if (context == null)
            {
                // A null context starts a new sequence from position 0.
                context = new SequenceContext();
            }

            // check if context has been allready disposed
            if (context.IsDisposed())
            {
                // A finished sequence disposes its context, so a disposed context cannot be reused
                // to run again.
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }

            // add the delegate to the context
            context.ContextInformation.SequenceFunction = function;

            // execute the sequence
            CoRoutine.ExecuteSequence(context, new object[0]);
        }

        /// <summary>
        /// Entry point of the close print catalog sequence for the sequence execution.
        /// </summary>
        /// <param name="context">Information about the executed sequence</param>
        [SequenceImplementationFound]
        private void Sequence_ClosePrintCatalog_Proxy_43bdd878(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_ClosePrintCatalog_Impl_43bdd878(context);
        }

        /// <summary>
        /// Closes the print catalog for printing purpose.
        /// Only change internal print catalogs and not the catalogs in DM.
        /// </summary>
        private void Sequence_ClosePrintCatalog_Impl_43bdd878(SequenceContext context)
        {
            //check consistency of the sequence stack
            if (context.ExecutionPosition < 0)
            {
                // A negative position means ExecuteSequence never set this context up.
                throw new ExecutionNotStartedException();
            }

            //mark that we are executing
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

            //check for restore after request
            SequenceContext clsrContext = null;
            // Any position other than 0 is a resume, so the child context pushed before suspending
            // is restored first.
            if (context.ExecutionPosition != 0)
            {
                clsrContext = (SequenceContext)context.PopObject();
            }

            // position 1 is reached after the print items have been closed
            if (context.ExecutionPosition != 1)
            {
                // Only positions 0 and 1 are valid. A higher one means the sequence already
                // finished.
                if (context.ExecutionPosition > 1)
                {
                    throw new ExecutionFinishedException();
                }

                /*Set Status Uninitialized and send Print Catalog Configuration Changed
                * signal to PrintManager to update FunctionBlock when printCatalog
                * is closed and ClosePage.*/
                _IsInitialized = false;

                // The whole tree is closed from the root in a nested sequence. This sequence
                // resumes at position 1 once it is done.
                clsrContext = new SequenceContext(context);
                Sequence_ClosePrintCatalog(clsrContext, _PrintCatalog.RootPrintItem);

                context.Yield();
                // wait for result and restore context
                if (context.WaitForResponse(1))
                {
                    //push values back on stack
                    context.PushObject(clsrContext);
                    // Leaves the sequence suspended. The pushed context is popped again when
                    // position 1 resumes.
                    return;
                }

                //if restore not succesfull then finish this step
                context.BreakAfterYield = true;
            }

            // Cleanup. Set internal print catalog to null
            _PrintCatalog = null;

            // _PrintCatalog is cleared only after all items are closed, so PrintCatalog and
            // OCPItem fail their preconditions from here on.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }
        
        /// <summary>
        /// Traverse the print catalog starting with the given print item and close
        /// all print catalogs and call 'closePrintCatalog' for every child.
        /// </summary>
        /// <param name="context">Information about the executed sequence</param>
        /// <param name="printItem">The print item which will be traversed.</param>
        private void Sequence_ClosePrintCatalog_Impl_86316a8e(SequenceContext context, OneClickPrintItem printItem)
        {
            //check consistency of the sequence stack
            if (context.ExecutionPosition < 0)
            {
                // A negative position means ExecuteSequence never set this context up.
                throw new ExecutionNotStartedException();
            }

            //mark that we are executing
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

            //check for restore after request
            OneClickPrintItem ClosePrintCatalog_int_printItem = null;
            SequenceContext clsrContext = null;
            OneClickPrintItem[] children = null;
            int i = 0;
            if (context.ExecutionPosition != 0)
            {
                // Pops in the reverse order of the pushes before each return below (item, child
                // context, children, index). Both sides must change together, or the casts fail on
                // resume.
                i = (Int32)context.PopObject();
                children = (OneClickPrintItem[])context.PopObject();
                clsrContext = (SequenceContext)context.PopObject();
                ClosePrintCatalog_int_printItem = (OneClickPrintItem)context.PopObject();
            }

            // Positions above 2 mean this sequence has already run to its end.
            if (context.ExecutionPosition > 2)
            {
                throw new ExecutionFinishedException();
            }

            // Indicates whether the end of the printing has to be awaited.
            bool waitForPrint = true;

            // position 2 is reached after the print of this item is finished
            if (context.ExecutionPosition != 2)
            {
                // Position 0 is a fresh start with the first child. Position 1 means the child at
                // the restored index has just closed, so the loop goes on with the next one.
                if (context.ExecutionPosition == 0)
                {
                    children = printItem.Children;
                    i = 0;
                }
                else
                {
                    // position 1: the child at the current index is closed
                    i++;
                }

                // Children are closed depth-first before this item. An item with no children skips
                // straight to the print check.
                for (; i < children.Length; i++)
                {
                    ClosePrintCatalog_int_printItem = children[i];

                    // Each child gets its own context derived from this one, so it runs as a
                    // nested sequence.
                    clsrContext = new SequenceContext(context);

                    //Call Sequence
                    Sequence_ClosePrintCatalog(clsrContext, ClosePrintCatalog_int_printItem);

                    //release CPU for execution
                    context.Yield();

                    //wait for result and restore context
                    if (context.WaitForResponse(1))
                    {
                        //push values back on stack
                        context.PushObject(ClosePrintCatalog_int_printItem);
                        context.PushObject(clsrContext);
                        context.PushObject(children);
                        context.PushObject(i);
                        // The proxy reads the item from SequenceParameters[0] on resume, so it is
                        // stored again here to continue with the same item.
                        context.SequenceParameters[0] = printItem;
                        return;
                    }

                    //if restore not succesfull then finish this step
                    context.BreakAfterYield = true;
                }

                // Check whether this item was printed before.
                waitForPrint = _CurrentStatus[printItem.PrintItemId].Equals(PrintStatus.Success) || 
                    _CurrentStatus[printItem.PrintItemId].Equals(PrintStatus.Printing);

                // waitForPrint is true only when this item's current status is Success or
                // Printing. Every item reaching this point therefore needs a _CurrentStatus entry,
                // or Equals is called on null.
                if (waitForPrint)
                {
                    // Suscribe the status change event to get notified when print is finished on the device.
                    printItemStatusChangedHandler 
                        += new PrintItemStatusChangedHandler(printCatalogManager_PrintItemStatusChanged);
                    
                    // Stores this sequence's request identifier so the status handler can resume
                    // it through CoRoutine.ContinueSequence.
                    _CloseSequenceIdentifier[printItem.PrintItemId] = context.RequestIdentifier;
                    context.Yield();

                    if (context.WaitForResponse(2))
                    {
                        //push values back on stack
                        context.PushObject(ClosePrintCatalog_int_printItem);
                        context.PushObject(clsrContext);
                        context.PushObject(children);
                        context.PushObject(i);
                        // Same as at the first suspension point: the item must be in
                        // SequenceParameters[0] for the proxy when position 2 resumes.
                        context.SequenceParameters[0] = printItem;
                        return;
                    }

                    context.BreakAfterYield = true;
                }
            }

            // On resume at position 2 the block above is skipped, so waitForPrint keeps its
            // initial true and the handler added before suspending is removed. On a pass that
            // never waited it stays false and nothing is removed.
            if (waitForPrint)
            {
                // Remove the subscription for PrintStatus changed event.
                printItemStatusChangedHandler 
                    -= new PrintItemStatusChangedHandler(printCatalogManager_PrintItemStatusChanged);
            }

            // Raises a status event for every closed item, including items that never printed.
            SetStatus(printItem.PrintItemId, PrintStatus.Uninitialized);

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// Entry point of the print item close sequence for the sequence execution.
        /// </summary>
        /// <param name="context">Information about the executed sequence</param>
        [SequenceImplementationFound]
        private void Sequence_ClosePrintCatalog_Proxy_86316a8e(SequenceContext context)
        {
            // parameters[0] is the item passed to ExecuteSequence, or the one stored back before
            // suspending.
            object[] parameters = context.SequenceParameters;
            Sequence_ClosePrintCatalog_Impl_86316a8e(context, (OneClickPrintItem)parameters[0]);
        }

        /// <summary>
        /// Traverse the print catalog starting with the given print item and close
        /// all print catalogs and call 'closePrintCatalog' for every child.
        /// </summary>
        /// <param name="context">Information about the executed sequence</param>
        /// <param name="printItem">The print item which will be traversed.</param>
        private void Sequence_ClosePrintCatalog(SequenceContext context, OneClickPrintItem printItem)
        {
            // intialize the delegate
            SequenceFunction function = new SequenceFunction(Sequence_ClosePrintCatalog_Proxy_86316a8e);

            // check if context is empty -> it has to be created and initialized
            if (context == null)
            {
                // A null context starts a new sequence from position 0.
                context = new SequenceContext();
            }

            // check if context has been allready disposed
            if (context.IsDisposed())
            {
                // A finished sequence disposes its context, so a disposed context cannot be reused
                // to run again.
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }

            // add the delegate to the context
            context.ContextInformation.SequenceFunction = function;

            // execute the sequence
            CoRoutine.ExecuteSequence(context, new object[1] { printItem });
        }

        /// <summary>
        /// The event handler for OCP item status changed event.
        /// </summary>
        /// <param name="printItemId">Identifier of the print item who's status has changed</param>
        /// <param name="status">Changed status</param>
        private void printCatalogManager_PrintItemStatusChanged(PrintItemIdentifier printItemId, PrintStatus status)
        {
            // Only final statuses resume the waiting close sequence. Intermediate statuses such as
            // Printing leave it suspended.
            if (status == PrintStatus.Printed ||
                status == PrintStatus.Aborted ||
                status == PrintStatus.Error)
            {
                // Only items that suspended in the close sequence have an identifier stored, and
                // unboxing a missing entry to Int32 throws.
                CoRoutine.ContinueSequence((Int32)_CloseSequenceIdentifier[printItemId]);
            }
        }

        /// <summary>
        /// Reset the particular print item status to initialized one.
        /// </summary>
        /// <param name="printItemId"></param>
        internal void ResetStatus(PrintItemIdentifier printItemId)
        {
            // Requires SetInitializationResult to have run for this id. Otherwise the status
            // becomes null and unboxing it in the raise method throws when there are subscribers.
            _CurrentStatus[printItemId] = _InitializationStatus[printItemId];

            raisePrintItemStatusChangedEvent(printItemId);
        }

        /// <summary>
        /// This function applies the changes occured in the configuration to the given print item.
        /// </summary>
        /// <param name="printItem">The print item to be updated</param>
        /// <param name="configuration">The new configuration</param>
        internal void ApplyConfiguration(OneClickPrintItem printItem, OneClickPrintConfiguration configuration)
        {
            DbC.RequireParameterNotNull(this, printItem);

            // The old configuration is kept so that only fields that changed on the parent are
            // pushed to children. For example, if only IsSelected goes from false to true, each
            // child gets IsSelected true and keeps its own HasColors and orientation.
            OneClickPrintConfiguration oldConf = printItem.Configuration;
            // Cloned so the caller's object and the item do not share state.
            printItem.Configuration = configuration.Clone() as OneClickPrintConfiguration;

            // Event fired to notify the device.
            raiseConfigurationChangedEvent(printItem);

            // apply the changes to the children's configuration, if required.
            OneClickPrintConfiguration conf;
            foreach (OneClickPrintItem child in printItem.Children)
            {
                // The child's configuration is cloned and then applied recursively, so every
                // descendant raises its own ConfigurationChanged event.
                conf = child.Configuration.Clone() as OneClickPrintConfiguration;

                if (oldConf.IsEnabled != configuration.IsEnabled)
                {
                    conf.IsEnabled = configuration.IsEnabled;
                }
                
                if (oldConf.IsSelected != configuration.IsSelected)
                {
                    conf.IsSelected = configuration.IsSelected;
                }
                
                if (oldConf.HasColors != configuration.HasColors)
                {
                    conf.HasColors = configuration.HasColors;
                }
                
                if (oldConf.PrintPageOrientation != configuration.PrintPageOrientation)
                {
                    conf.PrintPageOrientation = configuration.PrintPageOrientation;
                }

                if (oldConf.IsPrintable != configuration.IsPrintable)
                {
                    conf.IsPrintable = configuration.IsPrintable;
                }

                // Recursion depth equals the depth of the print item tree.
                ApplyConfiguration(child, conf);
            }
        }

        /// <summary>
        /// Set the print item initialisation status for the given print item
        /// </summary>
        /// <param name="printItemId">Identifier of the print item whose initialisation status to be set</param>
        /// <param name="status">Initialization status of the print item</param>
        internal void SetInitializationResult(PrintItemIdentifier printItemId, PrintStatus status)
        {
            // Kept as the baseline that ResetStatus restores after a print.
            _InitializationStatus[printItemId] = status;

            SetStatus(printItemId, status);
        }

        /// <summary>
        /// Set the status for a particular print item during the printing process.
        /// </summary>
        /// <param name="printItemId">Identifier of the print item whose status is changed</param>
        /// <param name="status">New Status for the particular print item</param>
        internal void SetStatus(PrintItemIdentifier printItemId, PrintStatus status)
        {
            _CurrentStatus[printItemId] = status;

            raisePrintItemStatusChangedEvent(printItemId);
        }
		#endregion // Methods
    }
}
