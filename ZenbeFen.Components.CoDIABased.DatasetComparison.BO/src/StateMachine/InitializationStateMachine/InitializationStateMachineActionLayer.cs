/*
 * Acts for an initialization state machine that manages a one-click print catalog. It opens and
 * closes the catalog for one client service, answers reset-status and apply-configuration
 * requests, and forwards catalog, configuration and status changes to that client. The state
 * machine calls these handlers, which reply through the sending service's Client and, where the
 * machine must move on, send a follow-up signal back through the StateMachineConnector. The opened
 * handle and the client service are shared state: ProcessOpenCatalog sets them, the request
 * handlers compare against the handle, and the close sequence clears the handle.
 * Sequence_Initialize subscribes to the PrintCatalogManager events and the close sequence
 * unsubscribes them, so the two are expected to come in pairs. Multi-step work runs as CoRoutine
 * sequences whose Impl methods resume from a saved ExecutionPosition.
 */
using System;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.BasicDataTypes.StateMachineDataTypes;
using CoDIA.Infrastructure.Exceptions;
using SanfordStatemachine;
using CoDIA.Infrastructure.RuntimeEnvironments;
using CoDIA.BasicDataTypes;
using CoDIA.BasicDataTypes.AccessPath;
using CoDIA.Frameworks.DataObjects;
using CoDIA.Infrastructure.Communication;
using CoDIA.Extension.DataTypes;
using CoDIA.Infrastructure.AsynchronousExecution;
using ZenbeFen.Components.CoDIABased.DatasetComparison.BO.StateMachine;
using CoDIA.Infrastructure.AsynchronousExecution.Implementation;
using ZenbeFen.Components.CoDIABased.DatasetComparison.BO.Services;
using ZenbeFen.Components.CoDIABased.DatasetComparison.BO.Managers;
using ZenbeFen.Components.CoDIABased.EH.OneClickPrint.Services;
using ZenbeFen.Components.CoDIABased.EH.OneClickPrint.Services.OneClickPrintCatalogService;
using OneClickPrintCatalogService = ZenbeFen.Components.CoDIABased.EH.OneClickPrint.Services.OneClickPrintCatalogService;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.BO.StateMachine.InitializationStateMachine
{
    /// <summary>
    /// Holds at most one open catalog at a time, which the null-handle check in ProcessOpenCatalog
    /// enforces.
    /// </summary>
    class InitializationStateMachineActionLayer
    {
        /// <summary>
        /// Routes follow-up signals back to the initialization state machine, both to report
        /// completed steps and to ask for a paused sequence to be resumed.
        /// </summary>
        private StateMachineConnector _StateMachineConnector;
        private PrintCatalogManager _PrintCatalogManager;
        /// <summary>
        /// Handle given to the client on open. Null means no catalog is open, which
        /// ProcessOpenCatalog requires and the close sequence restores. Reset and apply requests
        /// are accepted only when their handle compares equal to this one.
        /// </summary>
        private DeviceModelPrintCatalogHandle _Handle;
        /// <summary>
        /// Client-side service taken from the OpenCatalog sender. The event handlers and request
        /// handlers reply through its Client, so they depend on ProcessOpenCatalog having run
        /// first. The close sequence does not clear it.
        /// </summary>
        private OneClickPrintCatalogProvidedService _OneClickPrintCatalogProvidedService;
        /// <summary>
        /// Decides whether initialization ends in Ready or InSafeState. It may be set before
        /// Sequence_Initialize, which then reads it.
        /// </summary>
        private bool _PrintDataIsAvailable;
        /// <summary>
        /// True from the end of Sequence_Initialize until the start of the close sequence. While it
        /// is true, setting PrintDataIsAvailable re-runs the catalog initialization at once.
        /// </summary>
        private bool _IsInitialized;

        /// <summary>
        /// Both collaborators are mandatory and checked by DbC. The catalog starts closed and
        /// uninitialized, with print data unavailable.
        /// </summary>
        internal InitializationStateMachineActionLayer(StateMachineConnector stateMachineConnector, PrintCatalogManager printCatalogManager)
        {
            DbC.RequireParameterNotNull(this, stateMachineConnector);
            DbC.RequireParameterNotNull(this, printCatalogManager);

            _StateMachineConnector = stateMachineConnector;
            _PrintCatalogManager = printCatalogManager;

            _Handle = null;
            _OneClickPrintCatalogProvidedService = null;
            _PrintDataIsAvailable = false;
            _IsInitialized = false;
        }

        #region Private Operations

        /// <summary>
        /// Recovers the client service from the signal's sender, so the caller replies to the
        /// client that sent the request. A sender of any other type fails the DbC Ensure.
        /// </summary>
        private OneClickPrintCatalogProvidedService getProvidedService(SignalContainer signalContainer)
        {
            DbC.RequireParameterNotNull(this, signalContainer);

            var providedService = signalContainer.Sender as OneClickPrintCatalogProvidedService;
            DbC.Ensure(this, providedService != null, "Invalid signal sender is found.");

            return providedService;
        }

        #region Events

        /// <summary>
        /// Forwards a catalog change to the opened client, tagged with the current handle. The root
        /// print item must be present.
        /// </summary>
        private void PrintCatalogManager_PrintCatalogChanged(OneClickPrintCatalog printCatalog)
        {
            DbC.RequireParameterNotNull(this, printCatalog);
            DbC.RequireMemberNotNull(this, printCatalog.RootPrintItem);

            _OneClickPrintCatalogProvidedService.Client.PrintCatalogChangedNotification(_Handle, printCatalog);
        }

        /// <summary>
        /// Forwards a configuration change with the result of Clone() rather than the manager's own
        /// configuration object.
        /// </summary>
        private void PrintCatalogManager_ConfigurationChanged(PrintItemIdentifier printItemId, OneClickPrintConfiguration configuration)
        {
            DbC.RequireParameterNotNull(this, printItemId);
            DbC.RequireMemberNotNull(this, configuration);

            _OneClickPrintCatalogProvidedService.Client.ConfigurationChangedNotification(_Handle, printItemId, configuration.Clone() as OneClickPrintConfiguration);
        }

        /// <summary>
        /// Unlike the other two events, a status change is not sent to the client directly. It
        /// becomes a ChangeStatus signal that carries the item id, the status and the current
        /// handle, in the same three-argument order and types that ProcessStatusChanged checks for.
        /// </summary>
        private void PrintCatalogManager_PrintItemStatusChanged(PrintItemIdentifier printItemId, PrintStatus status)
        {
            DbC.RequireParameterNotNull(this, printItemId);

            //Note: 
            // It is supposed that ConfigurationChanged event is always sent before PrintItemStatusChanged event.
            // Because of that no conditions are checked before processing.
            // This logic was introduced because a print item could be ready for printing only when its configuration was prepared.
            // For this reason the same order of notifications is used.
            
            _StateMachineConnector.SendSignalToStateMachine(StateMachineType.InitializationStateMachine, 0,
                this, StateMachineSignals.Signals.Module.PrintingStateMachines.ChangeStatus,
                printItemId, status, _Handle);
        }

        /// <summary>
        /// Applies one status to the catalog's items, starting at the root. setInitializationResult
        /// selects SetInitializationResult over SetStatus. The DbC check demands a root without
        /// children, so only the root item is touched in practice.
        /// </summary>
        private void changeStatusForAllPrintItems(PrintStatus status, bool setInitializationResult)
        {
            OneClickPrintCatalog printCatalog = _PrintCatalogManager.PrintCatalog;
            DbC.RequireParameterNotNull(this, printCatalog);
            DbC.RequireMemberNotNull(this, printCatalog.RootPrintItem);
            DbC.Require(this, printCatalog.RootPrintItem.Children.Length == 0, "Root print item is expected to have no children.");

            changeStatusForPrintItem(printCatalog.RootPrintItem, status, setInitializationResult);
        }

        /// <summary>
        /// Sets the item first, then recurses depth-first into each child with the same status and
        /// mode.
        /// </summary>
        private void changeStatusForPrintItem(OneClickPrintItem printItem, PrintStatus status, bool setInitializationResult)
        {
            if (setInitializationResult)
            {
                _PrintCatalogManager.SetInitializationResult(printItem.PrintItemId, status);
            }
            else
            {
                _PrintCatalogManager.SetStatus(printItem.PrintItemId, status);
            }
 
            // With the childless root that changeStatusForAllPrintItems requires, this loop runs
            // zero times. It only does work when called with an item that has children.
            foreach (OneClickPrintItem childPrintItem in printItem.Children)
            {
                changeStatusForPrintItem(childPrintItem, status, setInitializationResult);
            }
        }

        #endregion // Events

        #endregion // Private methods

        #region Internal Operations

        #region Operations

        #region Handlers for OpenCatalog signal

        /// <summary>
        /// Opening is allowed only while no handle exists, and a second open reaching this handler
        /// fails the DbC check. SendStatusAlreadyOpenedError instead answers an open request with
        /// an error.
        /// </summary>
        internal void ProcessOpenCatalog(SignalContainer signalContainer)
        {
            DbC.Require(this, _Handle == null, "Handle must be null because it is still not opened.");

            OneClickPrintCatalogProvidedService providedService = getProvidedService(signalContainer);
            // The sender is stored so that later notifications and responses go to the client that
            // opened the catalog.
            _OneClickPrintCatalogProvidedService = providedService;
            _Handle = new DeviceModelPrintCatalogHandle();
            // The client gets the success response with the new handle before the state machine is
            // told through OpenCatalog.Response, which reuses the request's signal identifier.
            providedService.Client.OpenCatalogResponse(signalContainer.SignalIdentifier, CoDIAException.Success, _Handle);

            _StateMachineConnector.SendSignalToStateMachine(StateMachineType.InitializationStateMachine, signalContainer.SignalIdentifier,
                this, StateMachineSignals.Signals.OneClickPrintPort.OneClickPrintCatalogService.OpenCatalog.Response);
        }

       #endregion // Handlers for OpenCatalog signal


        #region Handlers for CloseCatalog signal

        /// <summary>
        /// Starts or resumes the close sequence. A null context starts a fresh run, a disposed one
        /// throws, and any other context is reused. The signal is packed as the single sequence
        /// parameter that the proxy unpacks.
        /// </summary>
        internal void Sequence_CloseCatalog(SequenceContext context, SignalContainer signalContainer)
        {
            SequenceFunction theSequenceFunction = Sequence_CloseCatalog_Proxy_560cdcd2;
            if ((context == null))
            {
                context = new SequenceContext();
            }
            else
            {
                if (context.IsDisposed())
                {
                    throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
                }
            }
            context.ContextInformation.SequenceFunction = theSequenceFunction;
            object[] args = new object[] {
                    signalContainer};
            CoRoutine.ExecuteSequence(context, args);
        }

        #region Proxies

        /// <summary>
        /// Entry point handed to CoRoutine on the first run and on each resume. It unpacks args[0]
        /// back into the SignalContainer and calls the implementation.
        /// </summary>
        [SynchronousExecutionAllowed()]
        [SequenceImplementationFound()]
        private void Sequence_CloseCatalog_Proxy_560cdcd2(SequenceContext context)
        {
            object[] args = ((object[])(context.SequenceParameters));
            Sequence_CloseCatalog_Impl_560cdcd2(context, ((SignalContainer)(args[0])));
        }

        #endregion // Proxies

        /// <summary>
        /// Resumable close with three positions. At position 0 it clears _IsInitialized and starts
        /// the manager's ClosePrintCatalog as a child sequence. If that child must wait,
        /// WaitForResponse(1) saves the state and returns. Resumed at position 1, it pops the
        /// child, skips that block, sends ContinueSequenceExecution and may park again at 2. At
        /// position 2 it replies to the client and tears down.
        /// </summary>
        [SynchronousExecutionAllowed()]
        private void Sequence_CloseCatalog_Impl_560cdcd2(SequenceContext context, SignalContainer signalContainer)
        {
            #region Local Variables

            // Kept across resumes: it is pushed before each early return and popped at entry
            // whenever the position is past 0.
            SequenceContext childSequenceContext_0 = null;

            #endregion // Local Variables

            // Callee-side stack frame set-up
            if ((context.ExecutionPosition < 0))
            {
                throw new ExecutionNotStartedException();
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if ((context.ExecutionPosition != 0))
            {
                childSequenceContext_0 = ((SequenceContext)(context.PopObject()));
            }

            //activity start
            if ((context.ExecutionPosition > 2))
            {
                // Positions above 2 mean the sequence has already finished, so re-entry is
                // refused.
                throw new ExecutionFinishedException();
            }

            if (context.ExecutionPosition < 2)
            {
                if (context.ExecutionPosition == 0)
                {
                    // Cleared first so that a PrintDataIsAvailable change arriving during the
                    // close only stores the flag instead of re-initializing a catalog that is
                    // being closed.
                    _IsInitialized = false;

                    #region Call sequence: ClosePrintCatalog

                    childSequenceContext_0 = new SequenceContext(context);
                    _PrintCatalogManager.Sequence_ClosePrintCatalog(childSequenceContext_0);
                    context.Yield();
                    // If the child has not completed, the child context and signal are saved on
                    // the context and the method returns, and the next entry resumes at position
                    // 1. Otherwise it sets BreakAfterYield and runs straight on.
                    if (context.WaitForResponse(1))
                    {
                        // The single push here must match the single PopObject at method entry.
                        context.PushObject(childSequenceContext_0);
                        // Save your activity in - parameter object instance here.
                        ((object[])(context.SequenceParameters))[0] = signalContainer;
                        return;
                    }
                    context.BreakAfterYield = true;

                    #endregion // Call sequence: ClosePrintCatalog
                }

                // The continue signal carries the context's RequestIdentifier as its signal
                // identifier. ContinueSequenceExecution passes that value to
                // CoRoutine.ContinueSequence to resume this sequence.
                _StateMachineConnector.SendSignalToStateMachine(StateMachineType.InitializationStateMachine,
                    context.RequestIdentifier, this, StateMachineSignals.Signals.Module.PrintingStateMachines.ContinueSequenceExecution);

                //activity yield
                context.Yield();
                // Same save-and-return pattern as above, this time marking resume point 2 so the
                // next entry skips to the final step.
                if (context.WaitForResponse(2))
                {
                    context.PushObject(childSequenceContext_0);
                    // Save your activity in - parameter object instance here.
                    ((object[])(context.SequenceParameters))[0] = signalContainer;
                    return;
                }
                context.BreakAfterYield = true;
            }

            // Final step: reply to the client, then drop the handle so that a new open passes the
            // null-handle check, and only then report CloseCatalog.Succeeded.
            _OneClickPrintCatalogProvidedService.Client.CloseCatalogResponse(signalContainer.SignalIdentifier, CoDIAException.Success);
            _Handle = null;

            // These undo the += subscriptions made in Sequence_Initialize, so manager events stop
            // reaching a client whose catalog is closed.
            _PrintCatalogManager.PrintCatalogChanged -= PrintCatalogManager_PrintCatalogChanged;
            _PrintCatalogManager.ConfigurationChanged -= PrintCatalogManager_ConfigurationChanged;
            _PrintCatalogManager.PrintItemStatusChanged -= PrintCatalogManager_PrintItemStatusChanged;

            _StateMachineConnector.SendSignalToStateMachine(StateMachineType.InitializationStateMachine, 0, 
                this, StateMachineSignals.Signals.SequenceSignals.PrintingStateMachines.CloseCatalog.Succeeded);

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        #endregion // Handlers for CloseCatalog signal


        #region Handlers for SignalingStatus

        /// <summary>
        /// Delivers a status change to the client. It expects exactly the three arguments built by
        /// PrintCatalogManager_PrintItemStatusChanged: item id, status and handle. The handle is
        /// read from the signal, so it is the one that was current when the event fired, not the
        /// field's present value.
        /// </summary>
        internal void ProcessStatusChanged(SignalContainer signalContainer)
        {
            DbC.RequireMemberNotNull(this, _OneClickPrintCatalogProvidedService);
            DbC.Require(this, signalContainer.Arguments.Length == 3, "Invalid amount of signal arguments.");
            DbC.Require(this, signalContainer.Arguments[0] is PrintItemIdentifier, "Invalid type of signal arguments.");
            DbC.Require(this, signalContainer.Arguments[1] is PrintStatus, "Invalid type of signal arguments.");
            DbC.Require(this, signalContainer.Arguments[2] is DeviceModelPrintCatalogHandle, "Invalid type of signal arguments.");

            var printItemId = (PrintItemIdentifier)signalContainer.Arguments[0];
            var status = (PrintStatus)signalContainer.Arguments[1];
            var handle = (DeviceModelPrintCatalogHandle)signalContainer.Arguments[2];

            DbC.Assert(this, handle != null, "Invalid handle found.");

            // The id and status are wrapped together into one OneClickPrintStatus for the client.
            _OneClickPrintCatalogProvidedService.Client.StatusChangedNotification(handle, new OneClickPrintStatus(printItemId, status));
        }

        #endregion // Handlers for SignalingStatus

        #region Handlers for ResetStatus signal

        /// <summary>
        /// Same start-or-resume wrapper as the close sequence, for a reset request that carries a
        /// handle and a print item id.
        /// </summary>
        internal void Sequence_ProcessResetStatus(SequenceContext context, SignalContainer signalContainer)
        {
            SequenceFunction theSequenceFunction = Sequence_ProcessResetStatus_Proxy_de73a175;
            if ((context == null))
            {
                context = new SequenceContext();
            }
            else
            {
                if (context.IsDisposed())
                {
                    throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
                }
            }
            context.ContextInformation.SequenceFunction = theSequenceFunction;
            object[] args = new object[] {
                    signalContainer};
            CoRoutine.ExecuteSequence(context, args);
        }

        #region Proxies

        [SynchronousExecutionAllowed()]
        [SequenceImplementationFound()]
        private void Sequence_ProcessResetStatus_Proxy_de73a175(SequenceContext context)
        {
            object[] args = ((object[])(context.SequenceParameters));
            Sequence_ProcessResetStatus_Impl_de73a175(context, ((SignalContainer)(args[0])));
        }

        #endregion // Proxies

        /// <summary>
        /// Completes in a single step at position 0, and any later position is refused as finished.
        /// </summary>
        [SynchronousExecutionAllowed()]
        private void Sequence_ProcessResetStatus_Impl_de73a175(SequenceContext context, SignalContainer signalContainer)
        {
            // Callee-side stack frame set-up
            if ((context.ExecutionPosition < 0))
            {
                throw new ExecutionNotStartedException();
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            OneClickPrintCatalogHandle localHandle;
            PrintItemIdentifier localPrintItemId;
            CoDIAException localResult;
            if ((context.ExecutionPosition != 0))
            {
                object[] localPrintItemIdSourceType = ((object[])(context.PopObject()));
                localResult = ((CoDIAException)(context.PopObject()));
                localPrintItemId = ((PrintItemIdentifier)(context.PopObject()));
                localHandle = ((OneClickPrintCatalogHandle)(context.PopObject()));
            }

            //activity start
            if ((context.ExecutionPosition > 0))
            {
                throw new ExecutionFinishedException();
            }
            // Arguments are checked by count and type before the casts, so a malformed signal
            // fails the DbC checks rather than a cast.
            DbC.RequireMemberNotNull(this, _OneClickPrintCatalogProvidedService);
            DbC.Require(this, signalContainer.Arguments.Length == 2, "Invalid amount of signal arguments.");
            DbC.Require(this, signalContainer.Arguments[0] is OneClickPrintCatalogHandle, "Invalid type of signal arguments.");
            DbC.Require(this, signalContainer.Arguments[1] is PrintItemIdentifier, "Invalid type of signal arguments.");

            var handle = (OneClickPrintCatalogHandle)signalContainer.Arguments[0];
            var printItemId = (PrintItemIdentifier)signalContainer.Arguments[1];
            var result = CoDIAException.Success;

            // For example, a handle from an earlier open whose catalog has since been closed does
            // not match, so the request gets InvalidHandleException and no status is reset.
            if (handle == _Handle)
            {
                _PrintCatalogManager.ResetStatus(printItemId);
            }
            else
            {
                result = new InvalidHandleException();
            }

            // The client gets a response whether the result is success or an error, and
            // ResetStatus.Succeeded goes to the state machine in both cases, so the machine
            // advances even on an invalid handle.
            _OneClickPrintCatalogProvidedService.Client.ResetStatusResponse(signalContainer.SignalIdentifier, result);
            _StateMachineConnector.SendSignalToStateMachine(StateMachineType.InitializationStateMachine, 0, 
                this, StateMachineSignals.Signals.SequenceSignals.PrintingStateMachines.ResetStatus.Succeeded);

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        #endregion // Handlers for ResetStatus signal

        #region Handlers for ApplyConfiguration signal

        /// <summary>
        /// Same wrapper pattern, for an apply request that carries a handle, an item id and a
        /// configuration.
        /// </summary>
        internal void Sequence_ProcessApplyConfiguration(SequenceContext context, SignalContainer signalContainer)
        {
            SequenceFunction theSequenceFunction = Sequence_ProcessApplyConfiguration_Proxy_020fb448;
            if ((context == null))
            {
                context = new SequenceContext();
            }
            else
            {
                if (context.IsDisposed())
                {
                    throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
                }
            }
            context.ContextInformation.SequenceFunction = theSequenceFunction;
            object[] args = new object[] {
                    signalContainer};
            CoRoutine.ExecuteSequence(context, args);
        }

        #region Proxies

        [SynchronousExecutionAllowed()]
        [SequenceImplementationFound()]
        private void Sequence_ProcessApplyConfiguration_Proxy_020fb448(SequenceContext context)
        {
            object[] args = ((object[])(context.SequenceParameters));
            Sequence_ProcessApplyConfiguration_Impl_020fb448(context, ((SignalContainer)(args[0])));
        }

        #endregion // Proxies

        /// <summary>
        /// Single-step like the reset sequence, but it sends no completion signal to the state
        /// machine and only answers the client.
        /// </summary>
        [SynchronousExecutionAllowed()]
        private void Sequence_ProcessApplyConfiguration_Impl_020fb448(SequenceContext context, SignalContainer signalContainer)
        {
            // Callee-side stack frame set-up
            if ((context.ExecutionPosition < 0))
            {
                throw new ExecutionNotStartedException();
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            OneClickPrintCatalogHandle localHandle;
            PrintItemIdentifier localPrintItemId;
            OneClickPrintConfiguration localConfiguration;
            CoDIAException localResult;
            OneClickPrintCatalogService.OneClickPrintItem localPrintItem;
            if ((context.ExecutionPosition != 0))
            {
                object[] localPrintItemIdSourceType = ((object[])(context.PopObject()));
                localPrintItem = ((OneClickPrintCatalogService.OneClickPrintItem)(context.PopObject()));
                localResult = ((CoDIAException)(context.PopObject()));
                localConfiguration = ((OneClickPrintConfiguration)(context.PopObject()));
                localPrintItemId = ((PrintItemIdentifier)(context.PopObject()));
                localHandle = ((OneClickPrintCatalogHandle)(context.PopObject()));
            }

            //activity start
            if ((context.ExecutionPosition > 0))
            {
                throw new ExecutionFinishedException();
            }
            DbC.RequireMemberNotNull(this, _OneClickPrintCatalogProvidedService);
            DbC.Require(this, signalContainer.Arguments.Length == 3, "Invalid amount of signal arguments.");
            DbC.Require(this, signalContainer.Arguments[0] is OneClickPrintCatalogHandle, "Invalid type of signal arguments.");
            DbC.Require(this, signalContainer.Arguments[1] is PrintItemIdentifier, "Invalid type of signal arguments.");
            DbC.Require(this, signalContainer.Arguments[2] is OneClickPrintConfiguration, "Invalid type of signal arguments.");

            var handle = (OneClickPrintCatalogHandle)signalContainer.Arguments[0];
            var printItemId = (PrintItemIdentifier)signalContainer.Arguments[1];
            var configuration = (OneClickPrintConfiguration)signalContainer.Arguments[2];
            var result = CoDIAException.Success;

            if (handle == _Handle)
            {
                OneClickPrintCatalogService.OneClickPrintItem printItem = null;
                // Only the root item's id is recognized. Given the childless root that
                // changeStatusForAllPrintItems requires, any other id is reported as an unknown
                // print item.
                if (printItemId == _PrintCatalogManager.PrintCatalog.RootPrintItem.PrintItemId)
                {
                    printItem = _PrintCatalogManager.PrintCatalog.RootPrintItem;
                }
                if (printItem != null)
                {
                    _PrintCatalogManager.ApplyConfiguration(printItem, configuration);
                }
                else
                {
                    result = new InvalidConfigurationException("Print item is unknown");
                }
            }
            else
            {
                result = new InvalidHandleException();
            }

            // One response per request, carrying Success, InvalidConfigurationException or
            // InvalidHandleException.
            _OneClickPrintCatalogProvidedService.Client.ApplyConfigurationResponse(signalContainer.SignalIdentifier, result);
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        #endregion // Handlers for ApplyConfiguration signal


        #region Handlers for PrinterComponent initialization

        /// <summary>
        /// Starts the initialization sequence. It takes no parameters, so an empty argument array
        /// is packed.
        /// </summary>
        internal void Sequence_Initialize(SequenceContext context)
        {
            SequenceFunction theSequenceFunction = Sequence_Initialize_Proxy_82a3df22;
            if ((context == null))
            {
                context = new SequenceContext();
            }
            else
            {
                if (context.IsDisposed())
                {
                    throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
                }
            }
            context.ContextInformation.SequenceFunction = theSequenceFunction;
            object[] args = new object[] {
                    };
            CoRoutine.ExecuteSequence(context, args);
        }

        #region Proxies

        [SynchronousExecutionAllowed()]
        [SequenceImplementationFound()]
        private void Sequence_Initialize_Proxy_82a3df22(SequenceContext context)
        {
            object[] args = ((object[])(context.SequenceParameters));
            Sequence_Initialize_Impl_82a3df22(context);
        }

        #endregion // Proxies

        /// <summary>
        /// Single-step initialization: subscribe to the manager's events, initialize the catalog
        /// for the current print data flag, then set the statuses. Subscribing first means any
        /// events the manager raises during the later steps already reach the handlers.
        /// </summary>
        [SynchronousExecutionAllowed()]
        private void Sequence_Initialize_Impl_82a3df22(SequenceContext context)
        {
            // Callee-side stack frame set-up
            if ((context.ExecutionPosition < 0))
            {
                throw new ExecutionNotStartedException();
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            //activity start
            if ((context.ExecutionPosition > 0))
            {
                throw new ExecutionFinishedException();
            }

            _PrintCatalogManager.PrintCatalogChanged += PrintCatalogManager_PrintCatalogChanged;
            _PrintCatalogManager.ConfigurationChanged += PrintCatalogManager_ConfigurationChanged;
            _PrintCatalogManager.PrintItemStatusChanged += PrintCatalogManager_PrintItemStatusChanged;

            _PrintCatalogManager.InitializePrintCatalog(_PrintDataIsAvailable);
            // Items are first set to NotSendable with plain SetStatus, then given their
            // initialization result. With print data available the root goes NotSendable then
            // Ready; without it, NotSendable then InSafeState.
            changeStatusForAllPrintItems(PrintStatus.NotSendable, false);

            if (_PrintDataIsAvailable)
            {
                changeStatusForAllPrintItems(PrintStatus.Ready, true);
            }
            else
            {
                changeStatusForAllPrintItems(PrintStatus.InSafeState, true);
            }

            _StateMachineConnector.SendSignalToStateMachine(StateMachineType.InitializationStateMachine, 0, 
                this, StateMachineSignals.Signals.SequenceSignals.PrintingStateMachines.StatusInitialization.Succeeded);

            // Set last, after the success signal. From here on the PrintDataIsAvailable setter
            // re-initializes immediately instead of only storing the value.
            _IsInitialized = true;
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        #endregion // Handlers for PrinterComponent initialization


        /// <summary>
        /// Resumes the paused sequence named by the signal identifier. The close sequence puts its
        /// RequestIdentifier in that slot for this purpose.
        /// </summary>
        internal void ContinueSequenceExecution(SignalContainer signalContainer)
        {
            CoRoutine.ContinueSequence(signalContainer.SignalIdentifier);
        }

        /// <summary>
        /// Answers a request with an invalid handle with InvalidHandleException, picking the
        /// response method by the request signal. Only CloseCatalog and ResetStatus requests get an
        /// answer; any other signal gets no response.
        /// </summary>
        internal void SendInvalidHandleError(SignalContainer signalContainer)
        {
            OneClickPrintCatalogProvidedService providedService = getProvidedService(signalContainer);

            if (signalContainer.StateMachineSignal == StateMachineSignals.Signals.OneClickPrintPort.OneClickPrintCatalogService.CloseCatalog.Request)
            {
                providedService.Client.CloseCatalogResponse(signalContainer.SignalIdentifier, new InvalidHandleException());
            }

            if (signalContainer.StateMachineSignal == StateMachineSignals.Signals.OneClickPrintPort.OneClickPrintCatalogService.ResetStatus.Request)
            {
                providedService.Client.ResetStatusResponse(signalContainer.SignalIdentifier, new InvalidHandleException());
            }

            //no error is expected for ApplyConfiguration due to given arguments!
        }

        /// <summary>
        /// Rejects a second open request: the client gets CatalogAlreadyOpenedException with a null
        /// handle. Any signal other than OpenCatalog.Request fails the DbC check.
        /// </summary>
        internal void SendStatusAlreadyOpenedError(SignalContainer signalContainer)
        {
            OneClickPrintCatalogProvidedService providedService = getProvidedService(signalContainer);
            DbC.Require(this, signalContainer.StateMachineSignal == StateMachineSignals.Signals.OneClickPrintPort.OneClickPrintCatalogService.OpenCatalog.Request, "The singal is invalid in this state.");

            providedService.Client.OpenCatalogResponse(signalContainer.SignalIdentifier, new CatalogAlreadyOpenedException(), null);
        }

        /// <summary>
        /// Write-only flag. Before initialization, or once the close sequence has begun, the value
        /// is only stored for the next Sequence_Initialize. After initialization it repeats the
        /// initialization steps at once.
        /// </summary>
        internal bool PrintDataIsAvailable
        {
            set 
            {
                _PrintDataIsAvailable = value;
                if (_IsInitialized)
                {
                    // Same catalog and status steps as Sequence_Initialize, without subscribing to
                    // events or sending the success signal, so the catalog switches between Ready
                    // and InSafeState at runtime.
                    _PrintCatalogManager.InitializePrintCatalog(_PrintDataIsAvailable);
                    changeStatusForAllPrintItems(PrintStatus.NotSendable, false);

                    if (_PrintDataIsAvailable)
                    {
                        changeStatusForAllPrintItems(PrintStatus.Ready, true);
                    }
                    else
                    {
                        changeStatusForAllPrintItems(PrintStatus.InSafeState, true);
                    }
                }
            }
        }

        #endregion // Operations

        #endregion // Internal Opertations
    }
}
