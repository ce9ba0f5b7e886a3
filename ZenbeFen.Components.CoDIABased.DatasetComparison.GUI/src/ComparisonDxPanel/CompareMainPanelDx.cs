namespace ZenbeFen.Components.CoDIABased.DatasetComparison.GUI.ComparisonDxPanel
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;
    using System.ComponentModel;
    using CoDIA.Infrastructure.Localization;
    using CoDIA.Infrastructure.Logging;
    using CoDIA.Infrastructure.DesignByContract;
    using ZenbeFen.Components.CoDIABased.DatasetComparison.GUI.Resources;
    using ZenbeFen.Components.CoDIABased.DatasetComparison.Service;
    using ZenbeFen.Components.CoDIABased.DatasetComparison.Service.ComparisonTree;
    using ZenbeFen.Components.CoDIABased.DatasetComparison.Filter;

    using DevExpress.Utils;
    using DevExpress.XtraEditors;
    using DevExpress.XtraTreeList;
    using DevExpress.XtraTreeList.Nodes;
    using DevExpress.XtraEditors.Controls;

    /// <summary>
    /// A user control showing two datasets to be compared
    /// </summary>
    public class CompareMainPanelDx : DevExpress.XtraEditors.XtraUserControl, IComparisonGuiPanel, IComparisonPrintDataProvider
    {
        #region Constructors and destructor
        /// <summary>
        /// Creates an instance of the class <see cref="CompareMainPanelDx"/>.
        /// </summary>
        /// <param name="synchronizeInvoke">An ISynchronizeInvoke object where
        /// event handling methods should be called. This is the Windows Form
        /// hosting this component</param>
        public CompareMainPanelDx(ISynchronizeInvoke synchronizeInvoke)
        {
            // Stored before InitializeComponent because every cross-thread call is marshalled
            // through this object rather than through the control itself.
            _synchronizeInvoke = synchronizeInvoke;

            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Initialize object variables
            _File1SelectionBuffer = null;
            _HeaderLineCount = 0;
            
            // There should be some default string to show instead of "Column1" if
            // no application is shown
            this._treeListLabelColumn.Caption = string.Empty;
            this._treeListDatasetColumn1.Caption = string.Empty;
            this._treeListDatasetColumn2.Caption = string.Empty;
            this._ProgressMessageLabel.Text = string.Empty;
            
            // With _DisplayCache still null, the CheckedChanged handlers raised by these
            // assignments leave the tree untouched, so setting the defaults here has no visible
            // effect.
            this._ShowDifferencesCheckEdit.Checked     = true;
            this._ShowEqualCheckEdit.Checked           = true;
            this._ShowNonCompCheckEdit.Checked         = true;
            this._ShowOnlyDiffFilterCheckEdit.Checked  = false;
            // A null cache is the marker for "nothing compared yet". Both filter handlers skip
            // rebuilding the tree while it is null.
            this._DisplayCache = null;

            // Set up the Open File dialog
            this.openFileDialog.InitialDirectory       = this.MakeProposedDirectory();
            this.openFileDialog.Filter                 = "Save/restore files (*.deh)|*.deh";
            this.openFileDialog.FilterIndex            = 2;
            this.openFileDialog.RestoreDirectory       = true;
            this.openFileDialog.Multiselect            = false;
            
            //AdjustLayout after FilterSelectionGroupControl is moved:
            this._FilterSelectionGroupControl.Visible  = false;
            // The filter group is hidden, so the tree list moves up into its space and grows by
            // the same amount. With the designer values the gap is 155 - 112 = 43, so the tree
            // ends at top 112 with height 309 + 43 = 352.
            int heightOfFilterControl = this._ComparisonTreeList.Top -
                this._FilterSelectionGroupControl.Top;
            this._ComparisonTreeList.Top    = this._FilterSelectionGroupControl.Top;
            this._ComparisonTreeList.Height += heightOfFilterControl;
        }
        #endregion
        
        #region protected methods
        /// <summary>
        /// Cleans up all resources being used.
        /// </summary>
        /// <param name="disposing">
        /// true if managed resources should be disposed; otherwise, false
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Is called when this instance is loaded.
        /// </summary>
        /// <param name="e">An EventArgs instance, containing the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }
        #endregion
        
        #region private methods
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._ModeSelectionComboBoxEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this._ModeLabel = new DevExpress.XtraEditors.LabelControl();
            this._ParityImageList = new System.Windows.Forms.ImageList(this.components);
            this._Dataset1Label = new DevExpress.XtraEditors.LabelControl();
            this._Dataset2Label = new DevExpress.XtraEditors.LabelControl();
            this._CompareButton = new DevExpress.XtraEditors.SimpleButton();
            this._CancelButton = new DevExpress.XtraEditors.SimpleButton();
            this._ComparisonTreeList = new DevExpress.XtraTreeList.TreeList();
            this._treeListLabelColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this._treeListDatasetColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this._treeListDatasetColumn2 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this._DatasetSelectionGroupControl = new DevExpress.XtraEditors.GroupControl();
            this._Dataset2ButtonEdit = new DevExpress.XtraEditors.ButtonEdit();
            this._Dataset1ButtonEdit = new DevExpress.XtraEditors.ButtonEdit();
            this._BottomButtonsGroupControl = new DevExpress.XtraEditors.GroupControl();
            this._ShowOnlyDiffFilterCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this._ProgressMessageLabel = new DevExpress.XtraEditors.LabelControl();
            this._ProgressBarControl = new DevExpress.XtraEditors.ProgressBarControl();
            this._FilterSelectionGroupControl = new DevExpress.XtraEditors.GroupControl();
            this._ShowLabel = new DevExpress.XtraEditors.LabelControl();
            this._ShowNonCompCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this._ShowEqualCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            this._ShowDifferencesCheckEdit = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this._ModeSelectionComboBoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._ComparisonTreeList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._DatasetSelectionGroupControl)).BeginInit();
            this._DatasetSelectionGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._Dataset2ButtonEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._Dataset1ButtonEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._BottomButtonsGroupControl)).BeginInit();
            this._BottomButtonsGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._ShowOnlyDiffFilterCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._ProgressBarControl.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._FilterSelectionGroupControl)).BeginInit();
            this._FilterSelectionGroupControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._ShowNonCompCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._ShowEqualCheckEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._ShowDifferencesCheckEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // _ModeSelectionComboBoxEdit
            // 
            this._ModeSelectionComboBoxEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._ModeSelectionComboBoxEdit.EditValue = "";
            this._ModeSelectionComboBoxEdit.Location = new System.Drawing.Point(88, 14);
            this._ModeSelectionComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                        new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._ModeSelectionComboBoxEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this._ModeSelectionComboBoxEdit.Size = new System.Drawing.Size(376, 20);
            this._ModeSelectionComboBoxEdit.TabIndex = 0;
            this._ModeSelectionComboBoxEdit.SelectedIndexChanged += new System.EventHandler(this.ModeSelectionComboBoxEdit_SelectedIndexChanged);
            // 
            // _ModeLabel
            // 
            this._ModeLabel.Appearance.Options.UseTextOptions = true;
            this._ModeLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this._ModeLabel.Location = new System.Drawing.Point(8, 17);
            this._ModeLabel.Name = "_ModeLabel";
            this._ModeLabel.TabIndex = 1;
            this._ModeLabel.Text = "Mode";
            // 
            // _ParityImageList
            // 
            this._ParityImageList.ImageSize = new System.Drawing.Size(16, 16);
            this._ParityImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // _Dataset1Label
            // 
            this._Dataset1Label.Appearance.Options.UseTextOptions = true;
            this._Dataset1Label.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this._Dataset1Label.Location = new System.Drawing.Point(8, 43);
            this._Dataset1Label.Name = "_Dataset1Label";
            this._Dataset1Label.TabIndex = 2;
            this._Dataset1Label.Text = "Dataset 1";
            // 
            // _Dataset2Label
            // 
            this._Dataset2Label.Appearance.Options.UseTextOptions = true;
            this._Dataset2Label.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this._Dataset2Label.Location = new System.Drawing.Point(8, 69);
            this._Dataset2Label.Name = "_Dataset2Label";
            this._Dataset2Label.TabIndex = 3;
            this._Dataset2Label.Text = "Dataset 2";
            // 
            // _CompareButton
            // 
            this._CompareButton.Location = new System.Drawing.Point(8, 32);
            this._CompareButton.Size = new System.Drawing.Size(88, 23);
            this._CompareButton.TabIndex = 8;
            this._CompareButton.Text = "Compare";
            this._CompareButton.Click += new System.EventHandler(this._CompareButton_Click);
            // 
            // _CancelButton
            // 
            this._CancelButton.Location = new System.Drawing.Point(104, 32);
            this._CancelButton.Size = new System.Drawing.Size(88, 23);
            this._CancelButton.TabIndex = 9;
            this._CancelButton.Text = "Cancel";
            this._CancelButton.Click += new System.EventHandler(this._CancelButton_Click);
            // 
            // _ComparisonTreeList
            // 
            this._ComparisonTreeList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._ComparisonTreeList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this._treeListLabelColumn,
            this._treeListDatasetColumn1,
            this._treeListDatasetColumn2});
            this._ComparisonTreeList.Location = new System.Drawing.Point(8, 155);
            this._ComparisonTreeList.Name = "_ComparisonTreeList";
            this._ComparisonTreeList.OptionsMenu.EnableColumnMenu = false;
            this._ComparisonTreeList.OptionsMenu.EnableFooterMenu = false;
            this._ComparisonTreeList.OptionsView.ShowIndicator = false;
            this._ComparisonTreeList.Size = new System.Drawing.Size(472, 309);
            this._ComparisonTreeList.TabIndex = 10;
            // 
            // treeListColumn1
            // 
            this._treeListLabelColumn.Caption = "Column1";
            this._treeListLabelColumn.FieldName = "treeListColumn1";
            this._treeListLabelColumn.MinWidth = 46;
            this._treeListLabelColumn.Name = "treeListColumn1";
            this._treeListLabelColumn.OptionsColumn.AllowEdit = false;
            this._treeListLabelColumn.OptionsColumn.AllowMove = false;
            this._treeListLabelColumn.OptionsColumn.AllowMoveToCustomizationForm = false;
            this._treeListLabelColumn.OptionsColumn.AllowSort = false;
            this._treeListLabelColumn.OptionsColumn.ReadOnly = true;
            this._treeListLabelColumn.VisibleIndex = 0;
            // 
            // treeListColumn2
            // 
            this._treeListDatasetColumn1.Caption = "treeListColumn2";
            this._treeListDatasetColumn1.FieldName = "treeListColumn2";
            this._treeListDatasetColumn1.Name = "treeListColumn2";
            this._treeListDatasetColumn1.OptionsColumn.AllowEdit = false;
            this._treeListDatasetColumn1.OptionsColumn.AllowMove = false;
            this._treeListDatasetColumn1.OptionsColumn.AllowMoveToCustomizationForm = false;
            this._treeListDatasetColumn1.OptionsColumn.AllowSort = false;
            this._treeListDatasetColumn1.OptionsColumn.ReadOnly = true;
            this._treeListDatasetColumn1.VisibleIndex = 1;
            // 
            // treeListColumn3
            // 
            this._treeListDatasetColumn2.Caption = "treeListColumn3";
            this._treeListDatasetColumn2.FieldName = "treeListColumn3";
            this._treeListDatasetColumn2.Name = "treeListColumn3";
            this._treeListDatasetColumn2.OptionsColumn.AllowEdit = false;
            this._treeListDatasetColumn2.OptionsColumn.AllowMove = false;
            this._treeListDatasetColumn2.OptionsColumn.AllowMoveToCustomizationForm = false;
            this._treeListDatasetColumn2.OptionsColumn.AllowSort = false;
            this._treeListDatasetColumn2.OptionsColumn.ReadOnly = true;
            this._treeListDatasetColumn2.VisibleIndex = 2;
            // 
            // _DatasetSelectionGroupControl
            // 
            this._DatasetSelectionGroupControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._DatasetSelectionGroupControl.Controls.Add(this._Dataset2ButtonEdit);
            this._DatasetSelectionGroupControl.Controls.Add(this._Dataset2Label);
            this._DatasetSelectionGroupControl.Controls.Add(this._Dataset1Label);
            this._DatasetSelectionGroupControl.Controls.Add(this._ModeSelectionComboBoxEdit);
            this._DatasetSelectionGroupControl.Controls.Add(this._ModeLabel);
            this._DatasetSelectionGroupControl.Controls.Add(this._Dataset1ButtonEdit);
            this._DatasetSelectionGroupControl.Location = new System.Drawing.Point(8, 8);
            this._DatasetSelectionGroupControl.Name = "_DatasetSelectionGroupControl";
            this._DatasetSelectionGroupControl.ShowCaption = false;
            this._DatasetSelectionGroupControl.Size = new System.Drawing.Size(472, 96);
            this._DatasetSelectionGroupControl.TabIndex = 11;
            this._DatasetSelectionGroupControl.Text = "_DatasetSelectionGroupControl";
            // 
            // _Dataset2ButtonEdit
            // 
            this._Dataset2ButtonEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._Dataset2ButtonEdit.Location = new System.Drawing.Point(88, 66);
            this._Dataset2ButtonEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis, "", -1, true, false, false, DevExpress.Utils.HorzAlignment.Center, null)});
            this._Dataset2ButtonEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this._Dataset2ButtonEdit.Size = new System.Drawing.Size(376, 20);
            this._Dataset2ButtonEdit.TabIndex = 14;
            this._Dataset2ButtonEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this._Dataset2ButtonEdit_ButtonClick);
            // 
            // _Dataset1ButtonEdit
            // 
            this._Dataset1ButtonEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._Dataset1ButtonEdit.Location = new System.Drawing.Point(88, 40);
            this._Dataset1ButtonEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis, "", -1, true, false, false, DevExpress.Utils.HorzAlignment.Center, null)});
            this._Dataset1ButtonEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this._Dataset1ButtonEdit.Size = new System.Drawing.Size(376, 20);
            this._Dataset1ButtonEdit.TabIndex = 13;
            this._Dataset1ButtonEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this._Dataset1ButtonEdit_ButtonClick);
            // 
            // _BottomButtonsGroupControl
            // 
            this._BottomButtonsGroupControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._BottomButtonsGroupControl.Controls.Add(this._ShowOnlyDiffFilterCheckEdit);
            this._BottomButtonsGroupControl.Controls.Add(this._ProgressMessageLabel);
            this._BottomButtonsGroupControl.Controls.Add(this._ProgressBarControl);
            this._BottomButtonsGroupControl.Controls.Add(this._CompareButton);
            this._BottomButtonsGroupControl.Controls.Add(this._CancelButton);
            this._BottomButtonsGroupControl.Location = new System.Drawing.Point(8, 472);
            this._BottomButtonsGroupControl.Name = "_BottomButtonsGroupControl";
            this._BottomButtonsGroupControl.ShowCaption = false;
            this._BottomButtonsGroupControl.Size = new System.Drawing.Size(472, 64);
            this._BottomButtonsGroupControl.TabIndex = 12;
            this._BottomButtonsGroupControl.Text = "_BottomButtonsGroupControl";
            // 
            // _ShowOnlyDiffFilterCheckEdit
            // 
            this._ShowOnlyDiffFilterCheckEdit.Location = new System.Drawing.Point(8, 8);
            this._ShowOnlyDiffFilterCheckEdit.Name = "_ShowOnlyDiffFilterCheckEdit";
            this._ShowOnlyDiffFilterCheckEdit.Properties.Caption = "#Show only differences";
            this._ShowOnlyDiffFilterCheckEdit.Size = new System.Drawing.Size(184, 19);
            this._ShowOnlyDiffFilterCheckEdit.TabIndex = 12;
            this._ShowOnlyDiffFilterCheckEdit.CheckedChanged += new System.EventHandler(this.OnlyDiffFilterCheckEdit_CheckedChanged);
            // 
            // _ProgressMessageLabel
            // 
            this._ProgressMessageLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._ProgressMessageLabel.Appearance.Options.UseTextOptions = true;
            this._ProgressMessageLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Bottom;
            this._ProgressMessageLabel.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this._ProgressMessageLabel.Location = new System.Drawing.Point(208, 8);
            this._ProgressMessageLabel.Name = "_ProgressMessageLabel";
            this._ProgressMessageLabel.Size = new System.Drawing.Size(256, 24);
            this._ProgressMessageLabel.TabIndex = 11;
            this._ProgressMessageLabel.Text = "labelControl1";
            // 
            // _ProgressBarControl
            // 
            this._ProgressBarControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._ProgressBarControl.Location = new System.Drawing.Point(200, 37);
            this._ProgressBarControl.Name = "_ProgressBarControl";
            this._ProgressBarControl.Size = new System.Drawing.Size(264, 18);
            this._ProgressBarControl.TabIndex = 10;
            // 
            // _FilterSelectionGroupControl
            // 
            this._FilterSelectionGroupControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._FilterSelectionGroupControl.Controls.Add(this._ShowLabel);
            this._FilterSelectionGroupControl.Controls.Add(this._ShowNonCompCheckEdit);
            this._FilterSelectionGroupControl.Controls.Add(this._ShowEqualCheckEdit);
            this._FilterSelectionGroupControl.Controls.Add(this._ShowDifferencesCheckEdit);
            this._FilterSelectionGroupControl.Location = new System.Drawing.Point(8, 112);
            this._FilterSelectionGroupControl.Name = "_FilterSelectionGroupControl";
            this._FilterSelectionGroupControl.ShowCaption = false;
            this._FilterSelectionGroupControl.Size = new System.Drawing.Size(472, 35);
            this._FilterSelectionGroupControl.TabIndex = 13;
            this._FilterSelectionGroupControl.Text = "Filter options";
            // 
            // _ShowLabel
            // 
            this._ShowLabel.Appearance.Options.UseTextOptions = true;
            this._ShowLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this._ShowLabel.Location = new System.Drawing.Point(8, 10);
            this._ShowLabel.Name = "_ShowLabel";
            this._ShowLabel.TabIndex = 3;
            this._ShowLabel.Text = "#Show:";
            // 
            // _ShowNonCompCheckEdit
            // 
            this._ShowNonCompCheckEdit.Location = new System.Drawing.Point(344, 8);
            this._ShowNonCompCheckEdit.Name = "_ShowNonCompCheckEdit";
            this._ShowNonCompCheckEdit.Properties.Caption = "#ShowNonComp";
            this._ShowNonCompCheckEdit.Size = new System.Drawing.Size(120, 19);
            this._ShowNonCompCheckEdit.TabIndex = 2;
            this._ShowNonCompCheckEdit.CheckedChanged += new System.EventHandler(this.FilterSettingsChanged);
            // 
            // _ShowEqualCheckEdit
            // 
            this._ShowEqualCheckEdit.Location = new System.Drawing.Point(216, 8);
            this._ShowEqualCheckEdit.Name = "_ShowEqualCheckEdit";
            this._ShowEqualCheckEdit.Properties.Caption = "#ShowEqual";
            this._ShowEqualCheckEdit.Size = new System.Drawing.Size(120, 19);
            this._ShowEqualCheckEdit.TabIndex = 1;
            this._ShowEqualCheckEdit.CheckedChanged += new System.EventHandler(this.FilterSettingsChanged);
            // 
            // _ShowDifferencesCheckEdit
            // 
            this._ShowDifferencesCheckEdit.Location = new System.Drawing.Point(88, 8);
            this._ShowDifferencesCheckEdit.Properties.Caption = "#ShowDifferences";
            this._ShowDifferencesCheckEdit.Size = new System.Drawing.Size(120, 19);
            this._ShowDifferencesCheckEdit.TabIndex = 0;
            this._ShowDifferencesCheckEdit.CheckedChanged += new System.EventHandler(this.FilterSettingsChanged);
            // 
            // CompareMainPanelDx
            // 
            this.AutoScroll = true;
            this.AutoScrollMinSize = new System.Drawing.Size(450, 300);
            this.Controls.Add(this._FilterSelectionGroupControl);
            this.Controls.Add(this._BottomButtonsGroupControl);
            this.Controls.Add(this._DatasetSelectionGroupControl);
            this.Controls.Add(this._ComparisonTreeList);
            this.Name = "CompareMainPanelDx";
            this.Size = new System.Drawing.Size(488, 544);
            ((System.ComponentModel.ISupportInitialize)(this._ModeSelectionComboBoxEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._ComparisonTreeList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._DatasetSelectionGroupControl)).EndInit();
            this._DatasetSelectionGroupControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._Dataset2ButtonEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._Dataset1ButtonEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._BottomButtonsGroupControl)).EndInit();
            this._BottomButtonsGroupControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._ShowOnlyDiffFilterCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._ProgressBarControl.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._FilterSelectionGroupControl)).EndInit();
            this._FilterSelectionGroupControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._ShowNonCompCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._ShowEqualCheckEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._ShowDifferencesCheckEdit.Properties)).EndInit();
            this.ResumeLayout(false);

            this._ModeSelectionComboBoxEdit.Name = "DatasetComparisonGUI.CompareMainPanelDx.ModeSelection";
            this._CompareButton.Name = "DatasetComparisonGUI.CompareMainPanelDx.CompareButton";
            this._CancelButton.Name = "DatasetComparisonGUI.CompareMainPanelDx.CancelButton";
            this._Dataset1ButtonEdit.Name = "DatasetComparisonGUI.CompareMainPanelDx.Dataset1ButtonEdit";
            this._Dataset2ButtonEdit.Name = "DatasetComparisonGUI.CompareMainPanelDx.Dataset2ButtonEdit";
            this._ShowDifferencesCheckEdit.Name = "DatasetComparisonGUI.CompareMainPanelDx.ShowOnlyDifferencesCheckEdit";
        }

        #region EventHandlers

        /// <summary>
        /// When the compare button is pressed, this method is invoked.
        /// First dirty actions are done first, then fire the event
        /// <see cref="CompareButtonPressed"/>.
        /// </summary>
        private void _CompareButton_Click(object sender, System.EventArgs e)
        {
            // Send event when the compare button is pressed

            // Clear the tree list and all other internal presentation information.
            this._ComparisonTreeList.ClearNodes();
            // Dropping the cache and header state before raising the event means the filter
            // handlers do nothing while the new comparison runs.
            this._DisplayCache = null;
            this._treeListLabelColumn.Caption = string.Empty;
            this._treeListDatasetColumn1.Caption = string.Empty;
            this._treeListDatasetColumn2.Caption = string.Empty;
            // -1 restores the default header row height; _HeaderLineCount is reset with it so the
            // next result can grow it from scratch.
            this._ComparisonTreeList.ColumnPanelRowHeight = -1;
            // Reset so GetColumnCaption starts the height comparison again from zero.
            this._HeaderLineCount = 0;

            // Send event that the comparison shall be started
            if (this.CompareButtonPressed != null)
            {
                this.CompareButtonPressed(this, new EventArgs());
            }

        }

        /// <summary>
        /// When the cancel button is pressed, this method is invoked.
        /// </summary>
        private void _CancelButton_Click(object sender, System.EventArgs e)
        {
            if (this.CancelButtonPressed != null)
            {
                this.CancelButtonPressed(this, new EventArgs());
            }
        }

        /// <summary>
        /// Handles the event that the user has selected one of the selectable
        /// input modes.
        /// </summary>
        private void ModeSelectionComboBoxEdit_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            int selectedIndex = this._ModeSelectionComboBoxEdit.SelectedIndex;
            EDatasetSelectionType[] datasetType = new EDatasetSelectionType[2];
            bool autoFillControl1 = false;

            // The mode indices stay -1 when a mode is not offered. The selectedIndex >= 0 test
            // keeps a cleared selection (-1) from matching such a mode.
            if (selectedIndex >= 0 && selectedIndex == this._OfflineOnlineIndex)
            {
                datasetType[0] = EDatasetSelectionType.Offline;
                datasetType[1] = EDatasetSelectionType.Online;

                this._Dataset1ButtonEdit.Properties.Buttons[0].Visible = false;
                this._Dataset2ButtonEdit.Properties.Buttons[0].Visible = false;

                this._Dataset1ButtonEdit.Text = this._ResourceManager.GetString(Strings.LabelOfflineDataset);
                this._Dataset2ButtonEdit.Text = this._ResourceManager.GetString(Strings.LabelOnlineDataset);
                // Offline/online uses no file, so the buffer is dropped and a later file mode
                // starts with an empty dataset 2.
                this._File1SelectionBuffer = null;
            }

            else if (selectedIndex >= 0 && selectedIndex == this._OfflineFileIndex)
            {
                datasetType[0] = EDatasetSelectionType.Offline;
                datasetType[1] = EDatasetSelectionType.File;

                this._Dataset1ButtonEdit.Properties.Buttons[0].Visible = false;
                this._Dataset2ButtonEdit.Properties.Buttons[0].Visible = true;

                this._Dataset1ButtonEdit.Text = this._ResourceManager.GetString(Strings.LabelOfflineDataset);
                // A file picked earlier for dataset 2 survives a switch between file modes and is
                // filled in again below.
                if (this._File1SelectionBuffer == null)
                {
                    this._Dataset2ButtonEdit.Text = string.Empty;
                }
                else
                {
                    autoFillControl1 = true;
                }
            }

            else if (selectedIndex >= 0 && selectedIndex == this._OnlineFileIndex)
            {
                datasetType[0] = EDatasetSelectionType.Online;
                datasetType[1] = EDatasetSelectionType.File;

                this._Dataset1ButtonEdit.Properties.Buttons[0].Visible = false;
                this._Dataset2ButtonEdit.Properties.Buttons[0].Visible = true;

                this._Dataset1ButtonEdit.Text = this._ResourceManager.GetString(Strings.LabelOnlineDataset);
                if (this._File1SelectionBuffer == null)
                {
                    this._Dataset2ButtonEdit.Text = string.Empty;
                }
                else
                {
                    autoFillControl1 = true;
                }
            }

            else if (selectedIndex >= 0 && selectedIndex == this._FileFileIndex)
            {
                datasetType[0] = EDatasetSelectionType.File;
                datasetType[1] = EDatasetSelectionType.File;

                this._Dataset1ButtonEdit.Properties.Buttons[0].Visible = true;
                this._Dataset2ButtonEdit.Properties.Buttons[0].Visible = true;

                // Dataset 1's file is not buffered, so in this mode it must be picked again after
                // every mode change.
                this._Dataset1ButtonEdit.Text = string.Empty;
                if (this._File1SelectionBuffer == null)
                {
                    this._Dataset2ButtonEdit.Text = string.Empty;
                }
                else
                {
                    autoFillControl1 = true;
                }
            }

            else
            {
                datasetType = null;

                this._Dataset1ButtonEdit.Properties.Buttons[0].Visible = false;
                this._Dataset2ButtonEdit.Properties.Buttons[0].Visible = false;

                this._Dataset1ButtonEdit.Text = string.Empty;
                this._Dataset2ButtonEdit.Text = string.Empty;
                this._File1SelectionBuffer = null;

            }

            // No event is raised when the selection is cleared, since datasetType is then null.
            if (datasetType != null && this.InputModeSelectionChanged != null)
            {
                this.InputModeSelectionChanged(datasetType);
            }

            // The buffered file is re-sent only after InputModeSelectionChanged, so listeners know
            // the new mode before they receive dataset 2's file. It is always reported as dataset
            // index 1.
            if (autoFillControl1)
            {
                this._Dataset2ButtonEdit.Text = this._File1SelectionBuffer.FullName;
                if (this.FileSelection != null)
                {
                    this.FileSelection(1, this._File1SelectionBuffer);
                }
            }
        }

        /// <summary>
        /// Handles the user's request to select a file for dataset 1.
        /// </summary>
        private void _Dataset1ButtonEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            if (this.openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                FileInfo selectedFile = new FileInfo(this.openFileDialog.FileName);
                this._Dataset1ButtonEdit.Text = selectedFile.FullName;
                if (this.FileSelection != null)
                {
                    // Index 0 names dataset 1 and index 1 names dataset 2 in FileSelection.
                    this.FileSelection(0, selectedFile);
                }
            }
        }

        /// <summary>
        /// Handles the user's request to select a file for dataset 2.
        /// </summary>
        private void _Dataset2ButtonEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            if (this.openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                FileInfo selectedFile = new FileInfo(this.openFileDialog.FileName);
                this._Dataset2ButtonEdit.Text = selectedFile.FullName;
                // Only the dataset 2 choice is remembered across mode changes; dataset 1 has no
                // buffer.
                this._File1SelectionBuffer    = selectedFile;

                if (this.FileSelection != null)
                {
                    this.FileSelection(1, selectedFile);
                }
            }
        }

        /// <summary>
        /// Handles the event that the filter "only show 
        /// differences" has changed.
        /// </summary>
        private void OnlyDiffFilterCheckEdit_CheckedChanged(object sender, System.EventArgs e)
        {
            // This is just a preview. No real change is done yet.
            if (this.OnComparisonConfigurationChanged != null)
            {
                this.OnComparisonConfigurationChanged(
                    sender,
                    BoDatasetMemberId.ShowOnlyDifferences,
                    this._ShowOnlyDiffFilterCheckEdit.Checked
                    );
            }

            // Just filter the node, if there's been a compare before.
            if (this._DisplayCache != null)
            {

                // Set up a filter
                ComparisonTreeFilter filterSetOnlyDifferences = new ComparisonTreeFilter();
                
                // Remove all nodes.
                this._ComparisonTreeList.BeginUnboundLoad();
                // The tree list is rebuilt from the cached full tree each time, never narrowed in
                // place.
                this._ComparisonTreeList.ClearNodes();
                TreeListNode parent = null;
                ComparisonTreeNode[] filteredOnlyDifferences;
                // When unchecked, every node type is shown and the separate show-equal,
                // differences and non-comparable boxes are not consulted.
                if (this._ShowOnlyDiffFilterCheckEdit.Checked == true)
                {
                    // Show only differences
                    filteredOnlyDifferences = filterSetOnlyDifferences.Filter(
                        this._DisplayCache.TreeRootNode.Children,
                        false,
                        true,
                        false, // removeNonCompNodes
                        false
                        );
                }
                else
                {
                    // Show all nodes
                    filteredOnlyDifferences = filterSetOnlyDifferences.Filter(
                        this._DisplayCache.TreeRootNode.Children,
                        true,
                        true,
                        true,
                        true
                        );
                }

                // Reset the statusInfo-string, because it might have been filled already.
                this._statusInfo = new StringBuilder();
                
                //iterate through top level nodes and insert into tree view
                for (int i = 0; i < filteredOnlyDifferences.Length; i++)
                {
                    //do processing for Comparison Tree Nodes that depends on Tree Filter settings
                    filteredOnlyDifferences[i].ProcessCompare();

                    //add the node to the tree list view,
                    this.CreateSubNodes(parent, filteredOnlyDifferences[i]);
                }
                // Put the information about the tree into the text of the _ComparisonTreeList
                // because Ranorex accesses the text, but not the item-count
                this._ComparisonTreeList.AccessibilityObject.Name = "_ComparisonTreeList" + this._statusInfo;
                // Although the cache of the presented data doesn't change, other
                // components might interested in only differences setting changes.
                // Scope of Print might change for example.
                this.RaiseDisplayDataChangedEvent();
                // The display-changed event fires even though the cache itself is unchanged,
                // because the only-differences flag it carries has changed.
                this._ComparisonTreeList.EndUnboundLoad();
            }
        }


        /// <summary>
        /// Handles the event that the filter has changed.
        /// </summary>
        private void FilterSettingsChanged(object sender, System.EventArgs e)
        {
            if (this._DisplayCache != null)
            {
                // Remove all nodes that are displayed currently.
                ComparisonTreeFilter filterSet = new ComparisonTreeFilter();
                this._ComparisonTreeList.BeginUnboundLoad();
                this._ComparisonTreeList.ClearNodes();
                TreeListNode parent = null;
                // Unlike the only-differences handler, this uses the three check boxes directly
                // and ignores the only-differences setting.
                ComparisonTreeNode[] filtered = filterSet.Filter(
                    this._DisplayCache.TreeRootNode.Children,
                    this._ShowEqualCheckEdit.Checked,
                    this._ShowDifferencesCheckEdit.Checked,
                    this._ShowNonCompCheckEdit.Checked,
                    true
                    );

                // Reset the statusInfo-string, because it might have been filled already.
                this._statusInfo = new StringBuilder();

                //iterate through top level nodes and insert into tree view
                for (int i = 0; i < filtered.Length; i++)
                {
                    //do processing for Comparison Tree Nodes that depends on Tree Filter settings
                    filtered[i].ProcessCompare();

                    //add the node to the tree list view,
                    this.CreateSubNodes(parent, filtered[i]);
                }
                // Put the information about the tree into the text of the _ComparisonTreeList
                // because Ranorex accesses the text, but not the item-count
                this._ComparisonTreeList.AccessibilityObject.Name = "_ComparisonTreeList" + this._statusInfo;
                // Unlike the only-differences handler, no display-changed event is raised here.
                this._ComparisonTreeList.EndUnboundLoad();

            }
        }
        

        #endregion
        #endregion

        #region IComparisonGuiPanel members
        /// <summary>
        /// This event is raised when the user wants to change the mode to get
        /// the dataset to compare. The user has selected a new mode, but no dataset yet.
        /// </summary>
        public event InputModeSelectionEventHandler InputModeSelectionChanged;

        /// <summary>
        /// This event is raised when the user changes the comparison configuration.
        /// </summary>
        public event ComparisonConfigurationChangedHandler OnComparisonConfigurationChanged;

        /// <summary>
        /// This event is raised when the user presses the compare button and the settings
        /// might be ready to compare the datasets.
        /// </summary>
        public event EventHandler CompareButtonPressed;

        /// <summary>
        /// This event is raised when the user presses cancel button
        /// </summary>
        public event EventHandler CancelButtonPressed;

        /// <summary>
        /// This event is raised when the user has selected a new dataset (opened
        /// a new file). The dataset is identified by the first parameter.
        /// </summary>
        public event FileSelectionEventHandler FileSelection;

        /// <summary>
        /// This event is raised when the control wants to terminate regularily
        /// </summary>
        public event EventHandler Closing;

        /// <summary>
        /// The client (device application) can set which modes to compare are enabled.
        /// </summary>
        /// <param name="enableOffline">If true, the user has the option to compare offline data</param>
        /// <param name="enableOnline">If true, the user has the option to compare online data</param>
        /// <param name="enableFile">If true, the user has the option to compare file data.</param>
        public void SetCompareModes(
            bool enableOffline,
            bool enableOnline,
            bool enableFile)
        {
            _EnableOffline = enableOffline;
            _EnableOnline  = enableOnline;
            _EnableFile    = enableFile;
        }

        private bool _EnableOffline = false;
        private bool _EnableOnline  = false;
        private bool _EnableFile    = false;

        /// <summary>
        /// Initializes the localization of the GUI
        /// </summary>
        /// <param name="resourceManager">A <see cref="IResourceManager"/>
        /// that holds strings and images in different languages.</param>
        public void InitializeLocalization(IResourceManager resourceManager)
        {
            // Must be called before the user picks a mode, because the mode handler and
            // GetColumnCaption read _ResourceManager.
            DbC.RequireParameterNotNull(this, resourceManager);

            // Save the resource manager for use after calling the constructor.
            this._ResourceManager = resourceManager;

            // Initialize the images for testing/selection display
            this._ParityImageList.ColorDepth = ColorDepth.Depth8Bit;
            // Images must be added in this order. GetParityImageIndex maps equal to 0, unequal to
            // 1, non-comparable to 2 and dynamic to 3.
            this._ParityImageList.ImageSize = new Size(16, 16);
            this._ParityImageList.TransparentColor = System.Drawing.Color.Magenta;
            this._ParityImageList.Images.Add(
                resourceManager.GetImage(Images.ImageCompareIndicatorParityEqualSign));
            this._ParityImageList.Images.Add(
                resourceManager.GetImage(Images.ImageCompareIndicatorNonParityUnEqualSign));
            this._ParityImageList.Images.Add(
                resourceManager.GetImage(Images.ImageCompareIndicatorNotComparable));
            this._ParityImageList.Images.Add(
                resourceManager.GetImage(Images.ImageDynamicParameter));
            this._ComparisonTreeList.SelectImageList = this._ParityImageList;

            // Fill the dropdown box for mode selection
            DevExpress.XtraEditors.Controls.ComboBoxItemCollection itemCollection = this._ModeSelectionComboBoxEdit.Properties.Items;
            // Indices are given in the order the items are added, so they stay contiguous. With
            // only offline and file enabled, offline/file gets 0 and file/file gets 1, while
            // offline/online and online/file stay -1.
            int selectableModusCounter = 0;
            if (_EnableOffline && _EnableOnline)
            {
                itemCollection.Add(resourceManager.GetString(Strings.CompareOfflineOnline));
                this._OfflineOnlineIndex = selectableModusCounter;
                selectableModusCounter++;
            }
            
            if (_EnableOffline && _EnableFile)
            {
                itemCollection.Add(resourceManager.GetString(Strings.CompareOfflineFile));
                this._OfflineFileIndex = selectableModusCounter;
                selectableModusCounter++;
            }
            if (_EnableOnline && _EnableFile)
            {
                itemCollection.Add(resourceManager.GetString(Strings.CompareOnlineFile));
                this._OnlineFileIndex = selectableModusCounter;
                selectableModusCounter++;
            }

            // Comparisons, that involve file loading must also valid if offline and online option is set.
            if (_EnableFile)
            {
                itemCollection.Add(resourceManager.GetString(Strings.CompareTwoFiles));
                this._FileFileIndex = selectableModusCounter;
            }

            // Set the localized strings
            this._treeListLabelColumn.Caption = resourceManager.GetString(Strings.TreeListLabelColumnCaption);
            this._ModeLabel.Text              = resourceManager.GetString(Strings.LabelMode);
            this._Dataset1Label.Text          = resourceManager.GetString(Strings.LabelDataset1);
            this._Dataset2Label.Text          = resourceManager.GetString(Strings.LabelDataset2);
            this._ShowLabel.Text              = resourceManager.GetString(Strings.LabelShow);
            this._ShowEqualCheckEdit.Text     = resourceManager.GetString(Strings.LabelSimilar);
            this._ShowDifferencesCheckEdit.Text = resourceManager.GetString(Strings.LabelDifferent);
            this._ShowNonCompCheckEdit.Text   = resourceManager.GetString(Strings.LabelNonComparable);
            this._ShowOnlyDiffFilterCheckEdit.Text=resourceManager.GetString(Strings.LabelShowOnlyDifferences);
            this._CompareButton.Text          = resourceManager.GetString(Strings.CompareButton);
            this._CancelButton.Text           = resourceManager.GetString(Strings.ButtonCancel);
        }

        /// <summary>
        /// Gets called to notify the UI that the state has been changed.
        /// The GUI should show the GUI corresponding to the state.
        /// </summary>
        /// <param name="targetState">The state that should be displayed.</param>
        public void SignalStateMachineTransition(EGuiState targetState)
        {
            bool debugOut = Log.IsEnabledFor.Trace(this);

            if (this.InvokeRequired)
            {
                if (debugOut)
                {
                    Log.Trace(this, "SignalStateMachineTransition (InvokeRequired==true) to '" + targetState + "'");
                }

                SignalStateMachineTransitionDel del =
                    new SignalStateMachineTransitionDel(this.SignalStateMachineTransition);
                // BeginInvoke returns at once, so a transition requested from a worker thread is
                // applied later on the GUI thread, in the order the requests were queued.
                this._synchronizeInvoke.BeginInvoke(del, new object[] {targetState});
            }
            else
            {
                if (debugOut)
                {
                    Log.Trace(this, "SignalStateMachineTransition (InvokeRequired==false) to '" + targetState + "'");
                }

                switch (targetState)
                {
                    case EGuiState.InputSelection:
                        this._ModeSelectionComboBoxEdit.Enabled = true;
                        this._ModeLabel.Enabled = true;
                        this._Dataset1ButtonEdit.Enabled = true;
                        this._Dataset1Label.Enabled = true;
                        this._Dataset2ButtonEdit.Enabled = true;
                        this._Dataset2Label.Enabled = true;
                        this._CompareButton.Enabled = false;
                        this._CancelButton.Enabled = false;
                        this._ProgressBarControl.Enabled = false;
                        this._ShowDifferencesCheckEdit.Enabled = true;
                        this._ShowEqualCheckEdit.Enabled = true;
                        this._ShowNonCompCheckEdit.Enabled = true;
                        this._ShowLabel.Enabled = true;
                        this._ShowOnlyDiffFilterCheckEdit.Enabled = true;
                        this._ProgressBarControl.Position = 0;
                        this._ProgressMessageLabel.Text = string.Empty;
                        break;

                    case EGuiState.Ready:
                        this._ModeSelectionComboBoxEdit.Enabled = true;
                        this._ModeLabel.Enabled = true;
                        this._Dataset1ButtonEdit.Enabled = true;
                        this._Dataset1Label.Enabled = true;
                        this._Dataset2ButtonEdit.Enabled = true;
                        this._Dataset2Label.Enabled = true;
                        this._CompareButton.Enabled = true;
                        this._CancelButton.Enabled = false;
                        this._ProgressBarControl.Enabled = false;
                        this._ShowDifferencesCheckEdit.Enabled = true;
                        this._ShowEqualCheckEdit.Enabled = true;
                        this._ShowNonCompCheckEdit.Enabled = true;
                        this._ShowLabel.Enabled = true;
                        this._ShowOnlyDiffFilterCheckEdit.Enabled = true;
                        this._ProgressBarControl.Position = 0;
                        this._ProgressMessageLabel.Text = string.Empty;
                        break;
                        
                    case EGuiState.Printing:
                        this._ModeSelectionComboBoxEdit.Enabled = false;
                        this._ModeLabel.Enabled = false;
                        this._Dataset1ButtonEdit.Enabled = false;
                        this._Dataset1Label.Enabled = false;
                        this._Dataset2ButtonEdit.Enabled = false;
                        this._Dataset2Label.Enabled = false;
                        this._CompareButton.Enabled = false;
                        this._CancelButton.Enabled = false;
                        this._ProgressBarControl.Enabled = false;
                        this._ShowDifferencesCheckEdit.Enabled = false;
                        this._ShowEqualCheckEdit.Enabled = false;
                        this._ShowNonCompCheckEdit.Enabled = false;
                        this._ShowLabel.Enabled = false;
                        this._ShowOnlyDiffFilterCheckEdit.Enabled = false;
                        break;

                    case EGuiState.StartingReadingData:
                    case EGuiState.Canceling:
                        this._ModeSelectionComboBoxEdit.Enabled = false;
                        this._ModeLabel.Enabled = false;
                        this._Dataset1ButtonEdit.Enabled = false;
                        this._Dataset1Label.Enabled = false;
                        this._Dataset2ButtonEdit.Enabled = false;
                        this._Dataset2Label.Enabled = false;
                        this._CompareButton.Enabled = false;
                        this._CancelButton.Enabled = false;
                        this._ProgressBarControl.Enabled = false;
                        this._ShowDifferencesCheckEdit.Enabled = false;
                        this._ShowEqualCheckEdit.Enabled = false;
                        this._ShowNonCompCheckEdit.Enabled = false;
                        this._ShowLabel.Enabled = false;
                        this._ShowOnlyDiffFilterCheckEdit.Enabled = false;
                        break;

                    case EGuiState.ReadingData:
                        this._ModeSelectionComboBoxEdit.Enabled = false;
                        this._ModeLabel.Enabled = false;
                        this._Dataset1ButtonEdit.Enabled = false;
                        this._Dataset1Label.Enabled = false;
                        this._Dataset2ButtonEdit.Enabled = false;
                        this._Dataset2Label.Enabled = false;
                        this._CompareButton.Enabled = false;
                        this._CancelButton.Enabled = true;
                        this._ProgressBarControl.Enabled = true;
                        this._ShowDifferencesCheckEdit.Enabled = false;
                        this._ShowEqualCheckEdit.Enabled = false;
                        this._ShowNonCompCheckEdit.Enabled = false;
                        this._ShowLabel.Enabled = false;
                        this._ShowOnlyDiffFilterCheckEdit.Enabled = false;
                        break;

                    case EGuiState.Idle:
                    default:
                        // Reset the state of the GUI
                        this._ModeSelectionComboBoxEdit.SelectedIndex = -1;
                        this._ModeSelectionComboBoxEdit.Enabled = true;
                        this._ModeLabel.Enabled = true;
                        this._Dataset1ButtonEdit.Enabled = false;
                        this._Dataset1Label.Enabled = false;
                        this._Dataset2ButtonEdit.Enabled = false;
                        this._Dataset2Label.Enabled = false;
                        this._CompareButton.Enabled = false;
                        this._CancelButton.Enabled = false;
                        this._ProgressBarControl.Enabled = false;
                        this._ShowDifferencesCheckEdit.Enabled = true;
                        this._ShowEqualCheckEdit.Enabled = true;
                        this._ShowNonCompCheckEdit.Enabled = true;
                        this._ShowLabel.Enabled = true;
                        this._ShowOnlyDiffFilterCheckEdit.Enabled = true;
                        
                        // Reset old presentations.
                        this._ComparisonTreeList.ClearNodes();
                        // Clearing the cache stops the filter check boxes from rebuilding a stale
                        // result after the reset.
                        this._DisplayCache = null;
                        this._treeListLabelColumn.Caption = string.Empty;
                        this._treeListDatasetColumn1.Caption = string.Empty;
                        this._treeListDatasetColumn2.Caption = string.Empty;
                        this._HeaderLineCount = 0;
                        this._ProgressBarControl.Position = 0;
                        this._ProgressMessageLabel.Text = string.Empty;

                        break;
                }
            }
        }

        private delegate void SignalStateMachineTransitionDel(EGuiState targetState);

        /// <summary>
        /// Presents the comparison result.
        /// </summary>
        /// <param name="comparisonTree">A <see cref="ComparisonTreeContainer"/>
        /// object that holds the result of two comparions.</param>
        public void DisplayComparisonResult(ComparisonTreeContainer comparisonTree)
        {
            if (this.InvokeRequired)
            {
                DisplayComparisonResultDel del = new DisplayComparisonResultDel(this.DisplayComparisonResult);
                this._synchronizeInvoke.BeginInvoke(del, new object[] {comparisonTree});
            }
            else
            {
                // A null container or root leaves the current display and cache unchanged.
                if (comparisonTree != null && comparisonTree.TreeRootNode != null)
                {
                    this._ComparisonTreeList.ClearNodes();

                    //begin processing, indicates to control that its to be used as an unbound source
                    this._ComparisonTreeList.BeginUnboundLoad();

                    TreeListNode parent = null;

                    ComparisonTreeNode[] filtered = comparisonTree.TreeRootNode.Children;
                    // The type filter runs only when at least one type is hidden; with all three
                    // boxes checked the children are used unfiltered.
                    if (this._ShowDifferencesCheckEdit.Checked == false
                        || this._ShowEqualCheckEdit.Checked == false
                        || this._ShowNonCompCheckEdit.Checked == false)
                    {
                        // Filter node types as indicated by the configuration
                        ComparisonTreeFilter setFilter = new
                            ComparisonTreeFilter();
                        filtered = setFilter.Filter(comparisonTree.TreeRootNode.Children,
                            this._ShowEqualCheckEdit.Checked,
                            this._ShowDifferencesCheckEdit.Checked,
                            this._ShowNonCompCheckEdit.Checked,
                            true);
                    }
                    // This filter is applied to the output of the type filter above, so both
                    // restrictions hold together.
                    if (this._ShowOnlyDiffFilterCheckEdit.Checked)
                    {
                        // Filter according to the setting "only show differences".
                        // Note: It might be impossible to toggle a setting to show nodes that
                        // are not loaded into the tree list. Therefore the presented information
                        // has to be cached in "this._DisplayCache" for later retrieval.
                        ComparisonTreeFilter filterSetOnlyDifferences = new ComparisonTreeFilter();
                        filtered = filterSetOnlyDifferences.Filter(
                            filtered,
                            false,
                            true,
                            false, // removeNonCompNodes
                            false
                            );
                    }
                    // Reset the statusInfo-string, because it might have been filled already.
                    this._statusInfo = new StringBuilder();

                    //iterate through top level nodes and insert into tree view
                    for (int i = 0; i < filtered.Length; i++)
                    {
                        //do processing for Comparison Tree Nodes that depends on Tree Filter settings
                        filtered[i].ProcessCompare();

                        //add the node to the tree list view,
                        this.CreateSubNodes(parent, filtered[i]);
                    }
                    // Put the information about the tree into the text of the _ComparisonTreeList
                    // because Ranorex accesses the text, but not the item-count
                    this._ComparisonTreeList.AccessibilityObject.Name = "_ComparisonTreeList" + this._statusInfo;

                    // Save the correct, non-filtered tree in cache to retrieve it, if
                    // another filter setting is selected
                    this._DisplayCache = comparisonTree;

                    // Raised inside the unbound load and before the captions are set; listeners
                    // receive the unfiltered cache together with the only-differences flag.
                    this.RaiseDisplayDataChangedEvent();
                    //end processing
                    this._ComparisonTreeList.EndUnboundLoad();

                    //Show headline for each column 
                    this._treeListDatasetColumn1.Caption = this.GetColumnCaption(comparisonTree.Datasets[0]);
                    // Each caption call may raise the header height, so the column panel ends up
                    // tall enough for whichever dataset has more header lines.
                    this._treeListDatasetColumn2.Caption = this.GetColumnCaption(comparisonTree.Datasets[1]);
                }
            }
        }

        private delegate void DisplayComparisonResultDel(ComparisonTreeContainer comparisonTree);

        private delegate void ProgressNotificationDel(uint percent, string message);

        /// <summary>
        /// Delegate used to marshal <see cref="SetComparisonConfiguration"/> to the GUI thread.
        /// </summary>
        /// <param name="configuration">The new comparison configuration.</param>
        /// <param name="member">Specifies which member of the CompareConfig object
        /// has been changed.</param>
        delegate void SetComparisonConfigurationDelegate(
            ComparisonConfiguration configuration,
            BoDatasetMemberId member);

        /// <summary>
        /// Sets the configuration of the comparisons.
        /// </summary>
        /// <param name="configuration">The new comparison configuration.</param>
        /// <param name="member">Specifies which member of the CompareConfig object
        /// has been changed.</param>
        public void SetComparisonConfiguration(
            ComparisonConfiguration configuration,
            BoDatasetMemberId member)
        {
            if (this.InvokeRequired)
            {
                // Checked only on the marshalling path; a call already on the GUI thread is not
                // held to this rule.
                DbC.Require(this, this.InputModeSelectionChanged == null,
                    "SetComparisonConfiguration should be called during "
                    + "initialization before before any handlers registered "
                    + "to events like InputModeSelectionChanged"
                    );
                SetComparisonConfigurationDelegate del =
                    new SetComparisonConfigurationDelegate(this.SetComparisonConfiguration);
                this.Invoke(del, new object[] { configuration as System.Object, member as System.Object });
            }
            else
            {
                switch (member)
                {
                    case BoDatasetMemberId.ShowOnlyDifferences:
                        // Setting Checked raises OnlyDiffFilterCheckEdit_CheckedChanged when the
                        // value changes, which fires OnComparisonConfigurationChanged back and
                        // refilters a cached result.
                        this._ShowOnlyDiffFilterCheckEdit.Checked = 
                            configuration.ShowOnlyDifferences;
                        break;
                    
                    case BoDatasetMemberId.None:
                        // For example if only tolerances are to be set.
                        break;
                    
                    default:
                        // Any member other than ShowOnlyDifferences or None is a contract failure
                        // here.
                        DbC.Fail(this, string.Format(
                            "Unhandled case BoDatasetMemberId = {0}({1}",
                            member,
                            (int)member)
                            );
                        break;
                }
            }
        }

        /// <summary>
        /// Shows the amount of progress that has been made during an async
        /// operation like a comparison.
        /// </summary>
        /// <param name="percent">Percent of progress (an integer between zero and
        /// 100).</param>
        /// <param name="message">Provides additional information about the work
        /// in progress.</param>
        public void ProgressNotification(uint percent, string message)
        {
            // Check preconditions
            DbC.Require(this, percent <= 100, "Progress in percent cannot be larger than 100.");

            // See it and do it.
            if (this.InvokeRequired)
            {
                ProgressNotificationDel del = new ProgressNotificationDel(
                    this.ProgressNotification);
                this._synchronizeInvoke.BeginInvoke(del, new object[] {percent, message});
            }
            else
            {
                this._ProgressBarControl.EditValue = percent;
                // For example, message "Reading" with 40 percent shows "Reading - 40%".
                this._ProgressMessageLabel.Text = string.Format("{0} - {1}%", message, percent.ToString());
            }
        }

        /// <summary>
        /// This event is raised when the contents of the comparison tree has changed and
        /// the print module must refresh the print scope.
        /// </summary>
        public event PublishDisplayDataEventHandler DisplayDataChanged;

        #region private helpers
        /// <summary>
        /// After changing the scope of the displayed comparison tree, a
        /// PublishDisplayDataEvent has to be fired so that the Print module
        /// can print the appropriate dataset.
        /// </summary>
        private void RaiseDisplayDataChangedEvent() {
            if (this.DisplayDataChanged != null)
            {
                // Receivers get the unfiltered cache and the only-differences flag, not the set of
                // nodes currently shown.
                this.DisplayDataChanged(this._DisplayCache, this._ShowOnlyDiffFilterCheckEdit.Checked);
            }
        }

        #region helpers for UIVal
        /// <summary>
        /// This method puts the text out as a suffix for the node information
        /// that is accessed by Ranorex. Ranorex enables to access the tree list information,
        /// but we cannot get the child count of the treeListView, which says how many nodes
        /// are to be accessed. Therefore the not visible child count is just put into the text
        /// of the tree list view.
        /// The original label would be "label", while val1 and val2 have the values to be shown.
        /// This method is used to add this information to the member variable StatusInfo.
        /// </summary>
        private void AddForRanorexStatusInfo(int id, int image, string reference, string label, string val1, string val2)
        {
            // Each node adds one line. For example, node 5 with image 1 gives
            // ":Node5_1_Param_ref_Label_text_Value1_a_Value2_b".
            _statusInfo.Append(System.Environment.NewLine);
            _statusInfo.Append(":Node");
            _statusInfo.Append(id);
            _statusInfo.Append("_");
            _statusInfo.Append(image);
            _statusInfo.Append("_Param_");
            _statusInfo.Append(reference);
            _statusInfo.Append("_Label_");
            _statusInfo.Append(label);
            _statusInfo.Append("_Value1_");
            _statusInfo.Append(val1);
            _statusInfo.Append("_Value2_");
            _statusInfo.Append(val2);
        } // AddForRanorexStatusInfo

        /// <summary>
        /// This method puts the text out as a suffix for the node information
        /// that is accessed by Ranorex. Ranorex enables to access the tree list information,
        /// but we cannot get the child count of the treeListView, which says how many nodes
        /// are to be accessed. Therefore the not visible child count is just put into the text
        /// of the tree list view.
        /// The original label would be "label". This method is used
        ///  to add this information to the member variable StatusInfo.
        /// </summary>
        private void AddForRanorexStatusInfo(int id, int image, string reference, string label)
        {
            // Menu nodes use "_Menu_" where parameters use "_Param_" and carry no values.
            _statusInfo.Append(System.Environment.NewLine);
            _statusInfo.Append(":Node");
            _statusInfo.Append(id);
            _statusInfo.Append("_");
            _statusInfo.Append(image);
            _statusInfo.Append("_Menu_");
            _statusInfo.Append(reference);
            _statusInfo.Append("_Label_");
            _statusInfo.Append(label);
        } // AddForRanorexStatusInfo
        #endregion helpers for UIVal

        //populate a new branch
        private void CreateSubNodes(TreeListNode parentNode, ComparisonTreeNode comparisonTreeNode)
        {
            //get the ID of the parent, set to -1 if null
            int id;
            if (parentNode == null)
            {
                // -1 makes AppendNode create a top-level node.
                id = -1;
            }
            else
            {
                id = parentNode.Id;
            }


            //determine the level image to use
            int imageIndex = this.GetParityImageIndex(comparisonTreeNode.Parity);

            //if the node is itself a menu
            if (comparisonTreeNode is ComparisonTreeNodeMenu)
            {
                //set the current node as the new parent
                ComparisonTreeNodeMenu currentNode = (comparisonTreeNode as ComparisonTreeNodeMenu);


                //add a new node under the parent node passed in
                //and 2 images (in the same order in which the image list is generated)
                TreeListNode newNode;
                newNode = this._ComparisonTreeList.AppendNode(new object[] { currentNode.ItemLabel, null, null }, id, imageIndex, imageIndex, -1);
                AddForRanorexStatusInfo(newNode.Id, imageIndex, currentNode.ReferenceValue, currentNode.ItemLabel);

                //iterate through the child nodes of the current node
                //and recursively call this method for them
                for (int i = 0; i < currentNode.Children.Length; i++)
                {
                    CreateSubNodes(newNode, currentNode.Children[i]);
                }

                // Remove the node, if it is empty because all children have been removed
                // by the filter settings.
                if (!newNode.HasChildren)
                {
                    // A menu whose children were all filtered out or skipped is removed after its
                    // subtree is built. The line already appended to the status text stays.
                    this._ComparisonTreeList.DeleteNode(newNode);
                }
            }
            else if (comparisonTreeNode is ComparisonTreeNodeParameter)
            {
                //add a new parameter under the parent node with the data
                ComparisonTreeNodeParameter currentNode = (comparisonTreeNode as ComparisonTreeNodeParameter);

                // A parameter whose master value is invalid is left out of both the tree and the
                // status text.
                if (currentNode.MasterValueIsValid)
                {

                    TreeListNode newNode;
                    // Each parameter row must carry exactly two comparison values, one per dataset
                    // column.
                    newNode = this._ComparisonTreeList.AppendNode(new object[] { currentNode.ItemLabel,
						    currentNode.ComparisonDataValues[0].ToString(), currentNode.ComparisonDataValues[1].ToString() },
						    id, imageIndex, imageIndex, -1);
                    AddForRanorexStatusInfo(newNode.Id, imageIndex, currentNode.ReferenceValue, currentNode.ItemLabel,
                        currentNode.ComparisonDataValues[0].ToString(), currentNode.ComparisonDataValues[1].ToString());
                }
            }
        }

        /// <summary>
        /// Gets the index of the parity image to be shown in the comparison tree.
        /// </summary>
        /// <param name="parity">The parity state of the current node.</param>
        /// <returns>An integer pointing to the parity image or
        /// if the parity state is not valid, 0 is returned resulting in the comparison
        /// indicator displayed.</returns>
        private int GetParityImageIndex(ComparisonTreeNode.ParityState parity)
        {
            int result = 0; // The comparison indicator will be the default value

            // Any parity not listed, including equal, falls back to index 0, the first image
            // added.
            if (parity == ComparisonTreeNode.ParityState.UnEqual)
            {
                result = 1;
            }
            else if (parity == ComparisonTreeNode.ParityState.NonComparable)
            {
                result = 2;
            }
            else if (parity == ComparisonTreeNode.ParityState.IsDynamic)
            {
                result = 3;
            }

            return result;
        }

        /// <summary>
        /// Returns the caption for a column of the tree list view.
        /// </summary>
        /// <param name="datasetMetaInformation">The dataset meta information for which the caption 
        /// should be created.</param>
        /// <returns>The caption of the column</returns>
        private string GetColumnCaption(DatasetMetaInformation datasetMetaInformation)
        {
            DbC.RequireParameterNotNull(this, datasetMetaInformation);

            StringBuilder sb = new StringBuilder();
            // The type line always counts as one line; each non-empty device field below adds one
            // more.
            int headerLineCount = 1; // There's at least one line of header information

            // The dataset type text decides what information about the dataset
            // to show after, because they are distinctly different.
            switch (datasetMetaInformation.DatasetType)
            {
                case DatasetMetaInformation.EDatasetType.File:
                    {
                        sb.Append(this._ResourceManager.GetString(Strings.TreeListFileColumnCaption));
                        sb.Append(": " + ((FileDatasetMetaInformation)(datasetMetaInformation)).Name);
                        break;
                    }
                case DatasetMetaInformation.EDatasetType.Online:
                    {
                        sb.Append(this._ResourceManager.GetString(Strings.TreeListOnlineColumnCaption));
                        sb.Append(": "
                            + datasetMetaInformation.TimeRead.ToShortDateString()
                            + " "
                            + datasetMetaInformation.TimeRead.ToShortTimeString()
                            );
                        break;
                    }
                case DatasetMetaInformation.EDatasetType.Offline:
                    {
                        sb.Append(this._ResourceManager.GetString(Strings.TreeListOfflineColumnCaption));
                        sb.Append(": "
                            + datasetMetaInformation.TimeRead.ToShortDateString()
                            + " "
                            + datasetMetaInformation.TimeRead.ToShortTimeString()
                            );
                        break;
                    }
            }

            // Null and empty fields are both skipped, so they add neither text nor a header line.
            if( datasetMetaInformation.DeviceTag != null && datasetMetaInformation.DeviceTag != string.Empty)
            {
                sb.Append(Environment.NewLine 
                    + this._ResourceManager.GetString(Strings.HeaderLabelDeviceTag)
                    + " "
                    + datasetMetaInformation.DeviceTag);
                headerLineCount++;
            }

            if( datasetMetaInformation.DeviceName != null && datasetMetaInformation.DeviceName != string.Empty)
            {
                sb.Append(Environment.NewLine 
                    + this._ResourceManager.GetString(Strings.HeaderLabelDeviceName) 
                    + " " 
                    + datasetMetaInformation.DeviceName);
                headerLineCount++;
            }

            if( datasetMetaInformation.DeviceType != null && datasetMetaInformation.DeviceType != string.Empty)
            {
                sb.Append(Environment.NewLine 
                    + this._ResourceManager.GetString(Strings.HeaderLabelDeviceType)
                    + " "
                    + datasetMetaInformation.DeviceType);
                headerLineCount++;
            }

            if( datasetMetaInformation.DeviceRev != null && datasetMetaInformation.DeviceRev != string.Empty)
            {
                sb.Append(Environment.NewLine 
                    + this._ResourceManager.GetString(Strings.HeaderLabelDeviceRev)
                    + " "
                    + datasetMetaInformation.DeviceRev);
                headerLineCount++;
            }

            if( datasetMetaInformation.ENP_FwVers != null && datasetMetaInformation.ENP_FwVers != string.Empty)
            {
                sb.Append(Environment.NewLine 
                    + this._ResourceManager.GetString(Strings.HeaderLabelFwVers)
                    + " "
                    + datasetMetaInformation.ENP_FwVers);
                headerLineCount++;
            }

            // The header only ever grows between resets. With three lines it becomes 3 * 13 + 8 =
            // 47 pixels.
            if (headerLineCount > this._HeaderLineCount)
            {
                this._HeaderLineCount = headerLineCount;
                this.RescaleHeaderHeight();
            }

            return sb.ToString();
        }

        /// <summary>
        /// Rescales the header height of the tree list view, so that all
        /// header information can be shown.
        /// </summary>
        private void RescaleHeaderHeight()
        {
            // The number _HeaderHeightOffset is an additional buffer (not needed exactly)
            this._ComparisonTreeList.ColumnPanelRowHeight = 
                this._HeaderLineCount * _HeaderLineHeight + _HeaderHeightOffset;
        }

        /// <summary>
        /// Puts out a recommended directory where the action to export the HTML file
        /// could save the file to next time. 
        /// </summary>
        /// <returns>Returns the directory path</returns>
        private string MakeProposedDirectory()
        {
            // The current usage of this string is to have an initial directory
            // when the user clicks the "Browse" button to select a datset file.
            string documentsDir;
			
            // Get the common documents folder from the registry.
            Microsoft.Win32.RegistryKey regKey= Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Shell Folders");
            // A missing key or value fails the contract in the constructor, before the panel
            // exists.
            DbC.Require(this, regKey != null, "Cannot get the shell folders from the registry");
            object val = regKey.GetValue("Common Documents");
            DbC.Require(this, val != null, "Cannot get the common document folder from the registry");
            documentsDir = val.ToString();
            string newFilePath = documentsDir + "\\ExampleVendor\\DTM\\Export";
            Log.Trace(this, "Proposed directory is " + newFilePath);

            DirectoryInfo outputDirInfoObject = new DirectoryInfo(newFilePath);
            if (outputDirInfoObject.Exists)
            {
                Log.Trace(this, "The directory exists already. No need to create it.");
            }
            else
            {
                Log.Trace(this, "The directory doesn't exist. Create directory " + newFilePath + " ...");
                // The directory is created when the panel is constructed, even if the dialog is
                // never opened.
                Directory.CreateDirectory(newFilePath);
            }
            return newFilePath;
        }
        #endregion
        #endregion
       
        #region members
        private const string AutomationDescriptionFilename = "AutomationDescription.xml";

        // Height of one header line of the tree list view
        private const int _HeaderLineHeight = 13;

        // Additional buffer for the header height of the tree list view
        private const int _HeaderHeightOffset = 8;

        private ImageList _ParityImageList;
        private DevExpress.XtraEditors.ComboBoxEdit _ModeSelectionComboBoxEdit;
        private DevExpress.XtraEditors.LabelControl _ModeLabel;
        private DevExpress.XtraEditors.LabelControl _Dataset1Label;
        private DevExpress.XtraEditors.LabelControl _Dataset2Label;
        private DevExpress.XtraEditors.SimpleButton _CompareButton;
        private DevExpress.XtraEditors.SimpleButton _CancelButton;
        private DevExpress.XtraTreeList.TreeList _ComparisonTreeList;
        private DevExpress.XtraEditors.GroupControl _DatasetSelectionGroupControl;
        private DevExpress.XtraEditors.GroupControl _BottomButtonsGroupControl;
        private DevExpress.XtraEditors.ButtonEdit _Dataset1ButtonEdit;
        private DevExpress.XtraEditors.ButtonEdit _Dataset2ButtonEdit;
        private DevExpress.XtraTreeList.Columns.TreeListColumn _treeListLabelColumn;
        private DevExpress.XtraTreeList.Columns.TreeListColumn _treeListDatasetColumn1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn _treeListDatasetColumn2;
        private DevExpress.XtraEditors.ProgressBarControl _ProgressBarControl;
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.LabelControl _ProgressMessageLabel;
        private DevExpress.XtraEditors.GroupControl _FilterSelectionGroupControl;
        private DevExpress.XtraEditors.CheckEdit _ShowDifferencesCheckEdit;
        private DevExpress.XtraEditors.CheckEdit _ShowEqualCheckEdit;
        private DevExpress.XtraEditors.CheckEdit _ShowNonCompCheckEdit;
        private DevExpress.XtraEditors.LabelControl _ShowLabel;

        // The property "SynchronizeInvoke" - see the Infrastructure.Dbc class for more information
        private readonly ISynchronizeInvoke _synchronizeInvoke;

        // Cache of the comparison result from the last comparison
        private ComparisonTreeContainer _DisplayCache;
        // required for text localization
        private IResourceManager _ResourceManager;

        // A buffer of a file selection that is independent of the active mode
        private FileInfo _File1SelectionBuffer;

        // A counter for the number of lines describing the datasets.
        private int _HeaderLineCount;

        // Objects for the file open dialog
        private System.Windows.Forms.OpenFileDialog openFileDialog = new OpenFileDialog();
        private DevExpress.XtraEditors.CheckEdit _ShowOnlyDiffFilterCheckEdit;

        // Indices of the selectable modes in the mode selection dropdown box (-1 if not available)
        private int _OfflineOnlineIndex = -1;
        /// <summary>
        /// These indices keep -1 until InitializeLocalization assigns the modes that are enabled.
        /// </summary>
        private int _OfflineFileIndex = -1;
        private int _OnlineFileIndex = -1;
        private int _FileFileIndex = -1;

        // Holds Ranorex information (non-visible part of child nodes in tree-list)
        // as text extension for the tree-list caption.
        private StringBuilder _statusInfo = new StringBuilder();
        #endregion
    }
}
