/*
 * Connects the comparison GUI panel, a remote function-execution service and a connection-state
 * observer to a main state machine. User events (compare, cancel, input mode, file choice, close)
 * and service events (progress, function finished, connection change) become SignalContainer
 * objects passed to MainStateMachine.SendAndExecuteSignal, and the state machine then calls the
 * internal action methods here. Shared state is the dataset selection, the chosen files, the
 * handle of the running comparison and a canceling flag. Progress and finish events are acted on
 * only when their handle matches the stored one. The three Sequence_ methods are resumable
 * coroutines that send an asynchronous request, yield, and finish either in the same call or when
 * the response arrives.
 */
using System;
using ZenbeFen.Components.CoDIABased.DatasetComparison.GUI.StateMachine.StateMachineSignals;
using ZenbeFen.Components.CoDIABased.DatasetComparison.Service;
using ZenbeFen.Components.CoDIABased.DatasetComparison.Service.ComparisonTree;
using CoDIA.BasicDataTypes;
using System.IO;
using ZenbeFen.Components.CoDIABased.DatasetComparison.GUI.UserInterface;
using CoDIA.Services.Application.UserInteraction.FunctionExecutionService;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Services.Implementation.Clients.Application.UserInteraction.FunctionExecutionService;
using CoDIA.Services.Application.BasicMessages;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.AsynchronousExecution.Implementation;
using CoDIA.Services.Application.BasicMessages.BasicMessagesData;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Services.Application.Base;
using CoDIA.Services.Application.Base.BasicBaseTypeData;
using CoDIA.Infrastructure.Logging;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.GUI.StateMachine.MainStateMachine
{
    /// <summary>
    /// An instance is live as soon as it is constructed, because the constructor attaches all of
    /// its event handlers and starts connection observation.
    /// </summary>
    class MainStateMachineActionLayer
    {
        #region Members

        private MainStateMachine _MainStateMachine;
        /// <summary>
        /// Input mode per dataset slot, as reported by the panel. It stays null until the first
        /// input mode selection, and index i here pairs with index i in _SelectedFiles.
        /// </summary>
        private EDatasetSelectionType[] _DatasetsSelection;
        /// <summary>
        /// Chosen file per dataset slot. The array is reallocated with the selection's length on
        /// every input mode change, so earlier choices are discarded; slots that are not File stay
        /// null.
        /// </summary>
        private FileInfo[] _SelectedFiles;
        /// <summary>
        /// Instance handle of the comparison running on the service. It is set when
        /// CMP_StartCompare succeeds and reset to null on failure, cancel or shutdown, and it is
        /// compared against incoming handles to ignore events from other function instances.
        /// </summary>
        private CoDIA.Services.Application.UserInteraction.FunctionExecutionService.FunctionInstanceHandle _FunctionHandle;
        private IComparisonGuiPanel _GuiPanel;
        private ConnectionStateObserver _ConnectionStateObserver;
        /// <summary>
        /// Writes values into the data set behind the control port's BoDataAccessServer, starting a
        /// fresh sequence for each write.
        /// </summary>
        private BoDatasetWriter _BoDatasetWriter;
        private CoDIA.Services.Application.UserInteraction.FunctionExecutionService.IFunctionExecutionServer _FunctionExecutionServer;
        private FunctionExecutionClient _FunctionExecutionClient;
        private ZenbeFen.Components.CoDIABased.DatasetComparison.GUI.UserInterface.DtmUserInterfacePort _ControlPort;
        /// <summary>
        /// Last state passed to SingalNewState; it is read only to drop progress that arrives while
        /// Idle.
        /// </summary>
        private EGuiState _GuiState;
        /// <summary>
        /// True from the moment a cancel is requested until its response is handled. While it is
        /// set, progress is neither signalled nor shown.
        /// </summary>
        private bool _Canceling;
        #endregion

        #region Constructor

        public MainStateMachineActionLayer(MainStateMachine mainStateMachine, IComparisonGuiPanel guiPanel, ZenbeFen.Components.CoDIABased.DatasetComparison.GUI.UserInterface.DtmUserInterfacePort controlPort, IFunctionExecutionServer functionExecutionServer, FunctionExecutionClient functionExecutionClient)
        {
            // Null arguments fail here, before any subscription is made, so a failed construction
            // leaves no handlers attached to the collaborators.
            DbC.RequireParameterNotNull(this, mainStateMachine, guiPanel, controlPort);
            DbC.RequireParameterNotNull(this, functionExecutionClient, functionExecutionServer);

            _MainStateMachine = mainStateMachine;
            _ControlPort = controlPort;
            _GuiPanel = guiPanel;
            _FunctionExecutionClient = functionExecutionClient;
            _FunctionExecutionServer = functionExecutionServer;

            _GuiState = EGuiState.Idle;
            _Canceling = false;

            _ConnectionStateObserver = new ConnectionStateObserver();
            _ConnectionStateObserver.Initialize(controlPort.BaseSubscriptionServer, controlPort.BaseSubscriptionClient);
            // The handler is attached before observation starts, so connection states reported
            // while observation starts reach this class.
            _ConnectionStateObserver.ConnectionStateChanged += new ConnectionStateObserver.ConnectionStateChangeDelegate(_ConnectionStateObserver_ConnectionStateChanged);

            // we have to initially start observing here, to ensure receiving connectionstate of all baseinstances
            _ConnectionStateObserver.Sequence_StartObserveConnectionState(null);
            _BoDatasetWriter = new BoDatasetWriter(controlPort.BoDataAccessServer);

            controlPort.DeactivatePort += new DtmUserInterfacePort.DeactivatePortDelegate(_ControlPort_DeactivatePort);
            _FunctionExecutionClient.FunctionFinished += new FunctionExecutionClient.FunctionFinishedEventHandler(FunctionExecutionClient_FunctionFinished);
            _FunctionExecutionClient.Progress += new FunctionExecutionClient.ProgressEventHandler(FunctionExecutionClient_Progress);

            // The panel is filled before its configuration-change event is hooked, so any change
            // raised while filling cannot reach _BoDatasetWriter.
            _GuiPanel.SetComparisonConfiguration(controlPort.ComparisonConfiguration, BoDatasetMemberId.NoSet);
            _GuiPanel.CancelButtonPressed += new EventHandler(_GuiPanel_CancelButtonPressed);
            _GuiPanel.CompareButtonPressed += new EventHandler(_GuiPanel_CompareButtonPressed);
            _GuiPanel.InputModeSelectionChanged += new InputModeSelectionEventHandler(_GuiPanel_InputModeSelectionChanged);
            _GuiPanel.OnComparisonConfigurationChanged += new ComparisonConfigurationChangedHandler(_GuiPanel_OnComparisonConfigurationChanged);
            (_GuiPanel as IComparisonPrintDataProvider).DisplayDataChanged += new PublishDisplayDataEventHandler(MainStateMachineActionLayer_DisplayDataChanged);
            _GuiPanel.FileSelection += new FileSelectionEventHandler(_GuiPanel_FileSelection);
            _GuiPanel.Closing += new EventHandler(_GuiPanel_Closing);

            // With no selection, SelectionDataIsReady returns false until the panel reports an
            // input mode.
            _DatasetsSelection = null;
            _SelectedFiles = null;
            _FunctionHandle = null;
            // Tells the port that no comparison is running yet. It becomes true only after a
            // successful start and is cleared again on finish or shutdown.
            _ControlPort.IsCompareActive = false;
        }
        #endregion

        #region ActionLayer-SequenceMethods

        /// <summary>
        /// Starts the shutdown coroutine. A null context gets a fresh one, and a disposed context
        /// is rejected because it belongs to a run that has already finished. No parameters are
        /// passed.
        /// </summary>
        internal void Sequence_ShutDownWhileReadingData(SequenceContext context)
        {
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new System.ObjectDisposedException("SequenceContext",
                    "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            // Binds the proxy as the function that CoRoutine.ExecuteSequence runs, and re-enters
            // when a response arrives.
            context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_ShutDownWhileReadingData_Proxy_e650dfb0);
            object[] parameters = new object[]
            {
            };
            CoDIA.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, parameters);
        }
        [SequenceImplementationFound]
        private void Sequence_ShutDownWhileReadingData_Proxy_e650dfb0(SequenceContext context)
        {
            object[] paramenterArray = context.SequenceParameters;
            Sequence_ShutDownWhileReadingData_Impl_e650dfb0(context);
        }
        /// <summary>
        /// ExecutionPosition selects where to continue: 0 runs the cancel request, 1 runs the code
        /// after its response, and anything above 1 throws. ConfirmShutDown runs once the cancel
        /// has completed, whatever its outcome.
        /// </summary>
        private void Sequence_ShutDownWhileReadingData_Impl_e650dfb0(SequenceContext context)
        {
            if (context.ExecutionPosition < 0)
            {
                throw new ExecutionNotStartedException();
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Started;

            if (1 != context.ExecutionPosition)
            {
                if (context.ExecutionPosition > 1)
                {
                    throw new ExecutionFinishedException();
                }
                // The cancel is sent under this context's request identifier, so the response is
                // routed back to this sequence.
                _FunctionExecutionServer.CancelRequest(context.RequestIdentifier, this._FunctionHandle);
                // suspend execution of sequence to performm asynchronous call.
                context.Yield();
                // True means the response is still pending: return now and resume at position 1.
                // False makes BreakAfterYield fall through to ConfirmShutDown in the same call.
                if (context.WaitForResponse(1))
                {
                    // continue execution after yield return to this position.
                    return;
                }
                else
                {
                    context.BreakAfterYield = true;
                }
            }

            ConfirmShutDown();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
            return;
        }
        /// <summary>
        /// Starts the comparison coroutine with a new context when none is given. The state machine
        /// is expected to invoke it once a selection has been reported.
        /// </summary>
        internal void Sequence_StartCompare(SequenceContext context)
        {
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new System.ObjectDisposedException("SequenceContext",
                    "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_StartCompare_Proxy_1c632b81);
            object[] parameters = new object[]
            {
            };
            CoDIA.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, parameters);
        }
        [SequenceImplementationFound(SequenceSynchronizationType.RequestResponse)]
        private void Sequence_StartCompare_Proxy_1c632b81(SequenceContext context)
        {
            object[] paramenterArray = context.SequenceParameters;
            Sequence_StartCompare_Impl_1c632b81(context);
        }
        /// <summary>
        /// Locals used after the yield must survive the return, so they are pushed onto the context
        /// before returning and popped on re-entry. Pops run in the reverse order of the pushes, so
        /// any new local needs a matching push and pop in mirror order.
        /// </summary>
        private void Sequence_StartCompare_Impl_1c632b81(SequenceContext context)
        {
            if (context.ExecutionPosition < 0)
            {
                throw new ExecutionNotStartedException();
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Started;

            bool trace = false;
            DatasetMetaInformation[] datasets;

            int i;
            ComparisonParameters comparisonParameters;
            FunctionIdentifier functionIdentifier;
            CoDIA.Services.Implementation.Clients.Application.UserInteraction.FunctionExecutionService.FunctionExecutionClientData.InvokeFunctionResponse resultResponse = null;
            bool handleIsNull = false;

            // Re-entry at position 1 restores the locals. handleIsNull was pushed last, so it is
            // popped first, and trace, pushed first, is popped last.
            if (0 != context.ExecutionPosition)
            {
                handleIsNull = (bool)context.PopObject();
                resultResponse = (CoDIA.Services.Implementation.Clients.Application.UserInteraction.FunctionExecutionService.FunctionExecutionClientData.InvokeFunctionResponse)context.PopObject();
                functionIdentifier = (FunctionIdentifier)context.PopObject();
                comparisonParameters = (ComparisonParameters)context.PopObject();
                i = (int)context.PopObject();
                datasets = (DatasetMetaInformation[])context.PopObject();
                trace = (bool)context.PopObject();
            }

            if (1 != context.ExecutionPosition)
            {
                if (context.ExecutionPosition > 1)
                {
                    throw new ExecutionFinishedException();
                }
                // The trace flag is read once and carried across the yield, so both halves of the
                // sequence log consistently.
                trace = Log.IsEnabledFor.Trace(this);

                // Builds one metadata entry per slot. File slots carry the chosen FileInfo;
                // Offline and Online carry only their type. Example: selection {File, Online} with
                // files {a.xml, null} gives [File(a.xml), Online]. A value matching none of the
                // three leaves the entry null.
                datasets = new DatasetMetaInformation[_DatasetsSelection.Length];

                for (i = 0; i < _DatasetsSelection.Length; ++i)
                {
                    if (_DatasetsSelection[i] == EDatasetSelectionType.File)
                    {
                        datasets[i] = new FileDatasetMetaInformation(DatasetMetaInformation.EDatasetType.File, _SelectedFiles[i]);
                    }
                    else if (_DatasetsSelection[i] == EDatasetSelectionType.Offline)
                    {
                        datasets[i] = new DatasetMetaInformation(DatasetMetaInformation.EDatasetType.Offline);
                    }
                    else if (_DatasetsSelection[i] == EDatasetSelectionType.Online)
                    {
                        datasets[i] = new DatasetMetaInformation(DatasetMetaInformation.EDatasetType.Online);
                    }
                }

                // The panel switches to StartingReadingData before the request goes out.
                SingalNewState(EGuiState.StartingReadingData);

                comparisonParameters = new ComparisonParameters(datasets);
                functionIdentifier = new FunctionIdentifier("CMP_StartCompare");

                // handleIsNull is computed only when tracing. Otherwise it stays false and is
                // merely pushed and popped.
                if (trace)
                {
                    handleIsNull = this._FunctionHandle == null;
                    Log.Trace(this, "(_FunctionHandle == null) = " + handleIsNull);
                }
                // Requests the remote function CMP_StartCompare with the dataset list. On success,
                // its response carries the handle of the new function instance.
                _FunctionExecutionServer.InvokeFunctionRequest(context.RequestIdentifier, functionIdentifier, comparisonParameters);
                context.Yield();
                if (context.WaitForResponse(1))
                {
                    context.PushObject(trace);
                    context.PushObject(datasets);
                    context.PushObject(i);
                    context.PushObject(comparisonParameters);
                    context.PushObject(functionIdentifier);
                    context.PushObject(resultResponse);
                    context.PushObject(handleIsNull);
                    return;
                }
                else
                {
                    context.BreakAfterYield = true;

                }
            }

            if (trace)
            {
                Log.Trace(this, "Sequence_StartCompare after InvokeFunctionResponse");
            }
            // On success, the handle is stored so later progress and finish events carrying it are
            // accepted, the port is marked as comparing and the panel shows ReadingData.
            if (context.ExecutionResult.IsSuccessful())
            {
                resultResponse = context.ExecutionResult.Result as CoDIA.Services.Implementation.Clients.Application.UserInteraction.FunctionExecutionService.FunctionExecutionClientData.InvokeFunctionResponse;

                _FunctionHandle = resultResponse.FunctionHandle;
                _ControlPort.IsCompareActive = true;
                SingalNewState(EGuiState.ReadingData);
            }
            else
            {
                // ComparisonError is sent before the handle is cleared, so anything the state
                // machine runs during this call still sees the previous handle.
                _MainStateMachine.SendAndExecuteSignal(new SignalContainer(0, this,
                                    ZenbeFen.Components.CoDIABased.DatasetComparison.GUI.StateMachine.StateMachineSignals.Signals.SequenceSignals.MainStateMachine.ComparisonError));
                if (trace)
                {
                    Log.Trace(this, "Sequence_StartCompare about to set _FunctionHandle = null");
                }
                _FunctionHandle = null;
            }

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
            return;
        }
        /// <summary>
        /// Starts the cancel coroutine, using the same context rules as the other sequences.
        /// </summary>
        internal void Sequence_ProcessCancelButtonPressed(SequenceContext context)
        {
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new System.ObjectDisposedException("SequenceContext",
                    "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_ProcessCancelButtonPressed_Proxy_2f2c690e);
            object[] parameters = new object[]
            {
            };
            CoDIA.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, parameters);
        }
        [SequenceImplementationFound(SequenceSynchronizationType.RequestResponse)]
        private void Sequence_ProcessCancelButtonPressed_Proxy_2f2c690e(SequenceContext context)
        {
            object[] paramenterArray = context.SequenceParameters;
            Sequence_ProcessCancelButtonPressed_Impl_2f2c690e(context);
        }
        /// <summary>
        /// Follows the same resume scheme as Sequence_StartCompare, with two locals carried across
        /// the yield: trace pushed first and requiredMembers pushed last.
        /// </summary>
        private void Sequence_ProcessCancelButtonPressed_Impl_2f2c690e(SequenceContext context)
        {
            if (context.ExecutionPosition < 0)
            {
                throw new ExecutionNotStartedException();
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Started;

            bool trace = false;

            object[] requiredMembers = null;

            if (0 != context.ExecutionPosition)
            {
                requiredMembers = (object[])context.PopObject();
                trace = (bool)context.PopObject();
            }

            if (1 != context.ExecutionPosition)
            {
                if (context.ExecutionPosition > 1)
                {
                    throw new ExecutionFinishedException();
                }
                trace = Log.IsEnabledFor.Trace(this);

                // The flag is raised before the request, so progress arriving during the round
                // trip is dropped in FunctionExecutionClient_Progress and in ProgressNotification.
                _Canceling = true;
                SingalNewState(EGuiState.Canceling);

                if (trace)
                {
                    Log.Trace(this, "Sequence_ProcessCancelButtonPressed");
                }
                // The contract requires a started comparison at this point, after _Canceling and
                // the Canceling state have already been set.
                requiredMembers = new object[] { _FunctionHandle };
                DbC.RequireMemberNotNull(this, requiredMembers);
                _FunctionExecutionServer.CancelRequest(context.RequestIdentifier, _FunctionHandle);
                // suspend execution of sequence to performm asynchronous call.
                context.Yield();
                if (context.WaitForResponse(1))
                {
                    // continue execution after yield return to this position.
                    context.PushObject(trace);
                    context.PushObject(requiredMembers);
                    return;
                }
                else
                {
                    context.BreakAfterYield = true;
                }
            }
            if (trace)
            {
                Log.Trace(this, "Sequence_ProcessCancelButtonPressed after yield");
            }
            context.ExecutionResult.IsSuccessful();
            if (trace)
            {
                Log.Trace(this, "Sequence_ProcessCancelButtonPressed about to reset _FunctionHandle = null");
            }
            // Whatever the response, the handle is cleared so a late finish event from the
            // cancelled instance no longer matches. ComparisonError is then signalled as the
            // outcome of the cancel.
            _FunctionHandle = null;
            _Canceling = false;

            _MainStateMachine.SendAndExecuteSignal(new SignalContainer(0, this,
                   ZenbeFen.Components.CoDIABased.DatasetComparison.GUI.StateMachine.StateMachineSignals.Signals.SequenceSignals.MainStateMachine.ComparisonError));
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
            return;
        }
        #endregion

        #region ActionLayer-Functions

        /// <summary>
        /// Requires percent in 0..100. Example: 42 for the current handle reaches the panel, while
        /// the same value for an older handle, or any value during a cancel, is dropped.
        /// </summary>
        internal void ProgressNotification(FunctionInstanceHandle handle, uint percent, String message)
        {
            DbC.RequireParameterNotNull(this, handle, message);
            DbC.Require(this, percent <= 100, "Percent cannot be greater 100.");

            if (handle == _FunctionHandle && !_Canceling)
            {
                _GuiPanel.ProgressNotification(percent, message);
            }
        }

        /// <summary>
        /// Sends ConnectionLost only when the selection is no longer ready, for example when an
        /// Online slot exists and the observer cannot communicate. A selection of only File and
        /// Offline slots stays ready, so nothing is sent.
        /// </summary>
        internal void ProcessConnectionStateChangedBackward()
        {
            if (!SelectionDataIsReady())
            {
                _MainStateMachine.SendAndExecuteSignal(new SignalContainer(0, this,
                    ZenbeFen.Components.CoDIABased.DatasetComparison.GUI.StateMachine.StateMachineSignals.Signals.SequenceSignals.MainStateMachine.ConnectionLost));
            }
        }

        /// <summary>
        /// Sends SelectionIsReady only when all slots are usable again after a connection change.
        /// </summary>
        internal void ProcessConnectionStateChangedForward()
        {
            if (SelectionDataIsReady())
            {
                _MainStateMachine.SendAndExecuteSignal(new SignalContainer(0, this,
                    ZenbeFen.Components.CoDIABased.DatasetComparison.GUI.StateMachine.StateMachineSignals.Signals.SequenceSignals.MainStateMachine.SelectionIsReady));
            }
        }

        /// <summary>
        /// The index must be below the slot count, and a selection must exist first.
        /// SelectionIsReady is sent each time this call leaves every File slot holding an existing
        /// file, so it can be sent repeatedly.
        /// </summary>
        internal void ProcessFileSelectionChange(int datasetIndex, FileInfo file)
        {
            DbC.RequireParameterNotNull(this, file);
            DbC.RequireMemberNotNull(this, _DatasetsSelection, _SelectedFiles);
            DbC.Require(this, _SelectedFiles.Length > datasetIndex, string.Empty);

            _SelectedFiles[datasetIndex] = file;

            if (SelectionDataIsReady())
            {
                _MainStateMachine.SendAndExecuteSignal(new SignalContainer(0, this,
                    ZenbeFen.Components.CoDIABased.DatasetComparison.GUI.StateMachine.StateMachineSignals.Signals.SequenceSignals.MainStateMachine.SelectionIsReady));
            }
        }

        /// <summary>
        /// Replaces the selection and discards all file choices by allocating a fresh array.
        /// Example: switching {File, File} to {File, Offline} clears both files, so the selection
        /// is not ready until slot 0 gets a file again. An all-Offline selection is ready at once,
        /// and null clears both arrays.
        /// </summary>
        internal void ProcessInputModeSelectionChange(EDatasetSelectionType[] datasetsSelection)
        {
            _DatasetsSelection = datasetsSelection;

            if (datasetsSelection != null)
            {
                _SelectedFiles = new FileInfo[_DatasetsSelection.Length];
            }
            else
            {
                _SelectedFiles = null;
            }

            if (SelectionDataIsReady())
            {
                _MainStateMachine.SendAndExecuteSignal(new SignalContainer(0, this,
                    ZenbeFen.Components.CoDIABased.DatasetComparison.GUI.StateMachine.StateMachineSignals.Signals.SequenceSignals.MainStateMachine.SelectionIsReady));
            }
        }

        /// <summary>
        /// Detaching uses new delegate instances, which C# matches by target and method, so the
        /// subscriptions made in the constructor are removed. The stored selection, files and
        /// handle are then cleared.
        /// </summary>
        internal void ConfirmShutDown()
        {
            _FunctionExecutionClient.FunctionFinished -= new FunctionExecutionClient.FunctionFinishedEventHandler(FunctionExecutionClient_FunctionFinished);
            _FunctionExecutionClient.Progress -= new FunctionExecutionClient.ProgressEventHandler(FunctionExecutionClient_Progress);
            _GuiPanel.CancelButtonPressed -= new EventHandler(_GuiPanel_CancelButtonPressed);
            _GuiPanel.CompareButtonPressed -= new EventHandler(_GuiPanel_CompareButtonPressed);
            _GuiPanel.InputModeSelectionChanged -= new InputModeSelectionEventHandler(_GuiPanel_InputModeSelectionChanged);
            _GuiPanel.FileSelection -= new FileSelectionEventHandler(_GuiPanel_FileSelection);
            _GuiPanel.Closing -= new EventHandler(_GuiPanel_Closing);

            _ConnectionStateObserver.ConnectionStateChanged -= new ConnectionStateObserver.ConnectionStateChangeDelegate(_ConnectionStateObserver_ConnectionStateChanged);
            _ConnectionStateObserver.Sequence_StopObserveConnectionState(null);

            _DatasetsSelection = null;
            _SelectedFiles = null;
            _FunctionHandle = null;

            // The compare flag is cleared and the port resumed only if the port is holding a
            // deactivation. Otherwise IsCompareActive keeps its current value.
            if (_ControlPort.IsWaitingForDeactivation)
            {
                _ControlPort.IsCompareActive = false;
                _ControlPort.ContinuePortDeactivate();
            }
        }

        /// <summary>
        /// Results for any other handle are ignored. For the current handle, the port stops
        /// comparing either way; on success the tree is shown before ComparisonSuccess is sent, and
        /// otherwise ComparisonError is sent.
        /// </summary>
        internal void ProcessComparisonFinished(CoDIAException result, FunctionInstanceHandle handle, ComparisonTreeContainer comparisonTree)
        {
            if (handle == _FunctionHandle)
            {
                _ControlPort.IsCompareActive = false;

                if (result.IsSuccess())
                {
                    _GuiPanel.DisplayComparisonResult(comparisonTree);

                    _MainStateMachine.SendAndExecuteSignal(new SignalContainer(0, this,
                        ZenbeFen.Components.CoDIABased.DatasetComparison.GUI.StateMachine.StateMachineSignals.Signals.SequenceSignals.MainStateMachine.ComparisonSuccess));
                }
                else
                {
                    _MainStateMachine.SendAndExecuteSignal(new SignalContainer(0, this,
                       ZenbeFen.Components.CoDIABased.DatasetComparison.GUI.StateMachine.StateMachineSignals.Signals.SequenceSignals.MainStateMachine.ComparisonError));
                }
            }
        }

        /// <summary>
        /// Records the state for the Idle check in FunctionExecutionClient_Progress, then forwards
        /// it to the panel.
        /// </summary>
        internal void SingalNewState(EGuiState state)
        {
            _GuiState = state;

            if (Log.IsEnabledFor.Trace(this))
            {
                Log.Trace(this, "SingalNewState '" + state + "'");
            }
            _GuiPanel.SignalStateMachineTransition(state);
        }
        #endregion

        #region OperationLayer-Methods

        /// <summary>
        /// Returns true only if both arrays exist, every File slot has a file that exists, and,
        /// when any Online slot is present, the observer can communicate. Offline slots never block
        /// readiness, and an empty selection array counts as ready. Example: {File(existing),
        /// Online} with CanCommunicate false gives false.
        /// </summary>
        bool SelectionDataIsReady()
        {
            bool state = true;
            if (_DatasetsSelection != null && _SelectedFiles != null)
            {
                for (int i = 0; i < _DatasetsSelection.Length; ++i)
                {
                    if (_DatasetsSelection[i] == EDatasetSelectionType.File)
                    {
                        if (_SelectedFiles[i] == null || (_SelectedFiles[i] != null && !_SelectedFiles[i].Exists))
                        {
                            state = false;
                        }
                    }
                    if (_DatasetsSelection[i] == EDatasetSelectionType.Online)
                    {
                        state = state && _ConnectionStateObserver.CanCommunicate;
                    }
                }
            }
            else
            {
                state = false;
            }
            return state;
        }

        #endregion

        #region GUIProxy-Events
        /// <summary>
        /// The GUI handlers below only wrap panel events into signals. Whether and how to act is
        /// decided by the state machine.
        /// </summary>
        void _GuiPanel_CancelButtonPressed(object sender, EventArgs e)
        {
            _MainStateMachine.SendAndExecuteSignal(
                                new SignalContainer(0, this,
                               StateMachineSignals.Signals.UserInterface.CancelButtonPressed));
        }

        void _GuiPanel_CompareButtonPressed(object sender, EventArgs e)
        {
            _MainStateMachine.SendAndExecuteSignal(
                                new SignalContainer(0, this,
                               StateMachineSignals.Signals.UserInterface.CompareButtonPressed));
        }

        /// <summary>
        /// The new selection array travels as the signal's payload.
        /// </summary>
        void _GuiPanel_InputModeSelectionChanged(EDatasetSelectionType[] datasetsSelection)
        {
            _MainStateMachine.SendAndExecuteSignal(
                                new SignalContainer(0, this,
                               StateMachineSignals.Signals.UserInterface.InputSelectionChanged, datasetsSelection));
        }

        /// <summary>
        /// Configuration edits are written directly to the data set and bypass the state machine.
        /// The null context starts a fresh write sequence each time.
        /// </summary>
        void _GuiPanel_OnComparisonConfigurationChanged(object sender, BoDatasetMemberId memberId, object value)
        {
            _BoDatasetWriter.Sequence_Write(null, memberId, value);
        }

        /// <summary>
        /// Environment.TickCount is the number of milliseconds since system start, held in an int
        /// that turns negative after about 24.9 days. The display data and the flag are ignored.
        /// </summary>
        void MainStateMachineActionLayer_DisplayDataChanged(ComparisonTreeContainer displayData, bool showOnlyDifferences)
        {
            //Write only the millitime when the event was received
            _BoDatasetWriter.Sequence_Write(null, BoDatasetMemberId.LatestFinishedDate, Environment.TickCount);
        }

        void _GuiPanel_FileSelection(int datasetIndex, FileInfo file)
        {
            _MainStateMachine.SendAndExecuteSignal(
                                new SignalContainer(0, this,
                               StateMachineSignals.Signals.UserInterface.FileSelectionChanged, datasetIndex, file));
        }

        /// <summary>
        /// Closing the panel does not tear anything down directly; it asks the state machine for
        /// PrepareToShutdown.
        /// </summary>
        void _GuiPanel_Closing(object sender, EventArgs e)
        {
            _MainStateMachine.SendAndExecuteSignal(
                                    new SignalContainer(0, this,
                                   StateMachineSignals.Signals.Module.MainStateMachine.PrepareToShutdown));
        }
        #endregion

        #region FunctionExecutionProxy-Events

        /// <summary>
        /// Finish events are forwarded only for the current handle. The result is cast to
        /// ComparisonTreeContainer, which gives null for any other result type.
        /// </summary>
        private void FunctionExecutionClient_FunctionFinished(CoDIAException result, FunctionInstanceHandle functionHandle, FunctionResult functionResult)
        {
            DbC.RequireParameterNotNull(this, result);
            DbC.RequireParameterNotNull(this, functionHandle);
            if (functionHandle != null)
            {
                if (functionHandle == this._FunctionHandle)
                {
                    _MainStateMachine.SendAndExecuteSignal(
                                        new SignalContainer(0, this,
                                       StateMachineSignals.Signals.DatasetComparisonPort.DatasetComparisonService.ComparisonFinishedNotification, result, functionHandle, functionResult as ComparisonTreeContainer));
                }
            }
        }

        /// <summary>
        /// Progress is dropped while a cancel is pending or while the GUI is Idle. The warnings are
        /// written only when Warn logging is enabled, and otherwise the values are signalled with
        /// percent placed before the text.
        /// </summary>
        private void FunctionExecutionClient_Progress(FunctionInstanceHandle handle, LocalizedStringValue text, uint percent)
        {
            DbC.RequireParameterNotNull(this, handle, percent, text);

            bool trace = Log.IsEnabledFor.Warn(this);

            if (_Canceling)
            {
                if (trace)
                {
                    Log.Warn(this, string.Format("Prevent propagation of progress until cancelling not yet ready. Percent {0}, text {1}", percent, text));
                }
                return;
            }

            if (_GuiState == EGuiState.Idle)
            {
                if (trace)
                {
                    Log.Warn(this, string.Format("Prevent propagation of progress in state idle (probably late progress from client). Percent {0}, text {1}", percent, text));
                }
                return;
            }

            _MainStateMachine.SendAndExecuteSignal(
                                new SignalContainer(0, this,
                               StateMachineSignals.Signals.DatasetComparisonPort.DatasetComparisonService.ProgressNotification, handle, percent, text));
        }

        #endregion

        #region UserInterface-Events
        /// <summary>
        /// Resumes the suspended coroutine registered under the given request id.
        /// </summary>
        private void _ControlPort_DeactivatePort(int requestId)
        {
            CoDIA.Infrastructure.AsynchronousExecution.CoRoutine.ContinueSequence(requestId);
        }
        #endregion

        #region ConnectionStateObserver-Events
        /// <summary>
        /// Every connection change becomes a ConnectionStatusChanged signal, and the state machine
        /// decides what follows.
        /// </summary>
        private void _ConnectionStateObserver_ConnectionStateChanged()
        {
            _MainStateMachine.SendAndExecuteSignal(
                                new SignalContainer(0, this,
                               StateMachineSignals.Signals.SequenceSignals.MainStateMachine.ConnectionStatusChanged));
        }
        #endregion
    }
}
