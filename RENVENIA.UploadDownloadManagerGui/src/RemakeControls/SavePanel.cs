using System.Windows.Forms;
using DevExpress.XtraEditors;
using RENVENIA.UploadDownloadManagerGui.UDMControl;


namespace RENVENIA.UploadDownloadManagerGui.RemakeControls
{
	/// <summary>
	/// A panel which is responsible for managing the save appearance.
	/// </summary>
	public class SavePanel : XtraUserControl
	{
		#region Controls

		private System.Windows.Forms.CheckBox checkBoxUpload;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#endregion

		#region Construction

		/// <summary>
		/// Initializes a panel for controlling the save appearance.
		/// </summary>
		public SavePanel()
		{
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
		internal void InitializeLocalization (CoDIA.Infrastructure.Localization.IResourceManager resourceManager)
		{
			// localizable texts
			checkBoxUpload.Text = resourceManager.GetString(SaveRestoreResources.res_UploadBeforeOption);
		}

		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this.checkBoxUpload = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// checkBoxUpload
			// 
			this.checkBoxUpload.Location = new System.Drawing.Point(8, 16);
			this.checkBoxUpload.Name = "checkBoxUpload";
			this.checkBoxUpload.Size = new System.Drawing.Size(600, 24);
			this.checkBoxUpload.TabIndex = 0;
			this.checkBoxUpload.Text = "Upload from Device before Saving";
			this.checkBoxUpload.CheckedChanged += new System.EventHandler(this.checkBoxUpload_CheckedChanged);
			// 
			// SavePanel
			// 
			this.Controls.Add(this.checkBoxUpload);
			this.Name = "SavePanel";
			this.Size = new System.Drawing.Size(496, 150);
			this.ResumeLayout(false);
		}

		#endregion

		#region events

        /// <summary>
        /// Occurs when the upload from device checkbox is checked.
        /// </summary>
        internal event System.EventHandler OnUploadBeforeCheckChanged;

		#endregion

		#region event handling

		private void checkBoxUpload_CheckedChanged(object sender, System.EventArgs e)
		{
            // An event with no subscribers is null, and invoking it would throw.
            if (this.OnUploadBeforeCheckChanged != null)
			{
                // The sender passed on is the checkbox, not this panel.
                this.OnUploadBeforeCheckChanged(sender, e);
			}
		}

        #endregion

		#region Interface to parent

        internal bool CheckBoxUpload
        {
            get
            {
                return checkBoxUpload.Checked;
            }

            set
            {
                // Setting a value that differs from the current one raises CheckedChanged, and so
                // OnUploadBeforeCheckChanged. Setting the same value raises nothing.
                checkBoxUpload.Checked = value;
            }
        }

		#endregion

	}
}
