/*
 * Hosts a caller-supplied child panel inside a save or restore page. The page shows the chosen
 * file, two read-only status lines and Back, Start and file-chooser buttons. The constructor
 * places the child panel and sets hard-coded restore captions, and InitializeLocalization later
 * replaces every caption with resource strings chosen by the same ActionType. Button clicks are
 * re-raised as the page's own internal events with the page as sender. The parent drives the
 * page's state through SetDehFileName, the Enable methods and the status properties. UDLInfoText
 * and UDLInfoClassification share _UDLInfoClassification, so the info line's error text, icon and
 * colour follow the current classification.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Localization;
using DevExpress.XtraEditors;
using RENVENIA.UploadDownloadManager.Common;


namespace RENVENIA.UploadDownloadManagerGui.RemakeControls
{
    /// <summary>
    /// A panel which allows the user to select a save destination.
    /// </summary>
    public class RestorePage : XtraUserControl
    {
        #region Controls

        private System.Windows.Forms.Label labelSaveFileAs;
        private System.Windows.Forms.Label labelFileName;
        private DevExpress.XtraEditors.SimpleButton buttonSaveAs;
        private DevExpress.XtraEditors.SimpleButton buttonBack;
        private DevExpress.XtraEditors.SimpleButton buttonStartAction;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        /// <summary>
        /// Info line inside groupControl1, read and written through UDLInfoText and decorated by
        /// UDLInfoClassification.
        /// </summary>
        private DevExpress.XtraEditors.TextEdit textEdit1;
        private DevExpress.XtraEditors.GroupControl groupControlMain;
        private DevExpress.XtraEditors.GroupControl groupControlDeviceStatus;
        /// <summary>
        /// Device status line inside groupControlDeviceStatus, read and written through
        /// UDLStatusText; its disabled fore colour is set to ControlText so the read-only text
        /// stays readable.
        /// </summary>
        private DevExpress.XtraEditors.TextEdit textEdit2;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        #endregion

        #region Construction

        /// <summary>
        /// Creates an instance of a file panel.
        /// </summary>
        /// <param name="childPanel">The panel which can be added, containing additional functionality.</param>
        public RestorePage(XtraUserControl childPanel, ActionType actionType)
        {
            // Must run first, because groupControlMain and every label and button are only created
            // inside InitializeComponent.
            InitializeComponent();

            this.SuspendLayout();

            this.groupControlMain.Controls.Add(childPanel);

            childPanel.Location = new Point(8, 100);
            // The child is sized from the group so it fills the band between the file-name row and
            // the status group. With the designer size 816x528 it becomes 800x260 at y=100, ending
            // at y=360, just above groupControl1 at y=368.
            childPanel.Size = new Size(this.groupControlMain.Width - 16, groupControlMain.Height - 268);

            this.ResumeLayout();

            // Kept so InitializeLocalization can later pick the matching resource strings.
            _ActionType = actionType;

            // Save captions already come from InitializeComponent, so only Restore needs
            // overriding here.
            if (actionType == ActionType.Restore)
            {
                labelSaveFileAs.Text = "Restore from file";
                buttonSaveAs.Text = "Restore from...";
                groupControl1.Text = "Status of Restore from file";
                groupControlMain.Text = "Restore from file";
            }

            // Start stays disabled until the parent calls EnableStartButton, for example once a
            // file has been chosen.
            this.buttonStartAction.Enabled = false;

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion


        #region Localization

        // called from main app to localize panel contents
        internal void InitializeLocalization(IResourceManager resourceManager)
        {
            // localizable texts
            buttonBack.Text = resourceManager.GetString(SaveRestoreResources.res_StringTokenBack);
            // These captions overwrite the ones set in the constructor and designer, so this must
            // be called after construction.
            buttonStartAction.Text = resourceManager.GetString(SaveRestoreResources.res_StringTokenStart);
            groupControlDeviceStatus.Text = resourceManager.GetString(SaveRestoreResources.res_StringTokenStatus);
            // Any ActionType other than Restore takes the save captions in the else branch.
            if (_ActionType == ActionType.Restore)
            {
                labelSaveFileAs.Text = resourceManager.GetString(SaveRestoreResources.res_LoadData);
                buttonSaveAs.Text = resourceManager.GetString(SaveRestoreResources.res_StringTokenRestoreFrom);
                groupControl1.Text = resourceManager.GetString(SaveRestoreResources.res_Status_Restore);
                groupControlMain.Text = resourceManager.GetString(SaveRestoreResources.res_LoadData);
            }
            else
            {
                labelSaveFileAs.Text = resourceManager.GetString(SaveRestoreResources.res_StringTokenSaveFileAs);
                buttonSaveAs.Text = resourceManager.GetString(SaveRestoreResources.res_StringTokenSaveAs);
                groupControl1.Text = resourceManager.GetString(SaveRestoreResources.res_Status_Save);
                groupControlMain.Text = resourceManager.GetString(SaveRestoreResources.res_SaveData);
            }
        }

        #endregion


        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelSaveFileAs = new System.Windows.Forms.Label();
            this.labelFileName = new System.Windows.Forms.Label();
            this.buttonSaveAs = new DevExpress.XtraEditors.SimpleButton();
            this.buttonBack = new DevExpress.XtraEditors.SimpleButton();
            this.buttonStartAction = new DevExpress.XtraEditors.SimpleButton();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.textEdit1 = new DevExpress.XtraEditors.TextEdit();
            this.groupControlMain = new DevExpress.XtraEditors.GroupControl();
            this.groupControlDeviceStatus = new DevExpress.XtraEditors.GroupControl();
            this.textEdit2 = new DevExpress.XtraEditors.TextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlMain)).BeginInit();
            this.groupControlMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlDeviceStatus)).BeginInit();
            this.groupControlDeviceStatus.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit2.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelSaveFileAs
            // 
            this.labelSaveFileAs.Location = new System.Drawing.Point(8, 32);
            this.labelSaveFileAs.Name = "labelSaveFileAs";
            this.labelSaveFileAs.TabIndex = 0;
            this.labelSaveFileAs.Text = "Save file as";
            this.labelSaveFileAs.Size = new System.Drawing.Size(672, 32);
            // 
            // labelFileName
            // 
            this.labelFileName.Location = new System.Drawing.Point(8, 64);
            this.labelFileName.Name = "labelFileName";
            this.labelFileName.Size = new System.Drawing.Size(672, 32);
            this.labelFileName.TabIndex = 1;
            this.labelFileName.Text = "";
            // 
            // buttonSaveAs
            // 
            this.buttonSaveAs.Location = new System.Drawing.Point(704, 56);
            this.buttonSaveAs.Name = "buttonSaveAs";
            this.buttonSaveAs.Size = new System.Drawing.Size(104, 23);
            this.buttonSaveAs.TabIndex = 2;
            this.buttonSaveAs.Text = "Save as...";
            this.buttonSaveAs.Click += new System.EventHandler(this.buttonSaveAs_Click);
            // 
            // buttonBack
            // 
            this.buttonBack.Location = new System.Drawing.Point(592, 496);
            this.buttonBack.Name = "buttonBack";
            this.buttonBack.Size = new System.Drawing.Size(104, 23);
            this.buttonBack.TabIndex = 3;
            this.buttonBack.Text = "Back";
            this.buttonBack.Click += new System.EventHandler(this.buttonBack_Click);
            // 
            // buttonStartAction
            // 
            this.buttonStartAction.Location = new System.Drawing.Point(704, 496);
            this.buttonStartAction.Name = "buttonStartAction";
            this.buttonStartAction.Size = new System.Drawing.Size(104, 23);
            this.buttonStartAction.TabIndex = 4;
            this.buttonStartAction.Text = "Start";
            this.buttonStartAction.Click += new System.EventHandler(this.buttonStartAction_Click);
            // 
            // groupControl1
            // 
            this.groupControl1.Controls.Add(this.textEdit1);
            this.groupControl1.Location = new System.Drawing.Point(8, 368);
            this.groupControl1.Name = "groupControl1";
            this.groupControl1.Size = new System.Drawing.Size(800, 50);
            this.groupControl1.TabIndex = 5;
            this.groupControl1.Text = "Status of Save to file";
            // 
            // textEdit1
            // 
            this.textEdit1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.textEdit1.Location = new System.Drawing.Point(8, 24);
            this.textEdit1.Name = "textEdit1";
            this.textEdit1.Size = new System.Drawing.Size(784, 20);
            this.textEdit1.TabIndex = 0;
            this.textEdit1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.textEdit1.Enabled = false;
            // 
            // groupControlMain
            // 
            this.groupControlMain.Controls.Add(this.groupControlDeviceStatus);
            this.groupControlMain.Controls.Add(this.labelSaveFileAs);
            this.groupControlMain.Controls.Add(this.labelFileName);
            this.groupControlMain.Controls.Add(this.buttonSaveAs);
            this.groupControlMain.Controls.Add(this.buttonStartAction);
            this.groupControlMain.Controls.Add(this.groupControl1);
            this.groupControlMain.Controls.Add(this.buttonBack);
            this.groupControlMain.Location = new System.Drawing.Point(8, 8);
            this.groupControlMain.Name = "groupControlMain";
            this.groupControlMain.Size = new System.Drawing.Size(816, 528);
            this.groupControlMain.TabIndex = 6;
            this.groupControlMain.Text = "Save to file";
            // 
            // groupControlDeviceStatus
            // 
            this.groupControlDeviceStatus.Controls.Add(this.textEdit2);
            this.groupControlDeviceStatus.Location = new System.Drawing.Point(8, 432);
            this.groupControlDeviceStatus.Name = "groupControlDeviceStatus";
            this.groupControlDeviceStatus.Size = new System.Drawing.Size(800, 50);
            this.groupControlDeviceStatus.TabIndex = 6;
            this.groupControlDeviceStatus.Text = "Status of Device";
            // 
            // textEdit2
            // 
            this.textEdit2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.textEdit2.Location = new System.Drawing.Point(8, 24);
            this.textEdit2.Name = "textEdit2";
            this.textEdit2.Size = new System.Drawing.Size(784, 20);
            this.textEdit2.TabIndex = 0;
            this.textEdit2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.textEdit2.Enabled = false;
            this.textEdit2.Properties.AppearanceDisabled.ForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // RestorePage
            // 
            this.Controls.Add(this.groupControlMain);
            this.Name = "RestorePage";
            this.Size = new System.Drawing.Size(832, 544);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textEdit1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlMain)).EndInit();
            this.groupControlMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControlDeviceStatus)).EndInit();
            this.groupControlDeviceStatus.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textEdit2.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion


        #region Events


        /// <summary>
        /// Occurs when the back button is clicked on the save panel.
        /// </summary>
        internal event EventHandler OnBackButtonClick;

        /// <summary>
        /// Occurs when the action button is clicked on the save panel.
        /// </summary>
        internal event EventHandler OnActionButtonClick;

        /// <summary>
        /// Occurs when the user wants to specify a DEH file.
        /// </summary>
        internal event EventHandler OnFileChooserButtonClick;

        #endregion

        #region event handling

        /// <summary>
        /// Each handler re-raises the click with this page as sender; with no subscriber the click
        /// does nothing.
        /// </summary>
        private void buttonBack_Click(object sender, System.EventArgs e)
        {
            if (OnBackButtonClick != null)
            {
                OnBackButtonClick(this, e);
            }
        }

        private void buttonSaveAs_Click(object sender, System.EventArgs e)
        {
            if (OnFileChooserButtonClick != null)
            {
                OnFileChooserButtonClick(this, e);
            }
        }

        private void buttonStartAction_Click(object sender, System.EventArgs e)
        {
            if (OnActionButtonClick != null)
            {
                OnActionButtonClick(this, e);
            }
        }

        #endregion



        // Interface presented to parent
        internal void SetDehFileName(string filename)
        {
            // RestoreFileName and RestoreDirName both parse this label text, so it should hold a
            // full path.
            labelFileName.Text = filename;
        }

        internal void EnableStartButton(bool enabled)
        {
            // The constructor disables this button, and only this method enables it again.
            buttonStartAction.Enabled = enabled;
        }

        internal void EnableBackButton(bool enabled)
        {
            buttonBack.Enabled = enabled;
        }

        internal void EnableFileButton(bool enabled)
        {
            buttonSaveAs.Enabled = enabled;
        }


        /// <summary>
        /// The Panel showing the UDL Status
        /// </summary>
        internal string UDLStatusText
        {
            get
            {
                return textEdit2.Text;
            }

            set
            {
                textEdit2.Text = value;
            }
        }
        /// <summary>
        /// The Panel showing the UDL Info
        /// </summary>
        internal string UDLInfoText
        {
            get
            {
                return textEdit1.Text;
            }

            set
            {
                textEdit1.Text = value;
                // For Warning or Error the error tooltip tracks the new text; for Normal it is
                // cleared. Because the classification setter also copies the current text, the two
                // properties may be set in either order.
                textEdit1.ErrorText = _UDLInfoClassification == InfoTextClassification.Normal ? "" : value;
            }
        }

        internal InfoTextClassification UDLInfoClassification
        {
            get
            {
                return _UDLInfoClassification;
            }

            set
            {
                _UDLInfoClassification = value;
                // Each case sets ErrorText, ErrorIcon and fore colour together, so switching back
                // to Normal removes all three decorations.
                switch (_UDLInfoClassification)
                {
                    case InfoTextClassification.Normal:
                        textEdit1.ErrorText = "";
                        textEdit1.ErrorIcon = null;
                        textEdit1.Properties.Appearance.ForeColor = SystemColors.ControlText;
                        break;

                    case InfoTextClassification.Warning:
                        textEdit1.ErrorText = textEdit1.Text;
                        // A new Icon is built from the embedded resource stream on every switch to
                        // Warning.
                        textEdit1.ErrorIcon = new Icon(
                            Assembly.GetExecutingAssembly().GetManifestResourceStream("UploadDownloadManagerGui.warning.ico"));
                        textEdit1.Properties.Appearance.ForeColor = SystemColors.ControlText;
                        break;

                    case InfoTextClassification.Error:
                        textEdit1.ErrorText = textEdit1.Text;
                        textEdit1.ErrorIcon = BaseEdit.DefaultErrorIcon;
                        // Only Error changes the text colour; Warning keeps ControlText and
                        // differs only by its icon.
                        textEdit1.Properties.Appearance.ForeColor = Color.Red;
                        break;

                    default:
                        // Values outside the three handled cases go to DbC.Fail.
                        // _UDLInfoClassification has already been stored by then.
                        DbC.Fail(this, "Unknown InfoTextClassification: " + value);
                        break;
                }
                // Forces a repaint so the new icon and colour show at once.
                textEdit1.Refresh();
            }
        }



        /// <summary>
        /// gets the complete filename currently selected
        /// returns an empty string if no file is selected
        /// </summary>
        internal string RestoreFileName
        {
            get
            {
                string restorefile = string.Empty;

                // An empty label, or a path that no longer exists on disk, both yield
                // string.Empty. For "C:\\data\\set1.deh" the result is "set1.deh".
                if (labelFileName.Text.Length > 0)
                {
                    System.IO.FileInfo inputFileInfo = new System.IO.FileInfo(labelFileName.Text);

                    if (inputFileInfo.Exists)
                    {
                        restorefile = inputFileInfo.Name;
                    }
                }

                return restorefile;
            }
        }



        /// <summary>
        /// gets the directory of the currently selected file
        /// returns an empty string if no file is selected
        /// </summary>
        internal string RestoreDirName
        {
            get
            {
                string restoredir = string.Empty;

                if (labelFileName.Text.Length > 0)
                {
                    // Same checks as RestoreFileName, but the directory part is returned; for
                    // "C:\\data\\set1.deh" that is "C:\\data".
                    System.IO.FileInfo inputFileInfo = new System.IO.FileInfo(labelFileName.Text);

                    if (inputFileInfo.Exists)
                    {
                        restoredir = inputFileInfo.DirectoryName;
                    }
                }

                return restoredir;
            }
        }

        /// <summary>
        /// Denotes the current action.
        /// </summary>
        public enum ActionType
        {
            /// <summary>
            /// Denotes a panel used for saving a data set.
            /// </summary>
            Save,

            /// <summary>
            /// Denotes a panel used for restoring a data set.
            /// </summary>
            Restore
        }

        /// <summary>
        /// Set once in the constructor and read by InitializeLocalization.
        /// </summary>
        private ActionType _ActionType;

        /// <summary>
        /// Starts as Normal so UDLInfoText adds no error tooltip until a classification is
        /// assigned.
        /// </summary>
        private InfoTextClassification _UDLInfoClassification = InfoTextClassification.Normal;

    }
}
