/*
 * Hosts the dataset comparison panel in a Windows Forms user control and starts the GUI state
 * machine once the data control is initialized. After Initialize registers the control with the
 * interaction manager, ReceiveMessage waits for an initialize-data-control message. Its handler
 * takes the DTM bridge, gives the panel's invoke wrapper its real provider, hooks connection state
 * changes, reads three boolean mode flags from the module configuration, configures the panel, and
 * then builds the MainStateMachine and sends it InitializationCompleted. The panel is created in
 * the constructor with a SynchronizeInvokeWrapper that queues BeginInvoke calls until that
 * provider exists, so calls made before initialization are posted later, in order.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.DtmDataTypes;
using ZenbeFen.Frameworks.GenericUI.DtmUserInterface;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.CoDIA;
using ZenbeFen.Frameworks.GenericUI.Logic.InteractionLogic;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components.Dialogs;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;
using ZenbeFen.Frameworks.GenericUI.Presentation.Navigation;
using CoDIA.BasicDataTypes;
using CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces;
using CoDIA.Infrastructure;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;
using CoDIA.Infrastructure.Localization;
using CoDIA.Infrastructure.Dataset;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.Utilities;
using CoDIA.Services.Application.DataAccess.BaseSubscriptionService;
using CoDIA.Services.Infrastructure.DataAccess;
using CoDIA.Services.Infrastructure.FunctionExecution;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.BaseSubscriptionService;
using CoDIA.Services.Application.DataAccess;
using CoDIA.Extension.DataTypes;
using ZenbeFen.Components.CoDIABased.DatasetComparison.GUI.UserInterface;
using ZenbeFen.Components.CoDIABased.DatasetComparison.GUI.StateMachine.MainStateMachine;
using ZenbeFen.Components.CoDIABased.DatasetComparison.GUI.StateMachine;
using ZenbeFen.Components.CoDIABased.DatasetComparison.GUI.StateMachine.MainStateMachine.StateData;
using ZenbeFen.Components.CoDIABased.DatasetComparison.Service;
using ZenbeFen.Components.CoDIABased.DatasetComparison.Service.BoDatasetModel;
using ZenbeFen.Components.CoDIABased.DatasetComparison.Service.BoDatasetNavigation;
using ZenbeFen.Components.CoDIABased.DatasetComparison.Service.ComparisonTree;
using CoDIA;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.GUI
{
    public delegate void ComparisonConfigurationChangedHandler(object sender, BoDatasetMemberId memberId, object value);
    public delegate void InputModeSelectionEventHandler(EDatasetSelectionType[] datasetsSelection);
    public delegate void FileSelectionEventHandler(int datasetIndex, FileInfo file);

    /// <summary>
    /// Contract through which the MainStateMachine drives the panel and receives its user events;
    /// the hosted panel is reached through it by a cast.
    /// </summary>
    public interface IComparisonGuiPanel
    {
        event InputModeSelectionEventHandler InputModeSelectionChanged;

        event EventHandler CompareButtonPressed;
        event EventHandler CancelButtonPressed;

        event FileSelectionEventHandler FileSelection;

        event EventHandler Closing;

        void InitializeLocalization(IResourceManager resourceManager);
        void SignalStateMachineTransition(EGuiState targetState);


        void ProgressNotification(uint percent, string message);

        void DisplayComparisonResult(ComparisonTreeContainer comparisonTree);

        void SetCompareModes(bool enableOffline, bool enableOnline, bool enableFile);

        event ComparisonConfigurationChangedHandler OnComparisonConfigurationChanged;
        void SetComparisonConfiguration(ComparisonConfiguration value, BoDatasetMemberId member);
    }

    public class DatasetComparisonPresentation : UserControl, IGuiControl, IGuiInteractionClient
    {
        #region Members
        private IGuiInteractionManager _InteractionManager;
        private CodiaDtmBridge _DtmBridge;

        /// <summary>
        /// Declared as Control so it can be docked and added to Controls; ComparisonGuiPanel
        /// exposes it through the interface.
        /// </summary>
        private Control _CompareGuiPanel;

        /// <summary>
        /// Signature used to re-post UpdateConnectionState onto the control's thread.
        /// </summary>
        private delegate void UpdateConnectionStateHandler(DtmConnectionState connectionState);
        private readonly SynchronizeInvokeWrapper _synchronizeInvoke;

        private MainStateMachine _MainStateMachine;
        private IDtmInfo _DtmInfo;
        private bool _disposed;
        #endregion

        public DatasetComparisonPresentation()
        {
            // Created before InitializeComponent because the panel built there receives this
            // wrapper in its constructor.
            _synchronizeInvoke = new SynchronizeInvokeWrapper();
            InitializeComponent();
            _disposed = false;
            _InteractionManager = null;
            _DtmBridge = null;
        }

        /// <summary>
        /// The designer container is disposed and the DtmInfo event unhooked only on the first call
        /// with disposing set; the base Dispose runs on every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing & !_disposed)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                if (_DtmInfo != null)
                {
                    _DtmInfo.ConnectionStateChanged -= DtmInfo_ConnectionStateChanged;
                    _DtmInfo = null;
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }


        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            //
            //_CompareGuiPanel
            //
            _CompareGuiPanel = new ComparisonDxPanel.CompareMainPanelDx(_synchronizeInvoke);
            SuspendLayout();
            _CompareGuiPanel.Name = "CompareGuiPanel";

            _CompareGuiPanel.Dock = DockStyle.Fill;
            Controls.Add(_CompareGuiPanel);
            //
            // DatasetComparisonPresentation
            //
            Name = "DatasetComparisonPresentation";
            Size = new System.Drawing.Size(512, 208);
            ResumeLayout(false);
        }
        #endregion Component Designer generated code


        #region IGuiInteractionClient methods

        /// <summary> 
        /// Sends a message from the given client
        /// to all others registered at the interaction manager
        /// The client is responsable for IsDisposed() tests
        /// Send ( ... ) and ReceiveMessage ( ... ) to avoid endless loops
        /// </summary>
        public void SendMessage(IGuiMessage message)
        {
            // Requires Initialize to have run first, since the manager is set there.
            DbC.RequireParameterNotNull(this, message);
            DbC.RequireMemberNotNull(this, _InteractionManager);
            _InteractionManager.SendMessage(message);
        }

        public void ReceiveMessage(IGuiMessage message)
        {
            //if message is null
            // message.Source != this
            // message hat wichtige Inhalte wie InitializeDataControl
            //  Message auswerten  OnXXXMessage
            // else gehört nicht hier hin

            if (message != null && message.Source != this)
            {
                // Only the initialize-data-control message is handled; any other message from
                // another source is ignored.
                if (message is IGuiInitializeDataControlMessage)
                {
                    OnGuiInitializeDataControlMessage(message as IGuiInitializeDataControlMessage);
                }
            }
        }

        #endregion


        #region IGuiControl methods

        /// <summary>
        /// These explicit IGuiControl members forward to the inherited Control name, enabled,
        /// visible and event members.
        /// </summary>
        string IGuiControl.Name
        {
            get { return Name; }
            set { Name = value; }
        }

        bool IGuiControl.Enabled
        {
            get { return Enabled; }
            set { Enabled = value; }
        }


        bool IGuiControl.Visible
        {
            get { return Visible; }
            set { Visible = value; }
        }

        event EventHandler IGuiControl.Click
        {
            add { this.Click += value; }
            remove { this.Click -= value; }
        }

        event EventHandler IGuiControl.EnabledChanged
        {
            add { this.EnabledChanged += value; }
            remove { this.EnabledChanged -= value; }
        }

        event EventHandler IGuiControl.VisibleChanged
        {
            add { this.VisibleChanged += value; }
            remove { this.VisibleChanged -= value; }
        }


        /// <summary>
        /// Reports the Control's own disposed state, not the _disposed field set in Dispose.
        /// </summary>
        bool IDisposedProperty.IsDisposed
        {
            get { return base.IsDisposed; }
        }

        #endregion

        #region IGuiComponent methods
        /// <summary>
        /// default implementation of IGuiComponent interface
        /// initialize component with Interactionmanager
        /// </summary>
        /// <param name="manager"></param>
        public void Initialize(IGuiInteractionManager manager)
        {
            // Registering here is what lets ReceiveMessage get the initialize-data-control message
            // that sets up everything else.
            DbC.RequireParameterNotNull(this, manager);
            //set the interaction managers
            _InteractionManager = manager;
            //register the client at the interaction manager
            _InteractionManager.RegisterClient(this);
        }
        #endregion

        public IComparisonGuiPanel ComparisonGuiPanel
        {
            // Null when the hosted panel does not implement IComparisonGuiPanel; the
            // initialization code dereferences it, so the panel must implement it.
            get { return _CompareGuiPanel as IComparisonGuiPanel; }
        }

        #region Properties
        public CodiaDtmBridge DtmBridge
        {
            get { return _DtmBridge; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Order matters: the bridge is stored first, the invoke provider is set before DtmInfo is
        /// touched, the connection state is pushed once, and the state machine is started last,
        /// after the panel has its modes and localization.
        /// </summary>
        void OnGuiInitializeDataControlMessage(IGuiInitializeDataControlMessage msg)
        {
            DbC.RequireParameterNotNull(this, msg);

            // DtmBridge returns this field, so every later line needs the message to carry a
            // CodiaDtmBridge.
            _DtmBridge = msg.DtmBridge as CodiaDtmBridge;

            //Must be called before the DtmInfo is used
            _synchronizeInvoke.SetISynchronizeInvokeProvider(DtmBridge.DtmUserInterface.SynchronizeInvoke);

            _DtmInfo = _DtmBridge.DtmInfo;
            // Hooked here and unhooked in Dispose.
            _DtmInfo.ConnectionStateChanged += DtmInfo_ConnectionStateChanged;
            //force the initial update:
            UpdateConnectionState(DtmBridge.DtmInfo.ConnectionState);

            // Each mode flag defaults to false when its key is absent. Convert.ToBoolean on the
            // string accepts only True or False in any letter case, so a value such as yes or 1
            // raises FormatException, which is logged and reported through DbC.Fail; if that
            // returns, the flag stays false.
            bool enableOffline = false;
            if (DtmBridge.ControlPort.ModuleConfig.ContainsKey("EnableOffline"))
            {
                try
                {
                    enableOffline = Convert.ToBoolean(DtmBridge.ControlPort.ModuleConfig["EnableOffline"].ToString());
                }
                catch (FormatException)
                {
                    string errorMsg = String.Format("Invalid cast in Compare GUI module for attribute {0}. Expected value of type bool. Read value is {1}",
                        "EnableOffline", DtmBridge.ControlPort.ModuleConfig["EnableOffline"].ToString());
                    Log.Error(this, errorMsg);
                    DbC.Fail(this, errorMsg);
                }
            }

            // Parsed the same way as EnableOffline.
            bool enableOnline = false;
            if (DtmBridge.ControlPort.ModuleConfig.ContainsKey("EnableOnline"))
            {
                try
                {
                    enableOnline = Convert.ToBoolean(DtmBridge.ControlPort.ModuleConfig["EnableOnline"].ToString());
                }
                catch (FormatException)
                {
                    string errorMsg = String.Format("Invalid cast in Compare GUI module for attribute {0}. Expected value of type bool. Read value is {1}",
                        "EnableOnline", DtmBridge.ControlPort.ModuleConfig["EnableOnline"].ToString());
                    Log.Error(this, errorMsg);
                    DbC.Fail(this, errorMsg);
                }
            }

            // Parsed the same way as EnableOffline.
            bool enableFile = false;
            if (DtmBridge.ControlPort.ModuleConfig.ContainsKey("EnableFile"))
            {
                try
                {
                    enableFile = Convert.ToBoolean(DtmBridge.ControlPort.ModuleConfig["EnableFile"].ToString());
                }
                catch (FormatException)
                {
                    string errorMsg = String.Format("Invalid cast in Compare GUI module for attribute {0}. Expected value of type bool. Read value is {1}",
                        "EnableFile", DtmBridge.ControlPort.ModuleConfig["EnableFile"].ToString());
                    Log.Error(this, errorMsg);
                    DbC.Fail(this, errorMsg);
                }
            }

            ComparisonGuiPanel.SetCompareModes(enableOffline, enableOnline, enableFile);
            ComparisonGuiPanel.InitializeLocalization(DtmBridge.ResourceManager);

            InitializePresentation();
        }

        /// <summary>
        /// The cast of ControlPort to DtmUserInterfacePort throws InvalidCastException if the port
        /// has another type. The state machine gets the panel, the port and the function execution
        /// server and client, and it is stored on the port before the first signal is sent.
        /// </summary>
        private void InitializePresentation()
        {
            DbC.RequireMemberNotNull(this, DtmBridge);

            DtmUserInterfacePort port = (DtmUserInterfacePort)DtmBridge.ControlPort;

            // use 'real' GUI to initialize GUI State Machine
            _MainStateMachine = new MainStateMachine(ComparisonGuiPanel, port, DtmBridge.ServiceManager.FunctionExecutionService.Server, DtmBridge.ServiceManager.FunctionExecutionService.Client);
            port.MainStateMachine = _MainStateMachine;

            // start execution of GUI State Machine
            _MainStateMachine.SendAndExecuteSignal(new SignalContainer(0, this, StateMachine.StateMachineSignals.Signals.Module.MainStateMachine.InitializationCompleted));
        }

        /// <summary>
        /// When called off the control's thread, this re-posts itself through the bridge's
        /// SynchronizeInvoke and returns; the re-posted call runs it again and, once InvokeRequired
        /// is false, passes the state on to DtmInfo.UpdateConnectionState.
        /// </summary>
        private void UpdateConnectionState(DtmConnectionState connectionState)
        {
            if (base.InvokeRequired)
            {
                _DtmBridge.DtmUserInterface.SynchronizeInvoke.BeginInvoke(new UpdateConnectionStateHandler(UpdateConnectionState), new object[] { connectionState });
                return;
            }

            _DtmBridge.DtmInfo.UpdateConnectionState(connectionState);
        }

        /// <summary>
        /// Ignores events after Dispose or before DtmInfo is set, and otherwise reads the current
        /// state from DtmInfo.
        /// </summary>
        private void DtmInfo_ConnectionStateChanged(object sender, EventArgs args)
        {
            if (_disposed)
            {
                return;
            }

            if (_DtmInfo == null)
            {
                return;
            }

            UpdateConnectionState(_DtmInfo.ConnectionState);
        }

        /// <summary>
        /// Serves as the panel's ISynchronizeInvoke before the real one is known. Only BeginInvoke
        /// is supported; EndInvoke, Invoke and InvokeRequired throw NotSupportedException.
        /// </summary>
        private class SynchronizeInvokeWrapper : ISynchronizeInvoke
        {
            /// <summary>
            /// Holds each pending call as three entries in order: the tag string, the delegate and
            /// its argument array.
            /// </summary>
            private readonly Queue _queue;
            private ISynchronizeInvoke _provider;

            public SynchronizeInvokeWrapper()
            {
                _queue = new Queue();
            }

            /// <summary>
            /// Asserts that the provider is set only once. Under the queue lock it stores the
            /// provider and drains the queue three entries at a time, so earlier calls are posted
            /// before any new call can pass the lock. Example: two BeginInvoke calls made before
            /// this leave six entries, which are posted here as two calls in their original order.
            /// </summary>
            public void SetISynchronizeInvokeProvider(ISynchronizeInvoke synchronizeInvoke)
            {
                DbC.Assert(this, _provider == null, "Attempt to overwrite provider.");

                //Set the provider and work off the queue:
                lock (_queue.SyncRoot)
                {
                    _provider = synchronizeInvoke;
                    while (_queue.Count > 0)
                    {
                        string type = _queue.Dequeue() as string;
                        Delegate method = _queue.Dequeue() as Delegate;
                        object[] args = _queue.Dequeue() as object[];
                        DbC.Assert(this, type != null && type == "BeginInvoke", "Bad queueing of BeginInvoke");
                        _provider.BeginInvoke(method, args);
                    }
                }
            }

            /// <summary>
            /// Posts directly once a provider exists and queues the call otherwise; both paths take
            /// the same lock as the drain. Null is returned either way, so callers cannot wait on
            /// the result.
            /// </summary>
            IAsyncResult ISynchronizeInvoke.BeginInvoke(Delegate method, object[] args)
            {
                //Enqueue the calls until a provider has been set.
                //Use the queue object for syncrhonization:
                lock (_queue.SyncRoot)
                {
                    if (_provider != null)
                    {
                        _provider.BeginInvoke(method, args);
                    }
                    else
                    {
                        _queue.Enqueue("BeginInvoke");
                        _queue.Enqueue(method);
                        _queue.Enqueue(args);
                    }
                }

                //Unfortunately, we have to return something...
                return null;
            }

            object ISynchronizeInvoke.EndInvoke(IAsyncResult result)
            {
                throw new System.NotSupportedException();
            }

            object ISynchronizeInvoke.Invoke(Delegate method, object[] args)
            {
                throw new System.NotSupportedException();
            }

            bool ISynchronizeInvoke.InvokeRequired
            {
                get { throw new System.NotSupportedException(); }
            }
        }
        #endregion
    }
}
