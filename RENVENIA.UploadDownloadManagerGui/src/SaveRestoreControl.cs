/*
 * Hosts a two-step save/restore assistant for device data: a start page leads to a save page or a
 * restore page, each wrapping a panel, and the chosen page's action button runs a save or restore
 * sequence on the SaveRestoreController. Setup runs in a fixed order: the constructor builds the
 * dialogs and pages, Initialize registers with the interaction manager, and the data-control
 * message supplies the DTM bridge and then the controller. From then on the controller's dataset
 * raises updates that are copied into the pages on the UI thread. Each UI state change ends in
 * UpdatePageButtonState, which enables or disables the page buttons from the controller's function
 * state, file paths and message classification.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.Utils;
using System.Drawing;
using System.Diagnostics;

using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.CoDIA;
using ZenbeFen.Frameworks.GenericUI.DtmDataTypes;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;

using CoDIA.Infrastructure.Localization;
using CoDIA.Infrastructure.Logging;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Resources;
using CoDIA.BasicDataTypes;
using CoDIA.BasicDataTypes.Basic;
using CoDIA.Extension.EDDDataTypes;
using CoDIA.Extension.EDDDataTypes.List;
using CoDIA.Extension.EDDDataTypes.ListItem;
using CoDIA.Extension.EDDDataTypes.Visibility;

using RENVENIA.UploadDownloadManagerGui.RemakeControls;
using RENVENIA.UploadDownloadManagerGui.UserInterface;

using RENVENIA.UploadDownloadManager.Common;

namespace RENVENIA.UploadDownloadManagerGui
{
    /// <summary>
    /// The user control for saving and restoring device data.
    /// </summary>
    public class SaveRestoreControl: XtraUserControl, // DevExpress.XtraEditors
        IGuiControl, IGuiInteractionClient
    {
        #region constants

        /// <summary>
        /// File name of the last save target whose directory existed; only _SaveCase_FileHandling
        /// sets it, and SaveFileName exposes it.
        /// </summary>
        private string _DEHFileName = "";
        /// <summary>
        /// Directory of that same save target; SaveDirName exposes it. It stays empty until a save
        /// path with an existing directory has been seen.
        /// </summary>
        private string _DEHDirName  = "";
        /// <summary>
        /// Which page is active: undefined on the start page, save or restore once a start-page
        /// button was clicked. FileChooserCall and ExecuteActionHandler branch on it.
        /// </summary>
        private enum GUIStates {gs_Undefined, gs_Save, gs_Restore };
        /// <summary>
        /// The back button resets this to gs_Undefined, so an action click on a hidden page does
        /// nothing.
        /// </summary>
        private GUIStates _GUIState = GUIStates.gs_Undefined;
        #endregion

        #region private members
        /// <summary>
        /// Set by Initialize(IGuiInteractionManager); SendMessage requires it to be non-null.
        /// </summary>
        private IGuiInteractionManager _InteractionManager;

        /// <summary>
        /// Comes from the data-control message. Marshalling to the UI thread goes through its
        /// SynchronizeInvoke, so nothing that marshals may run before it is set.
        /// </summary>
        private CodiaDtmBridge _DtmBridge;

        /// <summary>
        /// Kept so Dispose can detach the connection-state handler. The handler returns early once
        /// this is null.
        /// </summary>
        private IDtmInfo _DtmInfo;

        /// <summary>
        /// Source of all dataset values, file paths and function state. Assigned in
        /// Initialize(SaveRestoreController) and cleared in Dispose.
        /// </summary>
        private SaveRestoreController _Controller;

        /// <summary>
        /// Recomputed by UpdatePageButtonState. When true, the page's action button closes the GUI
        /// instead of starting another save or restore.
        /// </summary>
        private bool _FunctionFinishedSucessfully;

        private RENVENIA.UploadDownloadManagerGui.RemakeControls.StartPage _StartPage = null;
        /// <summary>
        /// The save page is a RestorePage built with ActionType.Save around the SavePanel, so both
        /// flows share one page type.
        /// </summary>
        private RENVENIA.UploadDownloadManagerGui.RemakeControls.RestorePage _SavePage = null;
        private RENVENIA.UploadDownloadManagerGui.RemakeControls.RestorePage _RestorePage = null;
        private RENVENIA.UploadDownloadManagerGui.RemakeControls.RestorePanel _RestorePanel = null;
        private RENVENIA.UploadDownloadManagerGui.RemakeControls.SavePanel _SavePanel = null;
        /// <summary>
        /// Created in the constructor with fixed, shadowless super tips, and hidden and disposed in
        /// Dispose.
        /// </summary>
        private DevExpress.Utils.ToolTipController _ToolTipController;
        /// <summary>
        /// Latest info hint copied from the dynamic dataset; it is only stored here.
        /// </summary>
        private string _infoTextHint;

        /// <summary>
        /// Makes Dispose's cleanup run once even if Dispose(true) is called again.
        /// </summary>
        private bool _disposed;
        
        /// <summary>
        /// Guards controller_OnDeactivatePort so the dataset update handler is detached only once,
        /// whether the port deactivates first or Dispose runs first.
        /// </summary>
        private bool _isPortDeactivated;

        /// <summary>
        /// Both dialogs filter on *.deh and get their initial directory from the controller's
        /// constant dataset each time they open.
        /// </summary>
        private System.Windows.Forms.SaveFileDialog _SaveFileDialog;
        private System.Windows.Forms.OpenFileDialog _OpenFileDialog;

        #endregion

        /// <summary>
        /// Cached copies of the controller's dynamic dataset values.
        /// PublishNotificationEventHandler compares against these so setters run only when a value
        /// changed; -1 means no dataset selected.
        /// </summary>
        private CoDIA.Extension.EDDDataTypes.List.EnumItemsList _UDLDatasetList = null;
        private int                      _DatasetFile = -1;
        private int                      _DatasetDTM = -1;
        private ushort                   _DTMDatasetR = 0;
        private EnumItemsList            _DTMDatasetRList = null;
        private byte                     _DownloadMode = 0;
        private EnumItemsList            _DownloadModeList = null;

        #region properties

        #region UDL parameters

        /// <summary>
        /// The getter reads the restore page only, since the setter keeps both pages equal. Setting
        /// it refreshes the buttons because any value other than Normal disables the start buttons.
        /// </summary>
        internal RENVENIA.UploadDownloadManager.Common.InfoTextClassification UDLInfoClassification
        {
            get { return _RestorePage.UDLInfoClassification; }
            set
            {
                _SavePage.UDLInfoClassification = value;
                _RestorePage.UDLInfoClassification = value;
                UpdatePageButtonState();
            }
        }

        /// <summary>
        /// Reads from the restore page and writes to both pages. A null value is logged as fatal
        /// and left unapplied, so the pages keep their previous text.
        /// </summary>
        private string UDLInfo
        {
            get { return _RestorePage.UDLInfoText; }
            set
            {
                if(value != null)
                {
                    _RestorePage.UDLInfoText = value;
                    _SavePage.UDLInfoText = value;

                     // Writes each page's classification back to itself, which runs that page's
                     // classification setter again after the new text is in place.
                     _RestorePage.UDLInfoClassification = _RestorePage.UDLInfoClassification;
                     _SavePage.UDLInfoClassification = _SavePage.UDLInfoClassification;
                }
                else
                {
                    Log.Fatal(this, "Expected UDLInfo is not null");
                }
            }
        }

        /// <summary>
        /// Same pattern as UDLInfo: both pages receive the text, and a null is logged as fatal and
        /// ignored.
        /// </summary>
        private string UDLStatusDescription
        {
            get { return _RestorePage.UDLStatusText; }
            set
            {
                if (value != null)
                {
                    _RestorePage.UDLStatusText = value;
                    _SavePage.UDLStatusText = value;
                }
                else
                {
                    Log.Fatal(this, "Expected UDLStatusDescription is not null");
                }
            }
        }

        /// <summary>
        /// The setter reruns the SetDatasetTexts checks against the new list and the current file
        /// selection.
        /// </summary>
        private CoDIA.Extension.EDDDataTypes.List.EnumItemsList UDLDatasetList
        {
            get { return _UDLDatasetList; }
            set
            {
                _UDLDatasetList = value;
                SetDatasetTexts();
            }
        }

        /// <summary>
        /// Index into UDLDatasetList; -1 skips the check in SetDatasetTexts.
        /// </summary>
        private int DatasetFile
        {
            get { return _DatasetFile; }
            set
            {
                _DatasetFile = value;
                SetDatasetTexts();
            }
        }

        /// <summary>
        /// The setter always runs SetDatasetTexts, even when the same value is written again; the
        /// *_DatasetHandling methods rely on this.
        /// </summary>
        private int DatasetDTM
        {
            get { return _DatasetDTM; }
            set
            {
                _DatasetDTM = value;
                SetDatasetTexts();
            }
        }

        private ushort DTMDatasetR
        {
            get { return _DTMDatasetR; }
            set
            {
                _DTMDatasetR = value;
                // Pushes the new value into the restore panel's radio selector so it shows the
                // dataset the backend reports.
                _RestorePanel.DTMDatasetRadioEnum.SetEnumValue(value);
            }
        }

        private EnumItemsList DTMDatasetRList
        {
            get { return _DTMDatasetRList; }
            set
            {
                _DTMDatasetRList = value;
                // Rebuilds the radio selector's entries, localized through the bridge's resource
                // manager, so _DtmBridge must already be set.
                _RestorePanel.DTMDatasetRadioEnum.SetEnumList(value, _DtmBridge.ResourceManager);
            }
        }

        /// <summary>
        /// Only stored; the page shows the download mode through ShowDownloadMode set during
        /// localization.
        /// </summary>
        private byte DownloadMode
        {
            get { return _DownloadMode; }
            set
            {
                _DownloadMode = value;
            }
        }

        private EnumItemsList DownloadModeList
        {
            get { return _DownloadModeList; }
            set
            {
                _DownloadModeList = value;
            }
        }
        #endregion
        /// <summary>
        /// Validates the current file dataset selection. It sets no text itself: it requires that
        /// the list yields at most one item for DatasetFile, and that a single item is non-null.
        /// </summary>
        private void SetDatasetTexts()
        {
            // Nothing is checked until the list has arrived from the backend and a file dataset
            // index other than -1 is set.
            if(UDLDatasetList != null)
            {
                if(DatasetFile != -1)
                {
                    // DatasetFile is cast to UInt32 only after -1 is excluded, so a valid index
                    // keeps its value.
                    IEnumListItem[] li = _UDLDatasetList.GetItems((UInt32)DatasetFile);

                    // The contract fails when two or more items come back; zero items is accepted.
                    DbC.Require(this, li.Length <= 1, "There should only be one dataset selected in the file");

                    if(li.Length == 1)
                    {
                        DbC.RequireParameterNotNull(this, li[0]);
                    }
                }
            }
        }

        /// <summary>
        /// Empty until a save path with an existing directory has been processed by
        /// _SaveCase_FileHandling.
        /// </summary>
        public string SaveFileName
        {
            get { return _DEHFileName; }
        }

        public string SaveDirName
        {
            get { return _DEHDirName; }
        }
        #endregion

        #region constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public SaveRestoreControl()
        {
            // Creates the file dialogs and the control's size and scroll settings before anything
            // else.
            InitializeComponent();

            // No function has completed yet, so the action button starts a save or restore rather
            // than closing the GUI.
            _FunctionFinishedSucessfully = false;

            // Create the tooltip controller and assign it
            _ToolTipController = new DevExpress.Utils.ToolTipController();
            // The tooltip controller is configured here and released in Dispose.
            _ToolTipController.ShowShadow = false;
            _ToolTipController.ToolTipType = DevExpress.Utils.ToolTipType.SuperTip;
            _ToolTipController.ToolTipLocation = ToolTipLocation.Fixed;

            // Empty until the first dynamic update supplies a hint.
            _infoTextHint = String.Empty;

            _disposed = false;

            _isPortDeactivated = false;

            // Builds the pages and panels and wires their events. It runs last, so the page fields
            // stay null until the end of the constructor.
            InitializeComponent_UNUSED();
        }

        #endregion

        // Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            // Managed cleanup runs once, on an explicit dispose. base.Dispose is still called
            // every time.
            if (disposing && !_disposed)
            {
                // Detach from the controller first, then run the deactivate handler directly so
                // the dataset update handler is removed too. _Controller is still set at that
                // point, which the handler needs.
                if (_Controller != null)
                {
                    _Controller.OnDeactivatePort  -= new SaveRestoreController.DeactivatePortDelegate(controller_OnDeactivatePort);
                    // Does nothing if the port was already deactivated, because _isPortDeactivated
                    // is already true.
                    this.controller_OnDeactivatePort();
                    _Controller = null;
                }

                // Hide any visible hint before disposing the tooltip controller.
                if (_ToolTipController != null)
                {
                    _ToolTipController.HideHint();
                    _ToolTipController.Dispose();
                    _ToolTipController = null;
                }

                // The radio selector is reached through the panel, so both are checked before
                // unsubscribing the dataset selection handler.
                if(_RestorePanel != null && _RestorePanel.DTMDatasetRadioEnum != null)
                {
                    _RestorePanel.DTMDatasetRadioEnum.ValueChangedEvent -= new UploadDownloadManagerGui.UDMControl.RadioEnum.ValueChanged(DatasetSelectionEvent);
                }

                // After this, a late connection-state event finds _DtmInfo null and returns early.
                if(_DtmInfo != null)
                {
                    _DtmInfo.ConnectionStateChanged -= new EventHandler(DtmInfo_ConnectionStateChanged);
                    _DtmInfo = null;
                }

                // Each block removes handlers that InitializeComponent_UNUSED added, so the pages
                // and panels no longer call back into a disposed control.
                if (_StartPage != null)
                {
                    _StartPage.OnRestoreButtonClick -= new EventHandler(_StartPage_OnRestoreButtonClick);
                    _StartPage.OnSaveButtonClick -= new EventHandler(_StartPage_OnSaveButtonClick);
                }

                if (_RestorePage != null)
                {
                    _RestorePage.OnBackButtonClick -= new EventHandler(_SaveRestorePage_OnBackButtonClick);
                    _RestorePage.OnFileChooserButtonClick -= new EventHandler(_RestorePage_OnFileChooserButtonClick);
                }

                if (_SavePage != null)
                {
                    _SavePage.OnBackButtonClick -= new EventHandler(_SaveRestorePage_OnBackButtonClick);
                    _SavePage.OnFileChooserButtonClick -= new EventHandler(_SavePage_OnFileChooserButtonClick);
                }

                if (_RestorePanel != null)
                {
                    _RestorePanel.OnDownloadBeforeCheckChanged -= new EventHandler(_RestorePanel_OnDownloadBeforeCheckChanged);
                }

                if (_SavePanel != null)
                {
                    _SavePanel.OnUploadBeforeCheckChanged -= new EventHandler(_SavePanel_OnUploadBeforeCheckChanged);
                }

                // Set only after all detaching succeeded; DtmInfo_ConnectionStateChanged checks
                // it.
                _disposed = true;
            }

            // Always forwarded so the base control releases its own resources.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the panels first, because the save and restore pages receive them in their
        /// constructors. It also subscribes the panel, page and radio-selector events that Dispose
        /// later removes.
        /// </summary>
        private void InitializeComponent_UNUSED()
        {
            // create all RemakeControl-controls
            //
            this._SavePanel = new RENVENIA.UploadDownloadManagerGui.RemakeControls.SavePanel();
            // The restore panel owns the DTMDatasetRadioEnum whose changes are written back to the
            // device through DatasetSelectionEvent.
            this._RestorePanel = new RENVENIA.UploadDownloadManagerGui.RemakeControls.RestorePanel();
            // The start page is added last and stays visible, while both action pages start
            // hidden.
            this._StartPage = new RENVENIA.UploadDownloadManagerGui.RemakeControls.StartPage();
            // The save page reuses RestorePage with ActionType.Save and hosts the SavePanel.
            this._SavePage = new RENVENIA.UploadDownloadManagerGui.RemakeControls.RestorePage(this._SavePanel, RestorePage.ActionType.Save);
            // A change to the upload checkbox is sent to the controller and then refreshes the
            // save page.
            this._SavePanel.OnUploadBeforeCheckChanged += new EventHandler(this._SavePanel_OnUploadBeforeCheckChanged);
            // The restore page hosts the RestorePanel with ActionType.Restore.
            this._RestorePage = new RENVENIA.UploadDownloadManagerGui.RemakeControls.RestorePage(this._RestorePanel, RestorePage.ActionType.Restore);
            this._RestorePanel.OnDownloadBeforeCheckChanged +=new EventHandler(this._RestorePanel_OnDownloadBeforeCheckChanged);
            // A user's dataset choice in the radio selector goes straight to the controller
            // through DatasetSelectionEvent.
            this._RestorePanel.DTMDatasetRadioEnum.ValueChangedEvent += new UploadDownloadManagerGui.UDMControl.RadioEnum.ValueChanged(DatasetSelectionEvent);
            // Layout is suspended while the three pages are added and resumed without an immediate
            // layout pass.
            this.SuspendLayout();

            // SavePage
            //
            this._SavePage.Visible = false;
            // Both pages share the back handler, which returns to the start page.
            this._SavePage.OnBackButtonClick += new EventHandler(this._SaveRestorePage_OnBackButtonClick);
            this._SavePage.OnFileChooserButtonClick += new EventHandler(this._SavePage_OnFileChooserButtonClick);
            this._SavePage.OnActionButtonClick += new System.EventHandler(this.ExecuteActionHandler);
            // Each page's action button is routed to ExecuteActionHandler, which decides from
            // _GUIState and the finished flag what to run.
            this.Controls.Add(this._SavePage);

            // RestorePage
            //
            this._RestorePage.OnBackButtonClick += new EventHandler(this._SaveRestorePage_OnBackButtonClick);
            this._RestorePage.OnFileChooserButtonClick += new EventHandler(this._RestorePage_OnFileChooserButtonClick);
            this._RestorePage.OnActionButtonClick += new System.EventHandler(this.ExecuteActionHandler);
            // Hidden until the start page's restore button is clicked.
            this._RestorePage.Visible = false;
            this.Controls.Add(this._RestorePage);

            // StartPage
            //
            this._StartPage.OnSaveButtonClick += new EventHandler(this._StartPage_OnSaveButtonClick);
            this._StartPage.OnRestoreButtonClick += new EventHandler(this._StartPage_OnRestoreButtonClick);
            // The start page is the only visible page after construction.
            this.Controls.Add(this._StartPage);

            // Passing false defers the layout pass until the control is next laid out.
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Sets up the two *.deh file dialogs and the control's size. Scrollbars appear once the
        /// visible area is smaller than the 480 by 416 minimum.
        /// </summary>
        private void InitializeComponent()
        {
            // 
            // SaveFileDialog
            // 
            this._SaveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this._SaveFileDialog.Filter = "Device data files (*.deh)|*.deh";
            this._SaveFileDialog.DefaultExt = "deh";


           _OpenFileDialog = new System.Windows.Forms.OpenFileDialog();
            this._OpenFileDialog.Filter = "Device data files (*.deh)|*.deh";
            this._OpenFileDialog.DefaultExt = "deh";

            this.SuspendLayout();

            // SaveRestoreControl
            // 

            this.AutoScroll = true;
            this.AutoScrollMinSize = new System.Drawing.Size(480, 416);
            this.DockPadding.All = 16;
            this.Name = "SaveRestoreControl";
            this.Size = new System.Drawing.Size(496, 432);

            this.ResumeLayout(false);
        }

        #region methodes

        /// <summary>
        /// Loads all page and panel texts from the bridge's resource manager, sets default status
        /// and info texts, and shows or hides the download mode option from configuration.
        /// </summary>
        private void InitializeLocalization()
        {
            // From a non-UI thread the call is queued on the UI thread and returns at once, so the
            // caller continues before the texts are set.
            if (InvokeRequired)
            {
                _DtmBridge.DtmUserInterface.SynchronizeInvoke.BeginInvoke(new VoidDelegate(InitializeLocalization), new object[] { });
                return;
            }

            // _Controller must be assigned before this runs because ShowDownloadMode is read from
            // its configuration manager.
            IResourceManager rm = _DtmBridge.ResourceManager;
            _StartPage.InitializeLocalization(rm);
            _RestorePage.InitializeLocalization(rm);
            _RestorePanel.InitializeLocalization(rm);
            _SavePage.InitializeLocalization(rm);
            _SavePanel.InitializeLocalization(rm);

            // Default texts go through the properties, so both pages receive them and the
            // classification is re-applied.
            this.UDLStatusDescription = rm.GetString(SaveRestoreResources.res_DefaultValStatus);
            this.UDLInfo              = rm.GetString(SaveRestoreResources.res_DefaultValInformation);
            
            _RestorePanel.SetDatasetGroupboxText = rm.GetString(SaveRestoreResources.res_ActiveDatasetDTM);
            // Taken from configuration, so the restore panel shows the download mode choice only
            // when configured.
            _RestorePanel.ShowDownloadMode       = _Controller.ConfigurationManager.ShowDownloadMode;
        }

        /// <summary>
        /// Initializes the given user interface.
        /// </summary>
        /// <param name="manager">the interaction manager who manages the GUI</param>
        public void Initialize(IGuiInteractionManager manager)
        {
            // A null manager fails the contract before any state is changed.
            DbC.RequireParameterNotNull(this, manager);

            // The manager is stored first, so SendMessage can forward once registration is done.
            _InteractionManager = manager;
            // Registration lets the manager deliver messages through ReceiveMessage, including the
            // one that carries the DTM bridge.
            _InteractionManager.RegisterClient(this);
        }

        /// <summary>
        /// Second stage of setup. It takes the DTM bridge from the message, follows its connection
        /// state, and hands the controller from the control port to
        /// Initialize(SaveRestoreController).
        /// </summary>
        private void OnGuiInitializeDataControlMessage(IGuiInitializeDataControlMessage msg)
        {
            // A null message fails the contract before any member is touched.
            DbC.RequireParameterNotNull(this, msg);

            // The bridge is stored before anything else because Initialize(SaveRestoreController)
            // requires it and all UI-thread marshalling goes through it.
            _DtmBridge = msg.DtmBridge as CodiaDtmBridge;
            _DtmInfo = _DtmBridge.DtmInfo;
            // Subscribe before reading the current state, so a change that happens in between
            // still raises the handler.
            _DtmInfo.ConnectionStateChanged += new EventHandler(DtmInfo_ConnectionStateChanged);
            // Applies the current state once, because the event only reports later changes.
            UpdateConnectionState(_DtmBridge.DtmInfo.ConnectionState);

            // The controller is taken from the control port, which must be a DtmUserInterfacePort.
            Initialize((_DtmBridge.ControlPort as DtmUserInterfacePort).SaveRestoreController);
        }
        #endregion

        #region implementation of IGuiInteractionClient

        /// <summary>
        /// Forwards an outgoing message to the interaction manager. Both the message and the
        /// manager must be non-null.
        /// </summary>
        public void SendMessage(IGuiMessage message)
        {
            DbC.RequireParameterNotNull(this, message);
            DbC.RequireMemberNotNull(this, _InteractionManager);
            _InteractionManager.SendMessage(message);
        }

        /// <summary>
        /// Only an initialize-data-control message from another sender starts setup. Null messages,
        /// messages this control sent itself, and all other types are ignored.
        /// </summary>
        public void ReceiveMessage(IGuiMessage message)
        {
            if ((message != null) && (!Object.ReferenceEquals(message.Source, this)) &&
                (message is IGuiInitializeDataControlMessage))
            {
                // If the manager delivers this message more than once, setup runs again and the
                // event handlers are added again.
                OnGuiInitializeDataControlMessage(message as IGuiInitializeDataControlMessage);
            }
        }

        #endregion

        /// <summary>
        /// Gets called when a dynamic value is updated in the backend.
        /// </summary>
        private delegate void PublishNotificationDelegate();
        /// <summary>
        /// Runs whenever the controller's dataset reports an update. It copies each dynamic value
        /// that differs from the cached one into the matching property, so pages and checks refresh
        /// only for values that changed.
        /// </summary>
        private void PublishNotificationEventHandler()
        {
            // Dataset updates can arrive on another thread. The call is queued on the UI thread
            // and this invocation returns without touching controls.
            if (InvokeRequired)
            {
                Log.Trace(this, "Update from dynamic values -> Invoke required");
                // BeginInvoke does not wait, so the copy happens later on the UI thread.
                _DtmBridge.DtmUserInterface.SynchronizeInvoke.BeginInvoke(new PublishNotificationDelegate(PublishNotificationEventHandler), new Object[] {});
                return;
            }
            Log.Trace(this, "Update from dynamic values");

            // Status and info text are compared as strings, so an identical text from the backend
            // does not rewrite the pages.
            if (this.UDLStatusDescription != _Controller.Dataset.Dynamic.UDLStatusDescription)
            {
                this.UDLStatusDescription = _Controller.Dataset.Dynamic.UDLStatusDescription;
            }

            // A changed info text re-applies the current classification through the UDLInfo setter
            // before the classification itself is compared.
            if (this.UDLInfo != _Controller.Dataset.Dynamic.UDLInfo)
            {
                this.UDLInfo = _Controller.Dataset.Dynamic.UDLInfo;
            }

            if (this.UDLInfoClassification != _Controller.Dataset.Dynamic.UDLInfoClassification)
            {
                this.UDLInfoClassification = _Controller.Dataset.Dynamic.UDLInfoClassification;
            }

            // The hint goes straight into the field, since it has no property and no page to
            // update.
            if (_infoTextHint != _Controller.Dataset.Dynamic.UDLInfoHint)
            {
                _infoTextHint = _Controller.Dataset.Dynamic.UDLInfoHint;
            }

            // The list is copied before DatasetDTM and DatasetFile, so SetDatasetTexts already
            // checks the indices against the new list.
            if (this.UDLDatasetList != _Controller.Dataset.Dynamic.UDLDatasetList)
            {
                this.UDLDatasetList = _Controller.Dataset.Dynamic.UDLDatasetList;
            }

            if (this.DatasetDTM != _Controller.Dataset.Dynamic.DatasetDTM)
            {
                this.DatasetDTM = _Controller.Dataset.Dynamic.DatasetDTM;
            }

            if (this.DatasetFile != _Controller.Dataset.Dynamic.DatasetFile)
            {
                this.DatasetFile = _Controller.Dataset.Dynamic.DatasetFile;
            }

            if (this.DownloadMode != _Controller.Dataset.Dynamic.DownloadMode)
            {
                this.DownloadMode = _Controller.Dataset.Dynamic.DownloadMode;
            }

            if (this.DownloadModeList != _Controller.Dataset.Dynamic.DownloadModeList)
            {
                this.DownloadModeList = _Controller.Dataset.Dynamic.DownloadModeList;
            }

            // A new selection value is shown in the radio selector before its list is replaced; a
            // list change is applied after it.
            if (this.DTMDatasetR != _Controller.Dataset.Dynamic.DTMDatasetR)
            {
                this.DTMDatasetR = _Controller.Dataset.Dynamic.DTMDatasetR;
            }

            // Replacing the list rebuilds the radio entries through the bridge's resource manager.
            if (this.DTMDatasetRList != _Controller.Dataset.Dynamic.DTMDatasetRList)
            {
                this.DTMDatasetRList = _Controller.Dataset.Dynamic.DTMDatasetRList;
            }
        }

        /// <summary>
        /// Third setup stage. It needs _DtmBridge from the data-control message, stores the
        /// controller, loads localized texts, subscribes to dataset updates and to port
        /// deactivation.
        /// </summary>
        internal void Initialize(SaveRestoreController controller)
        {
            // Fails if called before OnGuiInitializeDataControlMessage has set the bridge.
            DbC.RequireMemberNotNull(this, _DtmBridge);

            // Assigned before localization because InitializeLocalization reads the controller's
            // configuration.
            _Controller = controller;

            // The update subscription and forced Update follow this, so on the UI thread the
            // localized default texts are in place before dynamic values overwrite them.
            InitializeLocalization();

            // register for dynamic value update
            _Controller.Dataset.OnUpdate += new SaveRestoreController.LocalDataset.UpdateDelegate(PublishNotificationEventHandler);

            // force update of local dynamic values
            _Controller.Dataset.Update();

            //register to the port
            _Controller.OnDeactivatePort += new SaveRestoreController.DeactivatePortDelegate(controller_OnDeactivatePort);
        }

        /// <summary>
        /// Detaches the dataset update handler once. It is called by the controller's deactivate
        /// event and directly from Dispose, and the flag turns the second call into a no-op.
        /// </summary>
        private void controller_OnDeactivatePort()
        {
            if (!_isPortDeactivated)
            {
                _isPortDeactivated = true;
                // Once removed, later dataset updates no longer touch this control's pages.
                _Controller.Dataset.OnUpdate -= new SaveRestoreController.LocalDataset.UpdateDelegate(PublishNotificationEventHandler);
            }
        }

        #region Dtm Connection state

        /// <summary>
        /// Ignores events after Dispose or after _DtmInfo was cleared, since the event may still be
        /// raised during teardown.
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
            // Passes the state as it is when the event is handled, not a copy from when it was
            // raised.
            UpdateConnectionState(_DtmInfo.ConnectionState);
        }

        private delegate void UpdateConnectionStateHandler(DtmConnectionState connectionState);

        /// <summary>
        /// Passes the given state to the bridge's DtmInfo.UpdateConnectionState on the UI thread.
        /// Calls from other threads are queued with the state captured in the argument array.
        /// </summary>
        private void UpdateConnectionState(DtmConnectionState connectionState)
        {
            if (InvokeRequired)
            {
                UpdateConnectionStateHandler dele = new UpdateConnectionStateHandler(UpdateConnectionState);
                _DtmBridge.DtmUserInterface.SynchronizeInvoke.BeginInvoke(dele, new object[] { connectionState });
                return;
            }
            // Runs only on the UI thread, after the InvokeRequired check.
            _DtmBridge.DtmInfo.UpdateConnectionState(connectionState);
        }
        #endregion

        /// <summary>
        /// Used to queue the parameterless methods InitializeLocalization and UpdatePageButtonState
        /// on the UI thread.
        /// </summary>
        private delegate void VoidDelegate();

        #region Dataset Parameters

        /// <summary>
        /// Called when the user picks a dataset in the restore panel's radio selector. The boxed
        /// value becomes a U16Value written to the device through the controller.
        /// </summary>
        private void DatasetSelectionEvent( CoDIAValue value)
        {
            // Convert.ToUInt16 throws OverflowException for values outside 0 to 65535 and
            // FormatException for non-numeric strings.
            U16Value v = new U16Value(Convert.ToUInt16(value.BoxedValue));

            // A null sequence context is passed, and the write is left to the controller's
            // sequence.
            _Controller.Sequence_WriteDatasetSelection(null, v);
        }

        #endregion

        #region sequences

        /// <summary>
        /// Resumable close routine driven by context.ExecutionPosition. At 0 it switches to the
        /// CoDIA thread, at 1 it cancels the running function request, and at 2 it logs the result
        /// and completes. Each wait returns early and the routine continues at the recorded
        /// position.
        /// </summary>
        private void Sequence_CloseGUI_Impl_6452ac89(SequenceContext context)
        {
            // A negative position means the sequence was never started; above 2 it has already run
            // to its end.
            if (context.ExecutionPosition < 0)
            {
                throw new CoDIA.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
            }
            // Marked running on every entry, including re-entries after a wait.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if (context.ExecutionPosition > 2)
            {
                throw new CoDIA.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
            }

            // Position 2 skips both requests and goes straight to evaluating the cancel result.
            if (context.ExecutionPosition != 2)
            {
                // Only the first entry switches threads; position 1 resumes directly at the cancel
                // request.
                if (context.ExecutionPosition == 0)
                {
                    Log.Debug(this, "Start to close the GUI...");
                    // The thread switch runs as a child sequence of this context.
                    _DtmBridge.ControlPort.Sequence_SwitchToCoDIAThread(
                                    context.NewChild());
                    context.Yield();
                    // When the child is still pending, WaitForResponse(1) is true and the routine
                    // returns, to be resumed at position 1.
                    if (context.WaitForResponse(1))
                    {
                        return;
                    }
                    // Reached when the child already answered, so execution falls through to the
                    // cancel step in the same call.
                    context.BreakAfterYield = true;
                }

                // Cancels the request identified by this context for the control port's function
                // instance.
                _DtmBridge.ServiceManager.FunctionExecutionService.Server.CancelRequest(
                    context.RequestIdentifier,
                    _DtmBridge.ControlPort.FunctionData.FunctionInstanceHandle);
                context.Yield();
                // Pending cancel responses suspend the routine until it is resumed at position 2.
                if (context.WaitForResponse(2))
                {
                    return;
                }
                context.BreakAfterYield = true;
            }

            // The outcome only changes the log line; the sequence completes either way.
            if (context.ExecutionResult.Result.IsSuccessful())
            {
                Log.Debug(this, "The GUI is closing...");
            }
            else
            {
                Log.Debug(this, "The GUI cannot be closed!", context.ExecutionResult.Result.ResponseCode);
            }
            Log.Debug(this, "The GUI is closed.");
            // Set only after the result is logged, so a watcher of the state sees the final log
            // first.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Completed;
        }

        /// <summary>
        /// Runs the close routine detached from the caller's synchronization.
        /// </summary>
        [global::CoDIA.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFoundAttribute(CoDIA.Infrastructure.AsynchronousExecution.SequenceSynchronizationType.Detached)]
        private void Sequence_CloseGUI_Proxy_6452ac89(SequenceContext context)
        {
            // The close routine takes no parameters, so the array is read and not passed on.
            object[] parameters = context.SequenceParameters;
            Sequence_CloseGUI_Impl_6452ac89(context);
        }

        /// <summary>
        /// Starts the close routine. A null context gets a fresh one, while a disposed context
        /// throws ObjectDisposedException before anything runs.
        /// </summary>
        private void Sequence_CloseGUI(SequenceContext context)
        {
            // The proxy, not the routine itself, is registered as the sequence function.
            CoDIA.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction fun = new CoDIA.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(this.Sequence_CloseGUI_Proxy_6452ac89);
            if (context == null)
            {
            	context = new SequenceContext();
            }
            if (context.IsDisposed())
            {
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            // The context records which function the coroutine runner must call and resume.
            context.ContextInformation.SequenceFunction = fun;
            object[] parameters = new object[0];
            // Called with an empty parameter array, matching the parameterless routine.
            CoDIA.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, parameters);
        }

        #endregion sequences

        /// <summary>
        /// Handle UI changes needed in case a new DEH-file-path 
        /// is defined as result of a restore.
        /// </summary>
        private void _RestoreCase_FileHandling()
        {
            // An empty restore path skips the file check, but the buttons are still refreshed
            // below.
            if (!_Controller.Dataset.Constant.FullPath_Restore.Equals(string.Empty))
            {
                // The page shows the path only when the file actually exists, so a stale path from
                // an earlier session is not displayed.
                System.IO.FileInfo fileInfo = new System.IO.FileInfo(_Controller.Dataset.Constant.FullPath_Restore);

                if (fileInfo != null)
                {
                    if (fileInfo.Exists)
                    {
                        _RestorePage.SetDehFileName(_Controller.Dataset.Constant.FullPath_Restore);
                    }
                }
            }

            // Runs in all cases, so the restore start button follows the current path, function
            // state and classification.
            UpdatePageButtonState();
        }

        /// <summary>
        /// Handle UI changes in case of restore DTM-datasetR
        /// is defined as result of a restore.
        /// </summary>
        private void _RestoreCase_DatasetHandling()
        {
            // do not leave datasetR selection unchanged
            if (_Controller.SaveAllParameters)
            {
                // Writing DatasetDTM back to itself only reruns SetDatasetTexts; the value does
                // not change.
                int datasetDTM = this.DatasetDTM;
                this.DatasetDTM = datasetDTM;
            }

            // Sends the restore page's file and directory name to the controller with a fresh
            // context each time.
            _Controller.Sequence_SetLoadFilePath(new SequenceContext(), _RestorePage.RestoreFileName, _RestorePage.RestoreDirName);
        }

        /// <summary>
        /// Handle UI changes needed in case a new DEH-file is defined 
        /// as result of a save to file.
        /// </summary>
        private void _SaveCase_FileHandling()
        {
            // Empty save paths leave the page, file name and directory fields as they were.
            if (!_Controller.Dataset.Constant.FullPath_Save.Equals(string.Empty))
            {
                // Only the target directory has to exist, so a file that has not been written yet
                // is still shown on the save page.
                System.IO.DirectoryInfo dirInfo = new System.IO.DirectoryInfo(_Controller.Dataset.Constant.DirectoryName_Save);

                if (dirInfo != null)
                {
                    if (dirInfo.Exists)
                    {
                        _SavePage.SetDehFileName(_Controller.Dataset.Constant.FullPath_Save);
                        // These two fields back SaveFileName and SaveDirName.
                        this._DEHFileName = _Controller.Dataset.Constant.FileName_Save;
                        this._DEHDirName = _Controller.Dataset.Constant.DirectoryName_Save;
                    }
                }
            }
        }

        /// <summary>
        /// Handle UI changes in case of save DTM-datasetR
        /// </summary>
        private void _SaveCase_DatasetHandling()
        {
            // do not leave datasetR selection unchanged
            if (_Controller.SaveAllParameters)
            {
                // With SaveAllParameters the selection briefly becomes 0 and then returns, so
                // SetDatasetTexts runs once for each value. For example 3 is written as 0 then 3
                // and ends at 3.
                int datasetDTM = this.DatasetDTM;
                this.DatasetDTM = 0;
                this.DatasetDTM = datasetDTM;
            }
            else
            {
                // Without SaveAllParameters the current value is written once, running
                // SetDatasetTexts a single time.
                int datasetDTM = this.DatasetDTM;
                this.DatasetDTM = datasetDTM;
            }
        }

        #region events

        /// <summary>
        /// Switches from the start page to the save page, ticks the upload checkbox and runs the
        /// save checks.
        /// </summary>
        private void _StartPage_OnSaveButtonClick(object sender, EventArgs e)
        {
            // Set before the page switch so every later handler sees the save state.
            this._GUIState = GUIStates.gs_Save;

            // Suspending layout makes both visibility changes take effect in one layout pass.
            this.SuspendLayout();

            this._StartPage.Visible        = false;
            this._SavePage.Visible = true;

            this.ResumeLayout(true);

            // Ticks the upload option every time the save page is opened.
            this._SavePanel.CheckBoxUpload = true;

            // Refreshes file name, dataset checks and buttons for the save page.
            SaveInitCheck();
        }

        /// <summary>
        /// Same flow for restore: show the restore page, tick the download option, run the restore
        /// checks.
        /// </summary>
        private void _StartPage_OnRestoreButtonClick(object sender, EventArgs e)
        {
            // ExecuteActionHandler will now run Sequence_Restore when the action button is
            // clicked.
            this._GUIState = GUIStates.gs_Restore;

            this.SuspendLayout();

            this._StartPage.Visible = false;
            this._SavePage.Visible = false;
            this._RestorePage.Visible = true;

            this.ResumeLayout(true);

            // Ticks the download option every time the restore page is opened.
            this._RestorePanel.CheckBoxDownload = true;

            // This also sends the restore file path to the controller through
            // _RestoreCase_DatasetHandling.
            RestoreInitCheck();
        }

        /// <summary>
        /// Shared by both pages: returns to the start page and resets the controller's function
        /// state.
        /// </summary>
        private void _SaveRestorePage_OnBackButtonClick(object sender, EventArgs e)
        {
            // With the undefined state, the file chooser and the action handler do nothing until a
            // start-page button is clicked.
            this._GUIState = GUIStates.gs_Undefined;
            // Back on the start page the finished function is over: the next one can start.
            _Controller.CurrentFunctionState = SaveRestoreController.FunctionState.Ready;

            // The button state is not refreshed here; it is recomputed when a start-page button
            // leads to SaveInitCheck or RestoreInitCheck.
            this.SuspendLayout();

            this._StartPage.Visible   = true;
            this._SavePage.Visible = false;
            this._RestorePage.Visible = false;

            this.ResumeLayout(true);
        }

        /// <summary>
        /// Lets the user pick a restore file, then reruns the restore checks so the new path
        /// reaches the controller.
        /// </summary>
        private void _RestorePage_OnFileChooserButtonClick(object sender, EventArgs e)
        {
            // _GUIState is gs_Restore here, so FileChooserCall opens the open-file dialog.
            FileChooserCall();

            RestoreInitCheck();
        }

        /// <summary>
        /// Lets the user pick a save target, then reruns the save checks so the file and directory
        /// fields update.
        /// </summary>
        private void _SavePage_OnFileChooserButtonClick(object sender, EventArgs e)
        {
            FileChooserCall();

            SaveInitCheck();
        }

        /// <summary>
        /// Sends the new upload choice to the controller with download off, then refreshes the save
        /// page.
        /// </summary>
        private void _SavePanel_OnUploadBeforeCheckChanged(object sender, EventArgs e)
        {
            // Arguments are upload then download; the save flow sets only the upload flag.
            _Controller.Sequence_SetUploadDownloadRequired(null, _SavePanel.CheckBoxUpload, false);

            SaveInitCheck();
        }

        /// <summary>
        /// Mirror of the upload handler: upload is passed as false, download as the checkbox value.
        /// </summary>
        private void _RestorePanel_OnDownloadBeforeCheckChanged(object sender, EventArgs e)
        {
            _Controller.Sequence_SetUploadDownloadRequired(null, false, _RestorePanel.CheckBoxDownload);

            RestoreInitCheck();
        }

        #region Helper Methods

        /// <summary>
        /// Run order matters: the file step fills the save path fields, the dataset step reruns the
        /// dataset checks, and the button step then sees the final path and state.
        /// </summary>
        private void SaveInitCheck()
        {
            // Make necessary UI updates
            _SaveCase_FileHandling();
            // Runs the dataset checks after the save path has been applied.
            _SaveCase_DatasetHandling();
            // Runs last so the start button sees the save path set by the file step.
            UpdatePageButtonState();
        }

        /// <summary>
        /// Restore counterpart of SaveInitCheck. The file step already refreshes the buttons once,
        /// and they are refreshed again after the load path is sent.
        /// </summary>
        private void RestoreInitCheck()
        {
            // Make necessary UI updates
            _RestoreCase_FileHandling();
            // Sends the chosen restore file to the controller before the final button refresh.
            _RestoreCase_DatasetHandling();
            UpdatePageButtonState();
        }

        /// <summary>
        /// Opens the save or open dialog for the active page. A confirmed choice is split into file
        /// name, directory and full path on the controller's constant dataset. On OK or cancel the
        /// page then shows the stored path if its directory exists.
        /// </summary>
        private void FileChooserCall()
        {
            string szName;

            // Stays null when no path is stored, in which case the page is not updated.
            System.IO.FileInfo fileInfo = null;

            // With gs_Undefined neither dialog opens, and only the buttons are refreshed.
            if(this._GUIState == GUIStates.gs_Save)
            {
                // The filter is set again on each call, so it is *.deh whenever the dialog opens.
                this._SaveFileDialog.Filter = "Device data files (*.deh)|*.deh";
                // Pre-fills the dialog with the last save target from the controller.
                this._SaveFileDialog.FileName        = _Controller.Dataset.Constant.FileName_Save;
                this._SaveFileDialog.InitialDirectory = _Controller.Dataset.Constant.DirectoryName_Save;
                // RestoreDirectory puts the process's current directory back after the dialog
                // closes.
                this._SaveFileDialog.RestoreDirectory = true;

                // Only OK changes the stored save path; cancel keeps the previous one.
                if (this._SaveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    szName = this._SaveFileDialog.FileName;

                    // Splits at the last separator. For a chosen path such as C:\data\dev.deh, sep
                    // is 7, giving dev.deh and C:\data.
                    int sep = szName.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
                    // All three fields are written together, so the file name, directory and full
                    // path stay consistent.
                    _Controller.Dataset.Constant.FileName_Save = szName.Substring(sep + 1);
                    _Controller.Dataset.Constant.DirectoryName_Save = szName.Substring(0, sep);
                    // The full path is stored exactly as the dialog returned it.
                    _Controller.Dataset.Constant.FullPath_Save = szName;

                    if (!_Controller.Dataset.Constant.FullPath_Save.Equals(string.Empty))
                    {
                        fileInfo = new System.IO.FileInfo(_Controller.Dataset.Constant.FullPath_Save);
                    }
                }
                else
                {
                    // After a cancel the previously stored path, if any, is checked and shown
                    // again.
                    if (!_Controller.Dataset.Constant.FullPath_Save.Equals(string.Empty))
                    {
                        fileInfo = new System.IO.FileInfo(_Controller.Dataset.Constant.FullPath_Save);
                    }
                }

                // Directory, not file, existence decides, so a new save target can be shown before
                // it exists.
                if (fileInfo != null)
                {
                    if (fileInfo.Directory.Exists)
                    {
                        _SavePage.SetDehFileName(_Controller.Dataset.Constant.FullPath_Save);
                    }
                }
            }
            else if (this._GUIState == GUIStates.gs_Restore)
            {
                // The open dialog gets no file name preset, only the last restore directory.
                _OpenFileDialog.Filter = "Device data files (*.deh)|*.deh";
                // Starts in the directory of the last restore file, or the dialog's default when
                // that is empty.
                _OpenFileDialog.InitialDirectory = _Controller.Dataset.Constant.DirectoryName_Restore;
                _OpenFileDialog.RestoreDirectory = true;

                // A confirmed choice is shown at once and then stored on the controller.
                if (this._OpenFileDialog.ShowDialog() == DialogResult.OK)
                {
                    szName = this._OpenFileDialog.FileName;

                    // Shown before the split, so the page updates even before the controller
                    // fields are written.
                    _RestorePage.SetDehFileName(szName);

                    // Same split as the save branch: the text after the last separator is the file
                    // name, and the text before it is the directory.
                    int sep = szName.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
                    _Controller.Dataset.Constant.FileName_Restore = szName.Substring(sep + 1);
                    _Controller.Dataset.Constant.DirectoryName_Restore = szName.Substring(0, sep);
                    _Controller.Dataset.Constant.FullPath_Restore = szName;

                    if (!_Controller.Dataset.Constant.FullPath_Restore.Equals(string.Empty))
                    {
                        fileInfo = new System.IO.FileInfo(_Controller.Dataset.Constant.FullPath_Restore);
                    }
                }
                else
                {
                    // A cancel keeps the previous restore path and only re-shows it below.
                    if (!_Controller.Dataset.Constant.FullPath_Restore.Equals(string.Empty))
                    {
                        fileInfo = new System.IO.FileInfo(_Controller.Dataset.Constant.FullPath_Restore);
                    }
                }

                // As for save, the restore path is shown when its directory exists; the file
                // itself is checked later in _RestoreCase_FileHandling.
                if (fileInfo != null)
                {
                    if (fileInfo.Directory.Exists)
                    {
                        _RestorePage.SetDehFileName(_Controller.Dataset.Constant.FullPath_Restore);
                    }
                }
            }

            // Make necessary UI updates
            UpdatePageButtonState();
        }

        /// <summary>
        /// Handles the action button on both pages. After a successful run with the finish button
        /// enabled it closes the GUI; otherwise it starts save or restore by _GUIState, and in the
        /// undefined state it does nothing.
        /// </summary>
        private void ExecuteActionHandler(object sender, EventArgs args)
        {
            // Set only by UpdatePageButtonState, when the state is FinishedSuccess and the
            // configuration enables the finish button.
            if (this._FunctionFinishedSucessfully)
            {
                // A null context makes Sequence_CloseGUI create a new one.
                Sequence_CloseGUI(null);
                return;
            }
            
            // This control is passed to the controller's sequence, which can read SaveFileName and
            // SaveDirName through it.
            if (this._GUIState == GUIStates.gs_Save)
            {
                // Passes a null context, leaving context creation to the controller.
                _Controller.Sequence_Save(null, this);
            }
            else if (this._GUIState == GUIStates.gs_Restore)
            {
                // Same call pattern for restore, also with this control as the second argument.
                _Controller.Sequence_Restore(null, this);
            }
        }

        /// <summary>
        /// Recomputes every page button from the controller state. Called from the UI thread or
        /// marshalled onto it, and the classification setter also calls it, so it runs often.
        /// </summary>
        public void UpdatePageButtonState()
        {
            // Queued on the UI thread when called from elsewhere; that call returns without
            // changing any buttons.
            if (InvokeRequired)
            {
                // BeginInvoke does not wait, so the buttons change later on the UI thread.
                this._DtmBridge.DtmUserInterface.SynchronizeInvoke.BeginInvoke(new VoidDelegate(UpdatePageButtonState), new object[] {});
                return;
            }
            //Start or restore or save is executed => no page change, back button, file chooser allowed
            bool executeSaveRestorState = _Controller.CurrentFunctionState == SaveRestoreController.FunctionState.Started
                || (_Controller.CurrentFunctionState == SaveRestoreController.FunctionState.FinishedSuccess && _Controller.ConfigurationManager.EnableFinishButton == false);
            // After a success the enabled finish (start) button closes the assistant.
            _FunctionFinishedSucessfully = _Controller.CurrentFunctionState == SaveRestoreController.FunctionState.FinishedSuccess && _Controller.ConfigurationManager.EnableFinishButton;
            // An empty save path keeps the save start button disabled, and an empty restore path
            // does the same for restore.
            bool noSaveFilePath = _Controller.Dataset.Constant.FullPath_Save.Equals(string.Empty);
            bool noRestoreFilePath = _Controller.Dataset.Constant.FullPath_Restore.Equals(string.Empty);

            // Any classification other than Normal counts as caution. For example, a warning while
            // Started stays true disables both start buttons.
            bool isCautionStateActive = UDLInfoClassification != InfoTextClassification.Normal;

            //Information message with level "caution" is active => start button must be deactivated
            _SavePage.EnableStartButton(!executeSaveRestorState && !noSaveFilePath && !isCautionStateActive);
            // Back and file buttons depend only on whether a function is running or finished
            // without a finish button. Example: Started with a path and Normal classification
            // leaves start, back and file all disabled.
            _SavePage.EnableBackButton(!executeSaveRestorState);
            _SavePage.EnableFileButton(!executeSaveRestorState);
            // Restore gets the same rules with the restore path. After FinishedSuccess with the
            // finish button enabled, all three are enabled and start then closes the GUI.
            _RestorePage.EnableStartButton(!executeSaveRestorState && !noRestoreFilePath && !isCautionStateActive);
            _RestorePage.EnableBackButton(!executeSaveRestorState);
            _RestorePage.EnableFileButton(!executeSaveRestorState);
        }
        #endregion

        #endregion events

        #region IGuiControl Membres

        /// <summary>
        /// Explicit IGuiControl members forward to the matching Control members of this control.
        /// </summary>
        string IGuiControl.Name
        {
            get
            {
                return Name;
            }
            set
            {
                Name = value;
            }
        }

        /// <summary>
        /// Setting Enabled through the interface changes the control's own Enabled, including for
        /// its child pages.
        /// </summary>
        bool IGuiControl.Enabled
        {
            get
            {
                return Enabled;
            }
            set
            {
                Enabled = value;
            }
        }

        /// <summary>
        /// Visibility set through the interface is the control's own Visible, not that of any
        /// single page.
        /// </summary>
        bool IGuiControl.Visible
        {
            get
            {
                return Visible;
            }
            set
            {
                Visible = value;
            }
        }

        /// <summary>
        /// Handlers added through the interface subscribe to the control's own Click event, so
        /// removing them through either route works.
        /// </summary>
        event EventHandler IGuiControl.Click
        {
            add
            {
                Click += value;
            }
            remove
            {
                Click -= value;
            }
        }

        /// <summary>
        /// Forwards subscription to the control's EnabledChanged event.
        /// </summary>
        event EventHandler IGuiControl.EnabledChanged
        {
            add
            {
                EnabledChanged += value;
            }
            remove
            {
                EnabledChanged -= value;
            }
        }

        /// <summary>
        /// Forwards subscription to the control's VisibleChanged event.
        /// </summary>
        event EventHandler IGuiControl.VisibleChanged
        {
            add
            {
                VisibleChanged += value;
            }
            remove
            {
                VisibleChanged -= value;
            }
        }

        #endregion

        #region IDisposedProperty Membres

        /// <summary>
        /// Reports the base control's IsDisposed, which is separate from the _disposed flag used in
        /// Dispose.
        /// </summary>
        bool IDisposedProperty.IsDisposed
        {
            get
            {
                return IsDisposed;
            }
        }

        #endregion
    }
}
