/*
 * Provides the child panel for a restore page, with a check box for downloading after loading and
 * a group box holding a RadioEnum for the download mode. The parent reads and sets the check
 * state, shows or hides the mode group, and replaces its caption. It also gets the RadioEnum
 * itself to fill and query. Check changes are passed on through OnDownloadBeforeCheckChanged.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;
using RENVENIA.UploadDownloadManagerGui.UDMControl;


namespace RENVENIA.UploadDownloadManagerGui.RemakeControls
{
	/// <summary>
	/// A panel which can be used to specify the download after a restore.
	/// </summary>
	public class RestorePanel : XtraUserControl
	{
		#region Controls

		private System.Windows.Forms.CheckBox checkBoxDownload;
		private DevExpress.XtraEditors.GroupControl groupControlDownloadMode;
		/// <summary>
		/// Sized in InitializeComponent from the group: 656-20 wide and 144-24 high, below a top
		/// offset of 20.
		/// </summary>
		private RadioEnum DTMDatasetRadio;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#endregion

		#region Construction

		/// <summary>
		/// Initializes a panel to specify the download after a restore.
		/// </summary>
		public RestorePanel()
		{
            // Only the designer layout is built here; texts stay in English until
            // InitializeLocalization is called.
            InitializeComponent();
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
		internal void InitializeLocalization(CoDIA.Infrastructure.Localization.IResourceManager resourceManager)
		{
			// localizable texts
			checkBoxDownload.Text = resourceManager.GetString(SaveRestoreResources.res_DownloadAfterOption);
			// SetDatasetGroupboxText can later overwrite this caption.
			groupControlDownloadMode.Text = resourceManager.GetString(SaveRestoreResources.res_DownloadMode);
		}

		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this.checkBoxDownload = new System.Windows.Forms.CheckBox();
			this.groupControlDownloadMode = new DevExpress.XtraEditors.GroupControl();
			this.DTMDatasetRadio = new RadioEnum();
			this.groupControlDownloadMode.SuspendLayout();
			this.SuspendLayout();
			// 
			// checkBoxDownload
			// 
			this.checkBoxDownload.Location = new System.Drawing.Point(8, 8);
			this.checkBoxDownload.Name = "checkBoxDownload";
			this.checkBoxDownload.Size = new System.Drawing.Size(600, 24);
			this.checkBoxDownload.TabIndex = 0;
			this.checkBoxDownload.Text = "Download data to device after loading...";
			this.checkBoxDownload.CheckedChanged += new System.EventHandler(this.checkBoxDownload_CheckedChanged);
			// 
			// groupControlDownloadMode
			// 
			this.groupControlDownloadMode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupControlDownloadMode.Controls.Add(this.DTMDatasetRadio);
			this.groupControlDownloadMode.Location = new System.Drawing.Point(0, 0);
			this.groupControlDownloadMode.Name = "groupControlDownloadMode";
			this.groupControlDownloadMode.Size = new System.Drawing.Size(656, 144);
			this.groupControlDownloadMode.TabIndex = 1;
			this.groupControlDownloadMode.Text = "Download Mode";
			// 
			// DTMDatasetRadio
			// 
			int radioTop = 20;
			this.DTMDatasetRadio.Location = new System.Drawing.Point(8, radioTop);
			this.DTMDatasetRadio.Name = "radioDTMDataset";
			this.DTMDatasetRadio.TabIndex = 0;
			this.DTMDatasetRadio.Text = string.Empty;
			this.DTMDatasetRadio.Size = new System.Drawing.Size(this.groupControlDownloadMode.Width - 20, this.groupControlDownloadMode.Height - (radioTop + 4));
			// 
			// RestorePanel
			// 
			this.Controls.Add(this.groupControlDownloadMode);
			this.Controls.Add(this.checkBoxDownload);
			this.Name = "RestorePanel";
			this.Size = new System.Drawing.Size(656, 150);
			((System.ComponentModel.ISupportInitialize)(this.groupControlDownloadMode)).EndInit();
			this.groupControlDownloadMode.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

        #region Events

        /// <summary>
        /// Occurs when the download before checkbox is checked.
        /// </summary>
        internal event System.EventHandler OnDownloadBeforeCheckChanged;

        #endregion

        #region Button Methods

        private void checkBoxDownload_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.OnDownloadBeforeCheckChanged != null)
            {
                // Unlike RestorePage, the sender passed on is the check box, not this panel.
                this.OnDownloadBeforeCheckChanged(sender, e);
            }
        }

        #endregion

        #region Interface to parent

        /// <summary>
        /// Setting this raises CheckedChanged, and therefore OnDownloadBeforeCheckChanged, whenever
        /// the value actually changes.
        /// </summary>
        internal bool CheckBoxDownload
        {
            get
            {
                return checkBoxDownload.Checked;
            }

            set
            {
                checkBoxDownload.Checked = value;
            }
        }

        internal bool ShowDownloadMode
        {
            set
            {
                // Write-only; hiding the group leaves the check box and its state untouched.
                groupControlDownloadMode.Visible = value;
            }
        }

        internal RadioEnum DTMDatasetRadioEnum
        {
            get
            {
                // The same instance created in InitializeComponent is returned, so the parent's
                // changes act on the shown control.
                return this.DTMDatasetRadio;
            }
        }

        internal string SetDatasetGroupboxText
        {
            set
            {
                this.groupControlDownloadMode.Text = value;
            }
        }

		#endregion

	    internal enum DatasetSelection
		{
			Restore = 0,
			Duplicate = 1
		}
	}
}
