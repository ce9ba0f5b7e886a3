using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using CoDIA.BasicDataTypes;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.AsynchronousExecution.Implementation;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Localization;
using CoDIA.Infrastructure.Logging;
using CoDIA.Services.Application.DataAccess;
using CoDIA.Services.Application.DataAccess.DataAccessService;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService;
using ZenbeFen.Components.CoDIAbased.RENVENIA.AboutBoxDialog.Resources;
using DataAccessService = CoDIA.Services.Application.DataAccess.DataAccessService;
using DataAccessClientData = CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService.DataAccessClientData;

namespace ZenbeFen.Components.CoDIAbased.RENVENIA.AboutBoxDialog
{
	public class MainContentPanel : DevExpress.XtraEditors.XtraUserControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Bottom logo, placed to the right of the three bottom labels by FillPresentation and
		/// shown or hidden together with them.
		/// </summary>
		private System.Windows.Forms.PictureBox _CWLogoPictureBox;
		private System.Windows.Forms.Panel _LogoPanel;
		/// <summary>
		/// Top logo that lives inside _LogoPanel; FillPresentation resizes it to its image and
		/// centres it in that panel.
		/// </summary>
		private System.Windows.Forms.PictureBox _EHLogoPictureBox;
		/// <summary>
		/// Its Click event is wired to _CopyExtInfoButton_Click in InitializeComponent.
		/// </summary>
		private DevExpress.XtraEditors.SimpleButton _CopyToClipboardButton;
		
    /// <summary>
    /// Fixed width shared by the three bottom text labels; the centring of the logo and labels in
    /// FillPresentation depends on it.
    /// </summary>
    private const int _BottomLabelWidth = 200;
    
    /// <summary>
    /// Device type value label for the date; it receives a short date string from sequence case 2.
    /// </summary>
    private DevExpress.XtraEditors.LabelControl _DeviceDateDisplay;
    private DevExpress.XtraEditors.LabelControl _DeviceStringLabel;
    /// <summary>
    /// Shows the device name read under client reference 0.
    /// </summary>
    private DevExpress.XtraEditors.LabelControl _DeviceStringDisplayLabel;
    /// <summary>
    /// The three bottom labels are right-aligned in the designer, so their text ends next to the
    /// logo that FillPresentation places just after them.
    /// </summary>
    private DevExpress.XtraEditors.LabelControl _CreatedWithLabel;
    private DevExpress.XtraEditors.LabelControl _DtmStudioCodiaLabel;
    private DevExpress.XtraEditors.LabelControl _CopyrightLabel;
    private DevExpress.XtraEditors.LabelControl _DeviceVersionLabel;
    /// <summary>
    /// Shows the device application version read under client reference 1.
    /// </summary>
    private DevExpress.XtraEditors.LabelControl _DeviceVersionDisplayLabel;
    private DevExpress.XtraEditors.LabelControl _DeviceDateLabel;
    
    /// <summary>
    /// Groups the setup name, version and manufacturer, which come from the information file that
    /// the device model read points to.
    /// </summary>
    private DevExpress.XtraEditors.GroupControl _SetupInfoGroupLabel;
    private DevExpress.XtraEditors.LabelControl _SetupInfoNameLabel;
    private DevExpress.XtraEditors.LabelControl _SetupInfoVersionLabel;
    private DevExpress.XtraEditors.LabelControl _SetupInfoManufacturerLabel;
    private DevExpress.XtraEditors.LabelControl _SetupInfoNameDisplay;
    private DevExpress.XtraEditors.LabelControl _SetupInfoVersionDisplay;
    private DevExpress.XtraEditors.LabelControl _SetupInfoManufacturerDisplay;
    
    /// <summary>
    /// Groups the DTM name, taken from the module configuration, and the DTM version and date,
    /// taken from the device model's product information.
    /// </summary>
    private DevExpress.XtraEditors.GroupControl _DtmInfoGroupLabel;
    private DevExpress.XtraEditors.LabelControl _DtmInfoNameLabel;
    private DevExpress.XtraEditors.LabelControl _DtmInfoVersionLabel;
    private DevExpress.XtraEditors.LabelControl _DtmInfoDateLabel;
    private DevExpress.XtraEditors.LabelControl _DtmInfoNameDisplay;
    private DevExpress.XtraEditors.LabelControl _DtmInfoVersionDisplay;
    private DevExpress.XtraEditors.LabelControl _DtmInfoDateDisplay;

    /// <summary>
    /// Its Left and Width are the reference for centring the bottom labels and logo in
    /// FillPresentation.
    /// </summary>
    private DevExpress.XtraEditors.GroupControl _DevTypeInfoGroupLabel;
    
    /// <summary>
    /// Null until InitializeLocalization; FillPresentation dereferences it for every caption and
    /// both images.
    /// </summary>
    private IResourceManager _ResourceManager;
    /// <summary>
    /// Used by the read sequence and handed to the environment information host on each copy.
    /// </summary>
    private IDataAccessServer _BODataAccessServer;
    /// <summary>
    /// Null until SetModuleConfig; the copy handler requires it and passes it to the environment
    /// information host.
    /// </summary>
    private Hashtable _ModuleConfig;

    /// <summary>
    /// Result of parsing the information file in sequence case 5; it stays null if that case never
    /// runs and is reset to null when parsing throws.
    /// </summary>
    private InfoFileReader.AboutBoxInformation _aboutBoxInformation;

    /// <summary>
    /// Backing values for the clipboard export; they stay empty until the matching setter runs, so
    /// an early copy writes empty elements.
    /// </summary>
    private string _setupInformationName;
    private string _setupInformationVersion;
    private string _setupInformationManufacturer;
    
	  /// <summary>
	  /// The DTM name is set only through SetModuleConfig, while version and date come from the
	  /// device model read.
	  /// </summary>
	  private string _dtmInformationName;
	  private string _dtmInformationVersion;
	  private string _dtmInformationDate;
	  
	  /// <summary>
	  /// Filled from client references 0, 1 and 2 of the device model read.
	  /// </summary>
	  private string _deviceTypeInformationName;
	  private string _deviceTypeInformationVersion;
	  private string _deviceTypeInformationDate;

    /// <summary>
    /// Controls the three bottom text lines and the logo below the device type group. Defaults to
    /// true and can be changed through the module configuration.
    /// </summary>
    bool _copyrightInformationVisible;

		/// <summary>
		/// Creates the designer controls with their placeholder captions; the real texts appear
		/// only after InitializeLocalization.
		/// </summary>
		public MainContentPanel()
		{
			_BODataAccessServer = null;
			
			// Must run before any setter is called, because every setter writes to a control that
			// is created here.
			InitializeComponent();
			
			_ModuleConfig = null;
			
      // Empty strings rather than null so the clipboard export never writes null into an element.
      _setupInformationName = string.Empty;
      _setupInformationVersion = string.Empty;
      _setupInformationManufacturer = string.Empty;
			
			_dtmInformationName = string.Empty;
			_dtmInformationVersion = string.Empty;
			_dtmInformationDate = string.Empty;
			
			_deviceTypeInformationName = string.Empty;
			_deviceTypeInformationVersion = string.Empty;
			_deviceTypeInformationDate = string.Empty;

      _copyrightInformationVisible = true;
      
      _aboutBoxInformation = null;
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer container is disposed here; the child controls in Controls are
			// disposed by the base class.
			if(disposing)
			{
				if(components!=null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
      this._DeviceDateLabel = new DevExpress.XtraEditors.LabelControl();
      this._CopyToClipboardButton = new DevExpress.XtraEditors.SimpleButton();
      this._DeviceStringLabel = new DevExpress.XtraEditors.LabelControl();
      this._LogoPanel = new System.Windows.Forms.Panel();
      this._EHLogoPictureBox = new System.Windows.Forms.PictureBox();
      this._CWLogoPictureBox = new System.Windows.Forms.PictureBox();
      this._DevTypeInfoGroupLabel = new DevExpress.XtraEditors.GroupControl();
      this._DeviceVersionDisplayLabel = new DevExpress.XtraEditors.LabelControl();
      this._DeviceVersionLabel = new DevExpress.XtraEditors.LabelControl();
      this._DeviceStringDisplayLabel = new DevExpress.XtraEditors.LabelControl();
      this._DeviceDateDisplay = new DevExpress.XtraEditors.LabelControl();
      this._CreatedWithLabel = new DevExpress.XtraEditors.LabelControl();
      this._DtmStudioCodiaLabel = new DevExpress.XtraEditors.LabelControl();
      this._CopyrightLabel = new DevExpress.XtraEditors.LabelControl();
      this._SetupInfoGroupLabel = new DevExpress.XtraEditors.GroupControl();
      this._SetupInfoManufacturerDisplay = new DevExpress.XtraEditors.LabelControl();
      this._SetupInfoVersionDisplay = new DevExpress.XtraEditors.LabelControl();
      this._SetupInfoNameDisplay = new DevExpress.XtraEditors.LabelControl();
      this._SetupInfoManufacturerLabel = new DevExpress.XtraEditors.LabelControl();
      this._SetupInfoVersionLabel = new DevExpress.XtraEditors.LabelControl();
      this._SetupInfoNameLabel = new DevExpress.XtraEditors.LabelControl();
      this._DtmInfoGroupLabel = new DevExpress.XtraEditors.GroupControl();
      this._DtmInfoDateDisplay = new DevExpress.XtraEditors.LabelControl();
      this._DtmInfoVersionDisplay = new DevExpress.XtraEditors.LabelControl();
      this._DtmInfoNameDisplay = new DevExpress.XtraEditors.LabelControl();
      this._DtmInfoDateLabel = new DevExpress.XtraEditors.LabelControl();
      this._DtmInfoVersionLabel = new DevExpress.XtraEditors.LabelControl();
      this._DtmInfoNameLabel = new DevExpress.XtraEditors.LabelControl();
      this._LogoPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this._DevTypeInfoGroupLabel)).BeginInit();
      this._DevTypeInfoGroupLabel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this._SetupInfoGroupLabel)).BeginInit();
      this._SetupInfoGroupLabel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this._DtmInfoGroupLabel)).BeginInit();
      this._DtmInfoGroupLabel.SuspendLayout();
      this.SuspendLayout();
      // 
      // _DeviceDateLabel
      // 
      this._DeviceDateLabel.Appearance.Options.UseTextOptions = true;
      this._DeviceDateLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
      this._DeviceDateLabel.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
      this._DeviceDateLabel.Location = new System.Drawing.Point(8, 96);
      this._DeviceDateLabel.Name = "_DeviceDateLabel";
      this._DeviceDateLabel.Size = new System.Drawing.Size(128, 24);
      this._DeviceDateLabel.TabIndex = 0;
      this._DeviceDateLabel.Text = "#DeviceDateLabel#";
      // 
      // _CopyToClipboardButton
      // 
      this._CopyToClipboardButton.Location = new System.Drawing.Point(312, 500);
      this._CopyToClipboardButton.Name = "_CopyToClipboardButton";
      this._CopyToClipboardButton.Size = new System.Drawing.Size(120, 23);
      this._CopyToClipboardButton.TabIndex = 2;
      this._CopyToClipboardButton.Text = "#Copy to clipboard#";
      this._CopyToClipboardButton.Click += new System.EventHandler(this._CopyExtInfoButton_Click);
      // 
      // _DeviceStringLabel
      // 
      this._DeviceStringLabel.Appearance.Options.UseTextOptions = true;
      this._DeviceStringLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
      this._DeviceStringLabel.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
      this._DeviceStringLabel.Location = new System.Drawing.Point(8, 32);
      this._DeviceStringLabel.Name = "_DeviceStringLabel";
      this._DeviceStringLabel.Size = new System.Drawing.Size(128, 24);
      this._DeviceStringLabel.TabIndex = 3;
      this._DeviceStringLabel.Text = "#DeviceString#";
      // 
      // _LogoPanel
      // 
      this._LogoPanel.BackColor = System.Drawing.Color.White;
      this._LogoPanel.Controls.Add(this._EHLogoPictureBox);
      this._LogoPanel.Location = new System.Drawing.Point(8, 8);
      this._LogoPanel.Name = "_LogoPanel";
      this._LogoPanel.Size = new System.Drawing.Size(424, 80);
      this._LogoPanel.TabIndex = 6;
      // 
      // _EHLogoPictureBox
      // 
      this._EHLogoPictureBox.Location = new System.Drawing.Point(144, 16);
      this._EHLogoPictureBox.Name = "_EHLogoPictureBox";
      this._EHLogoPictureBox.Size = new System.Drawing.Size(112, 32);
      this._EHLogoPictureBox.TabIndex = 0;
      this._EHLogoPictureBox.TabStop = false;
      // 
      // _CWLogoPictureBox
      // 
      this._CWLogoPictureBox.Location = new System.Drawing.Point(336, 536);
      this._CWLogoPictureBox.Name = "_CWLogoPictureBox";
      this._CWLogoPictureBox.Size = new System.Drawing.Size(96, 50);
      this._CWLogoPictureBox.TabIndex = 1;
      this._CWLogoPictureBox.TabStop = false;
      // 
      // _DevTypeInfoGroupLabel
      // 
      this._DevTypeInfoGroupLabel.Controls.Add(this._DeviceVersionDisplayLabel);
      this._DevTypeInfoGroupLabel.Controls.Add(this._DeviceVersionLabel);
      this._DevTypeInfoGroupLabel.Controls.Add(this._DeviceStringDisplayLabel);
      this._DevTypeInfoGroupLabel.Controls.Add(this._DeviceStringLabel);
      this._DevTypeInfoGroupLabel.Controls.Add(this._DeviceDateLabel);
      this._DevTypeInfoGroupLabel.Controls.Add(this._DeviceDateDisplay);
      this._DevTypeInfoGroupLabel.Location = new System.Drawing.Point(8, 368);
      this._DevTypeInfoGroupLabel.Name = "_DevTypeInfoGroupLabel";
      this._DevTypeInfoGroupLabel.Size = new System.Drawing.Size(424, 128);
      this._DevTypeInfoGroupLabel.TabIndex = 7;
      this._DevTypeInfoGroupLabel.Text = "#DevTypeInfoGroupLabel#";
      // 
      // _DeviceVersionDisplayLabel
      // 
      this._DeviceVersionDisplayLabel.Appearance.Options.UseTextOptions = true;
      this._DeviceVersionDisplayLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
      this._DeviceVersionDisplayLabel.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
      this._DeviceVersionDisplayLabel.Location = new System.Drawing.Point(144, 64);
      this._DeviceVersionDisplayLabel.Name = "_DeviceVersionDisplayLabel";
      this._DeviceVersionDisplayLabel.Size = new System.Drawing.Size(272, 24);
      this._DeviceVersionDisplayLabel.TabIndex = 12;
      this._DeviceVersionDisplayLabel.Text = "#DeviceVersionDisplay#";
      // 
      // _DeviceVersionLabel
      // 
      this._DeviceVersionLabel.Appearance.Options.UseTextOptions = true;
      this._DeviceVersionLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
      this._DeviceVersionLabel.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
      this._DeviceVersionLabel.Location = new System.Drawing.Point(8, 64);
      this._DeviceVersionLabel.Name = "_DeviceVersionLabel";
      this._DeviceVersionLabel.Size = new System.Drawing.Size(128, 24);
      this._DeviceVersionLabel.TabIndex = 11;
      this._DeviceVersionLabel.Text = "#DeviceVersion#";
      // 
      // _DeviceStringDisplayLabel
      // 
      this._DeviceStringDisplayLabel.Appearance.Options.UseTextOptions = true;
      this._DeviceStringDisplayLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
      this._DeviceStringDisplayLabel.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
      this._DeviceStringDisplayLabel.Location = new System.Drawing.Point(144, 32);
      this._DeviceStringDisplayLabel.Name = "_DeviceStringDisplayLabel";
      this._DeviceStringDisplayLabel.Size = new System.Drawing.Size(272, 24);
      this._DeviceStringDisplayLabel.TabIndex = 9;
      this._DeviceStringDisplayLabel.Text = "#DeviceStringDisplay#";
      // 
      // _DeviceDateDisplay
      // 
      this._DeviceDateDisplay.Appearance.Options.UseTextOptions = true;
      this._DeviceDateDisplay.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
      this._DeviceDateDisplay.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
      this._DeviceDateDisplay.Location = new System.Drawing.Point(144, 96);
      this._DeviceDateDisplay.Name = "_DeviceDateDisplay";
      this._DeviceDateDisplay.Size = new System.Drawing.Size(272, 24);
      this._DeviceDateDisplay.TabIndex = 8;
      this._DeviceDateDisplay.Text = "#DeviceDateDisplay#";
      // 
      // _CreatedWithLabel
      // 
      this._CreatedWithLabel.Appearance.Options.UseTextOptions = true;
      this._CreatedWithLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      this._CreatedWithLabel.Location = new System.Drawing.Point(8, 536);
      this._CreatedWithLabel.Name = "_CreatedWithLabel";
      this._CreatedWithLabel.Size = new System.Drawing.Size(320, 16);
      this._CreatedWithLabel.TabIndex = 8;
      this._CreatedWithLabel.Text = "#ThisDtmWasCreatedWith#";
      // 
      // _DtmStudioCodiaLabel
      // 
      this._DtmStudioCodiaLabel.Appearance.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
      this._DtmStudioCodiaLabel.Appearance.Options.UseFont = true;
      this._DtmStudioCodiaLabel.Appearance.Options.UseTextOptions = true;
      this._DtmStudioCodiaLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      this._DtmStudioCodiaLabel.Location = new System.Drawing.Point(8, 560);
      this._DtmStudioCodiaLabel.Name = "_DtmStudioCodiaLabel";
      this._DtmStudioCodiaLabel.Size = new System.Drawing.Size(320, 16);
      this._DtmStudioCodiaLabel.TabIndex = 9;
      this._DtmStudioCodiaLabel.Text = "#DtmStudioCodia#";
      // 
      // _CopyrightLabel
      // 
      this._CopyrightLabel.Appearance.Options.UseTextOptions = true;
      this._CopyrightLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      this._CopyrightLabel.Location = new System.Drawing.Point(8, 584);
      this._CopyrightLabel.Name = "_CopyrightLabel";
      this._CopyrightLabel.Size = new System.Drawing.Size(320, 16);
      this._CopyrightLabel.TabIndex = 10;
      this._CopyrightLabel.Text = "#Copyright#";
      // 
      // _SetupInfoGroupLabel
      // 
      this._SetupInfoGroupLabel.Controls.Add(this._SetupInfoManufacturerDisplay);
      this._SetupInfoGroupLabel.Controls.Add(this._SetupInfoVersionDisplay);
      this._SetupInfoGroupLabel.Controls.Add(this._SetupInfoNameDisplay);
      this._SetupInfoGroupLabel.Controls.Add(this._SetupInfoManufacturerLabel);
      this._SetupInfoGroupLabel.Controls.Add(this._SetupInfoVersionLabel);
      this._SetupInfoGroupLabel.Controls.Add(this._SetupInfoNameLabel);
      this._SetupInfoGroupLabel.Location = new System.Drawing.Point(8, 96);
      this._SetupInfoGroupLabel.Name = "_SetupInfoGroupLabel";
      this._SetupInfoGroupLabel.Size = new System.Drawing.Size(424, 128);
      this._SetupInfoGroupLabel.TabIndex = 11;
      this._SetupInfoGroupLabel.Text = "#SetupInfoGroupLabel#";
      // 
      // _SetupInfoManufacturerDisplay
      // 
      this._SetupInfoManufacturerDisplay.Appearance.Options.UseTextOptions = true;
      this._SetupInfoManufacturerDisplay.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
      this._SetupInfoManufacturerDisplay.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
      this._SetupInfoManufacturerDisplay.Location = new System.Drawing.Point(144, 96);
      this._SetupInfoManufacturerDisplay.Name = "_SetupInfoManufacturerDisplay";
      this._SetupInfoManufacturerDisplay.Size = new System.Drawing.Size(272, 24);
      this._SetupInfoManufacturerDisplay.TabIndex = 5;
      this._SetupInfoManufacturerDisplay.Text = "#SetupInfoManufacturerDisplay#";
      // 
      // _SetupInfoVersionDisplay
      // 
      this._SetupInfoVersionDisplay.Appearance.Options.UseTextOptions = true;
      this._SetupInfoVersionDisplay.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
      this._SetupInfoVersionDisplay.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
      this._SetupInfoVersionDisplay.Location = new System.Drawing.Point(144, 64);
      this._SetupInfoVersionDisplay.Name = "_SetupInfoVersionDisplay";
      this._SetupInfoVersionDisplay.Size = new System.Drawing.Size(272, 24);
      this._SetupInfoVersionDisplay.TabIndex = 4;
      this._SetupInfoVersionDisplay.Text = "#SetupInfoVersionDisplay#";
      // 
      // _SetupInfoNameDisplay
      // 
      this._SetupInfoNameDisplay.Appearance.Options.UseTextOptions = true;
      this._SetupInfoNameDisplay.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
      this._SetupInfoNameDisplay.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
      this._SetupInfoNameDisplay.Location = new System.Drawing.Point(144, 32);
      this._SetupInfoNameDisplay.Name = "_SetupInfoNameDisplay";
      this._SetupInfoNameDisplay.Size = new System.Drawing.Size(272, 24);
      this._SetupInfoNameDisplay.TabIndex = 3;
      this._SetupInfoNameDisplay.Text = "#SetupInfoNameDisplay#";
      // 
      // _SetupInfoManufacturerLabel
      // 
      this._SetupInfoManufacturerLabel.Appearance.Options.UseTextOptions = true;
      this._SetupInfoManufacturerLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
      this._SetupInfoManufacturerLabel.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
      this._SetupInfoManufacturerLabel.Location = new System.Drawing.Point(8, 96);
      this._SetupInfoManufacturerLabel.Name = "_SetupInfoManufacturerLabel";
      this._SetupInfoManufacturerLabel.Size = new System.Drawing.Size(128, 24);
      this._SetupInfoManufacturerLabel.TabIndex = 2;
      this._SetupInfoManufacturerLabel.Text = "#SetupInfoManufacturerLabel#";
      // 
      // _SetupInfoVersionLabel
      // 
      this._SetupInfoVersionLabel.Appearance.Options.UseTextOptions = true;
      this._SetupInfoVersionLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
      this._SetupInfoVersionLabel.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
      this._SetupInfoVersionLabel.Location = new System.Drawing.Point(8, 64);
      this._SetupInfoVersionLabel.Name = "_SetupInfoVersionLabel";
      this._SetupInfoVersionLabel.Size = new System.Drawing.Size(128, 24);
      this._SetupInfoVersionLabel.TabIndex = 1;
      this._SetupInfoVersionLabel.Text = "#SetupInfoVersionLabel#";
      // 
      // _SetupInfoNameLabel
      // 
      this._SetupInfoNameLabel.Appearance.Options.UseTextOptions = true;
      this._SetupInfoNameLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
      this._SetupInfoNameLabel.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
      this._SetupInfoNameLabel.Location = new System.Drawing.Point(8, 32);
      this._SetupInfoNameLabel.Name = "_SetupInfoNameLabel";
      this._SetupInfoNameLabel.Size = new System.Drawing.Size(128, 24);
      this._SetupInfoNameLabel.TabIndex = 0;
      this._SetupInfoNameLabel.Text = "#SetupInfoNameLabel#";
      // 
      // _DtmInfoGroupLabel
      // 
      this._DtmInfoGroupLabel.Controls.Add(this._DtmInfoDateDisplay);
      this._DtmInfoGroupLabel.Controls.Add(this._DtmInfoVersionDisplay);
      this._DtmInfoGroupLabel.Controls.Add(this._DtmInfoNameDisplay);
      this._DtmInfoGroupLabel.Controls.Add(this._DtmInfoDateLabel);
      this._DtmInfoGroupLabel.Controls.Add(this._DtmInfoVersionLabel);
      this._DtmInfoGroupLabel.Controls.Add(this._DtmInfoNameLabel);
      this._DtmInfoGroupLabel.Location = new System.Drawing.Point(8, 232);
      this._DtmInfoGroupLabel.Name = "_DtmInfoGroupLabel";
      this._DtmInfoGroupLabel.Size = new System.Drawing.Size(424, 128);
      this._DtmInfoGroupLabel.TabIndex = 12;
      this._DtmInfoGroupLabel.Text = "#DtmInfoGroupLabel#";
      // 
      // _DtmInfoDateDisplay
      // 
      this._DtmInfoDateDisplay.Appearance.Options.UseTextOptions = true;
      this._DtmInfoDateDisplay.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
      this._DtmInfoDateDisplay.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
      this._DtmInfoDateDisplay.Location = new System.Drawing.Point(144, 96);
      this._DtmInfoDateDisplay.Name = "_DtmInfoDateDisplay";
      this._DtmInfoDateDisplay.Size = new System.Drawing.Size(272, 24);
      this._DtmInfoDateDisplay.TabIndex = 5;
      this._DtmInfoDateDisplay.Text = "#DtmInfoDateDisplay#";
      // 
      // _DtmInfoVersionDisplay
      // 
      this._DtmInfoVersionDisplay.Appearance.Options.UseTextOptions = true;
      this._DtmInfoVersionDisplay.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
      this._DtmInfoVersionDisplay.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
      this._DtmInfoVersionDisplay.Location = new System.Drawing.Point(144, 64);
      this._DtmInfoVersionDisplay.Name = "_DtmInfoVersionDisplay";
      this._DtmInfoVersionDisplay.Size = new System.Drawing.Size(272, 24);
      this._DtmInfoVersionDisplay.TabIndex = 4;
      this._DtmInfoVersionDisplay.Text = "#DtmInfoVersionDisplay#";
      // 
      // _DtmInfoNameDisplay
      // 
      this._DtmInfoNameDisplay.Appearance.Options.UseTextOptions = true;
      this._DtmInfoNameDisplay.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
      this._DtmInfoNameDisplay.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
      this._DtmInfoNameDisplay.Location = new System.Drawing.Point(144, 32);
      this._DtmInfoNameDisplay.Name = "_DtmInfoNameDisplay";
      this._DtmInfoNameDisplay.Size = new System.Drawing.Size(272, 24);
      this._DtmInfoNameDisplay.TabIndex = 3;
      this._DtmInfoNameDisplay.Text = "#DtmInfoNameDisplay#";
      // 
      // _DtmInfoDateLabel
      // 
      this._DtmInfoDateLabel.Appearance.Options.UseTextOptions = true;
      this._DtmInfoDateLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
      this._DtmInfoDateLabel.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
      this._DtmInfoDateLabel.Location = new System.Drawing.Point(8, 96);
      this._DtmInfoDateLabel.Name = "_DtmInfoDateLabel";
      this._DtmInfoDateLabel.Size = new System.Drawing.Size(128, 24);
      this._DtmInfoDateLabel.TabIndex = 2;
      this._DtmInfoDateLabel.Text = "#DtmInfoDateLabel#";
      // 
      // _DtmInfoVersionLabel
      // 
      this._DtmInfoVersionLabel.Appearance.Options.UseTextOptions = true;
      this._DtmInfoVersionLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
      this._DtmInfoVersionLabel.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
      this._DtmInfoVersionLabel.Location = new System.Drawing.Point(8, 64);
      this._DtmInfoVersionLabel.Name = "_DtmInfoVersionLabel";
      this._DtmInfoVersionLabel.Size = new System.Drawing.Size(128, 24);
      this._DtmInfoVersionLabel.TabIndex = 1;
      this._DtmInfoVersionLabel.Text = "#DtmInfoVersionLabel#";
      // 
      // _DtmInfoNameLabel
      // 
      this._DtmInfoNameLabel.Appearance.Options.UseTextOptions = true;
      this._DtmInfoNameLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
      this._DtmInfoNameLabel.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
      this._DtmInfoNameLabel.Location = new System.Drawing.Point(8, 32);
      this._DtmInfoNameLabel.Name = "_DtmInfoNameLabel";
      this._DtmInfoNameLabel.Size = new System.Drawing.Size(128, 24);
      this._DtmInfoNameLabel.TabIndex = 0;
      this._DtmInfoNameLabel.Text = "#DtmInfoNameLabel#";
      // 
      // MainContentPanel
      // 
      this.AutoScroll = true;
      this.AutoScrollMinSize = new System.Drawing.Size(440, 352);
      this.Controls.Add(this._DtmInfoGroupLabel);
      this.Controls.Add(this._SetupInfoGroupLabel);
      this.Controls.Add(this._CopyrightLabel);
      this.Controls.Add(this._DtmStudioCodiaLabel);
      this.Controls.Add(this._CreatedWithLabel);
      this.Controls.Add(this._DevTypeInfoGroupLabel);
      this.Controls.Add(this._LogoPanel);
      this.Controls.Add(this._CWLogoPictureBox);
      this.Controls.Add(this._CopyToClipboardButton);
      this.Name = "MainContentPanel";
      this.Size = new System.Drawing.Size(440, 608);
      this._LogoPanel.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this._DevTypeInfoGroupLabel)).EndInit();
      this._DevTypeInfoGroupLabel.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this._SetupInfoGroupLabel)).EndInit();
      this._SetupInfoGroupLabel.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this._DtmInfoGroupLabel)).EndInit();
      this._DtmInfoGroupLabel.ResumeLayout(false);
      this.ResumeLayout(false);

		}
		#endregion
		
		/// <summary>
		/// Must be called before the panel is shown: it stores both services and then fills every
		/// label, loads the logos and starts the device model read, all of which need a non-null
		/// resource manager.
		/// </summary>
		internal void InitializeLocalization(
			IResourceManager resourceManager,
			IDataAccessServer boDataAccessServer )
		{
			// Both services are required, as FillPresentation uses the resource manager right away
			// and the read sequence uses the data access server.
			DbC.RequireParameterNotNull( this, resourceManager );
			DbC.RequireParameterNotNull( this, boDataAccessServer );
			
			// Both fields are assigned before FillPresentation, because the presentation fill and
			// the sequence it starts read them.
			_BODataAccessServer	= boDataAccessServer;
			_ResourceManager		= resourceManager;
			
			// Runs the fill with the visibility flag as it is now; a later change to the flag does
			// not reach the labels.
			this.FillPresentation();
		}
		
		/// <summary>
		/// Applies the optional module settings, and it is the only path that sets the DTM name.
		/// </summary>
		internal void SetModuleConfig( Hashtable moduleConfig )
		{
			// The contract check covers the argument before it is stored; the click handler later
			// relies on this field being set.
			DbC.RequireMemberNotNull( this, moduleConfig );
			
			// Kept for the copy handler, which passes it to the environment information host.
			_ModuleConfig = moduleConfig;
			
			// When the key is missing, the DTM name field stays empty and its label keeps the
			// designer placeholder.
			if( _ModuleConfig.ContainsKey( "AB.DtmNameValue" ) )
			{
				this.SetDTMInformation_Name( _ModuleConfig [ "AB.DtmNameValue" ].ToString( ) );
			}
			
			if( _ModuleConfig.ContainsKey( "AB.CopyrightInformationVisible" ) )
			{
				// Convert.ToBoolean accepts a bool or strings such as "True" or "false"; other
				// values throw.
				_copyrightInformationVisible = Convert.ToBoolean( _ModuleConfig [ "AB.CopyrightInformationVisible" ] );
			}
		}
		
    /// <summary>
    /// Each setter updates the label and the backing field together, so the screen and the
    /// clipboard export show the same text.
    /// </summary>
    private void SetSetup_Name( string value )
    {
      _SetupInfoNameDisplay.Text = value;
			_setupInformationName = value;
    }
		
    /// <summary>
    /// Setup setters are called only from sequence case 5, with parsed values or with "Unknown"
    /// after a failure.
    /// </summary>
    private void SetSetup_Version( string value )
    {
      _SetupInfoVersionDisplay.Text = value;
			_setupInformationVersion = value;
    }
		
    private void SetSetup_Manufacturer( string value )
    {
      _SetupInfoManufacturerDisplay.Text = value;
			_setupInformationManufacturer = value;
    }
		
		/// <summary>
		/// Called from SetModuleConfig with the configured value converted by ToString.
		/// </summary>
		private void SetDTMInformation_Name( string value )
		{
			_DtmInfoNameDisplay.Text	= value;
			_dtmInformationName = value;
		}
		
		/// <summary>
		/// Receives the product version read under client reference 3.
		/// </summary>
		private void SetDTMInformation_Version( string value )
		{
			_DtmInfoVersionDisplay.Text	= value;
			_dtmInformationVersion = value;
		}
		
		/// <summary>
		/// Receives the product date under client reference 4, already cut to a short date string.
		/// </summary>
		private void SetDTMInformation_Date( string value )
		{
			_DtmInfoDateDisplay.Text	= value;
			_dtmInformationDate = value;
		}
		
		/// <summary>
		/// The device type setters are called only from the read sequence, for client references 0,
		/// 1 and 2.
		/// </summary>
		private void SetDeviceType_Name( string value )
		{
			_DeviceStringDisplayLabel.Text	= value;
			_deviceTypeInformationName = value;
		}
		
		private void SetDeviceType_Version( string value )
		{
			_DeviceVersionDisplayLabel.Text	= value;
			_deviceTypeInformationVersion = value;
		}
		
		private void SetDeviceType_Date( string value )
		{
			_DeviceDateDisplay.Text	= value;
			_deviceTypeInformationDate = value;
		}
		
		/// <summary>
		/// Replaces placeholder captions with localized text, places both logos, starts the device
		/// model read and centres the bottom block; it runs once per InitializeLocalization call.
		/// </summary>
		private void FillPresentation()
		{
			// The image is looked up by resource location, name, identifier and description in the
			// resource manager.
			Image eHLogoImage = _ResourceManager.GetImage(
				"Resources.AboutBoxDialog.Resources.Images",
				"RENVENIA_Logo",
				"96b7e8e8-ad9d-4cb8-acd2-f0baa5cd6ff9",
				"RENVENIA Logo with Text" );
			
			// The logo box is resized to the image and centred in the logo panel. For example, a
			// 112 x 32 image in the 424 x 80 panel is placed at (156, 24).
			this._EHLogoPictureBox.Size		= eHLogoImage.Size;
			// The image's own size is used, not the designer size of 112 x 32, so a differently
			// sized image still centres.
			this._EHLogoPictureBox.Image	= eHLogoImage;
			this._EHLogoPictureBox.Location	= new Point(
				( this._LogoPanel.Width - eHLogoImage.Width ) / 2,
				( this._LogoPanel.Height - eHLogoImage.Height ) / 2);
			
			// The Name, Version and Date captions share the same string ids across all three
			// groups, so one translation changes all of them.
			this._SetupInfoGroupLabel.Text				= LocalizableStrings.GetString( _ResourceManager, LocalizableStrings.Id.SetupInfoGroupLabel );
			this._SetupInfoNameLabel.Text					= LocalizableStrings.GetString( _ResourceManager, LocalizableStrings.Id.NameLabel );
			this._SetupInfoVersionLabel.Text			= LocalizableStrings.GetString( _ResourceManager, LocalizableStrings.Id.VersionLabel );
			
			// The id is used as it is spelled.
			string setupInfoManufacturerLabelText = LocalizableStrings.GetString( _ResourceManager, LocalizableStrings.Id.ManufactuerLabel );
			// The manufacturer label text has any ampersand doubled so that it is shown literally
			// and not taken as a mnemonic prefix.
			this._SetupInfoManufacturerLabel.Text	= Normalize(setupInfoManufacturerLabelText);

			// Only the captions are set here; the DTM value labels come from SetModuleConfig and
			// the read sequence.
			this._DtmInfoGroupLabel.Text				= LocalizableStrings.GetString( _ResourceManager, LocalizableStrings.Id.DtmInfoGroupLabel );
			this._DtmInfoNameLabel.Text					= LocalizableStrings.GetString( _ResourceManager, LocalizableStrings.Id.NameLabel );
			this._DtmInfoVersionLabel.Text				= LocalizableStrings.GetString( _ResourceManager, LocalizableStrings.Id.VersionLabel );
			this._DtmInfoDateLabel.Text				= LocalizableStrings.GetString( _ResourceManager, LocalizableStrings.Id.DateLabel );
			
			// The device type captions are filled before the read starts, so they are in place
			// whatever the sequence does.
			this._DevTypeInfoGroupLabel.Text			= LocalizableStrings.GetString( _ResourceManager, LocalizableStrings.Id.DeviceTypeInfoGroupLabel );
			this._DeviceStringLabel.Text					= LocalizableStrings.GetString( _ResourceManager, LocalizableStrings.Id.NameLabel );
			this._DeviceVersionLabel.Text					= LocalizableStrings.GetString( _ResourceManager, LocalizableStrings.Id.VersionLabel );
			this._DeviceDateLabel.Text					= LocalizableStrings.GetString( _ResourceManager, LocalizableStrings.Id.DateLabel );
			
			// Starts the device model read; the labels for name, version and date are filled in by
			// the sequence body, not here.
			this.Sequence_SetDeviceNameString( null );

			// The button caption is set after the read starts, so a sequence that finishes at once
			// still leaves the caption set.
			this._CopyToClipboardButton.Text			= LocalizableStrings.GetString( _ResourceManager, LocalizableStrings.Id.CopyToClipboardButton );
			
			// Sort of a workaround to aquire the needed width in order to be absolutly aligned
			this._CreatedWithLabel.Width		= MainContentPanel._BottomLabelWidth;
			// The width is fixed to the shared constant before the text is set, so every one of
			// the three labels uses the same 200-pixel box that the centring below depends on.
			this._CreatedWithLabel.Text			= LocalizableStrings.GetString( _ResourceManager, LocalizableStrings.Id.CreatedWithLabel );
			// The three bottom labels and the bottom logo all follow the same flag.
			this._CreatedWithLabel.Visible	= _copyrightInformationVisible;
			
			this._DtmStudioCodiaLabel.Width		= MainContentPanel._BottomLabelWidth;
			this._DtmStudioCodiaLabel.Text		= LocalizableStrings.GetString( _ResourceManager, LocalizableStrings.Id.DtmStudioCodiaLabel );
			this._DtmStudioCodiaLabel.Visible	= _copyrightInformationVisible;
			
			this._CopyrightLabel.Width			= MainContentPanel._BottomLabelWidth;
			this._CopyrightLabel.Text			= LocalizableStrings.GetString( _ResourceManager, LocalizableStrings.Id.CopyrightLabel );
			this._CopyrightLabel.Visible		= _copyrightInformationVisible;
			
			// The second image is loaded the same way as the top logo.
			Image zenbeFenLogoImage = _ResourceManager.GetImage(
				"Resources.AboutBoxDialog.Resources.Images",
				"CW_Logo",
				"9660400e-1f45-44e3-b614-c9f529d71eca",
				"ZenbeFen Logo with transparent background" );
			
			// The box takes the image size, and the width used in the centring below comes from
			// this.
			this._CWLogoPictureBox.Size = zenbeFenLogoImage.Size;
			this._CWLogoPictureBox.Image = zenbeFenLogoImage;
			this._CWLogoPictureBox.Visible = _copyrightInformationVisible;
			
			// The logo and the three bottom labels are centred as one block below the device type
			// group, with a 2 pixel gap between the labels and the logo. With a 96-wide logo, the
			// block is 96 + 2 + 200 = 298 wide, and the left edge is 8 + (424 - 298) / 2 = 71.
			int totalWidth = this._CWLogoPictureBox.Width + 2 + MainContentPanel._BottomLabelWidth;
			int leftPosition = this._DevTypeInfoGroupLabel.Left + ( this._DevTypeInfoGroupLabel.Width - totalWidth ) / 2;
			
			// All three labels share one left edge, and their right alignment lines up their text
			// ends against the logo.
			this._CreatedWithLabel.Left = leftPosition;
			this._DtmStudioCodiaLabel.Left = leftPosition;
			this._CopyrightLabel.Left = leftPosition;
			
			// The logo is centred vertically across the three bottom labels, which span 536 to
			// 600. A 50-high logo gives 536 + (64 - 50) / 2 = 543. Math.Max keeps a logo taller
			// than that span from moving above the first label.
			int topPosition = this._CreatedWithLabel.Top + Math.Max( 0, ( this._CopyrightLabel.Top + this._CopyrightLabel.Height - this._CreatedWithLabel.Top - this._CWLogoPictureBox.Height ) / 2 );
			
			// The logo starts 2 pixels after the labels' right edge; with left 71 the labels span
			// 71 to 271, and the logo is placed at x 273.
			this._CWLogoPictureBox.Location = new Point(
				leftPosition + 2 + MainContentPanel._BottomLabelWidth,
				topPosition );
		}
		
		/// <summary>
		/// Doubles each ampersand so a label shows it literally; null is returned unchanged.
		/// </summary>
		private string Normalize(string text)
		{
			// For example, "R&D" becomes "R&&D", which the label shows as "R&D".
			string normalized = text;
			
			if(text != null)
			{
				normalized = text.Replace("&", "&&");
			}
			
			return normalized;
		}
		
		
		/// <summary>
		/// Collects the setup, DTM, device type and environment information
		/// as an XML record and copies it to the clipboard.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _CopyExtInfoButton_Click(object sender, EventArgs e)
		{
			// The environment information needs the module configuration, so SetModuleConfig must
			// have been called before the button can be used.
			DbC.RequireMemberNotNull( this, _ModuleConfig );

			// The record is assembled as text rather than through an XML writer, and its layout is
			// fixed by the order of the appends below.
			StringBuilder xmlOutput = new StringBuilder();

      xmlOutput.AppendFormat("<?xml version=\"1.0\" encoding=\"utf-8\"?>{0}",
			  Environment.NewLine);
      // The root element declares the standard XML Schema instance and XML Schema namespaces.
      xmlOutput.AppendFormat("<AboutBoxInformationRecord xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">{0}",
			  Environment.NewLine);
			// Summary holds the three groups taken from the backing fields, in display order.
			xmlOutput.AppendFormat("<Summary>{0}",
			  Environment.NewLine);

      
			xmlOutput.AppendFormat("    <SetupInformation>{0}",
		    Environment.NewLine);
      // Values are inserted as they are, without XML escaping, so a value containing characters
      // such as "<" or "&" would be copied into the record unchanged.
      xmlOutput.AppendFormat("        <Name>{0}</Name>{1}",
        _setupInformationName,
        Environment.NewLine);
      xmlOutput.AppendFormat("        <Version>{0}</Version>{1}",
        _setupInformationVersion,
        Environment.NewLine);
      xmlOutput.AppendFormat("        <Manufacturer>{0}</Manufacturer>{1}",
        _setupInformationManufacturer,
        Environment.NewLine);
      xmlOutput.AppendFormat("    </SetupInformation>{0}",
        Environment.NewLine);
			
			
			// The DTM name in this section comes from the module configuration, and its version
			// and date come from the device model.
			xmlOutput.AppendFormat("    <DtmInformation>{0}",
        Environment.NewLine);
      xmlOutput.AppendFormat("        <Name>{0}</Name>{1}",
        _dtmInformationName,
        Environment.NewLine);
      xmlOutput.AppendFormat("        <Version>{0}</Version>{1}",
        _dtmInformationVersion,
        Environment.NewLine);
      xmlOutput.AppendFormat("        <Date>{0}</Date>{1}",
        _dtmInformationDate,
        Environment.NewLine);
      xmlOutput.AppendFormat("    </DtmInformation>{0}",
        Environment.NewLine);
			
			
			// These values are empty when the device model read has not completed or was refused.
			xmlOutput.AppendFormat("    <DeviceTypeInformation>{0}",
        Environment.NewLine);
      xmlOutput.AppendFormat("        <Name>{0}</Name>{1}",
        _deviceTypeInformationName,
        Environment.NewLine);
      xmlOutput.AppendFormat("        <Version>{0}</Version>{1}",
        _deviceTypeInformationVersion,
        Environment.NewLine);
      xmlOutput.AppendFormat("        <Date>{0}</Date>{1}",
        _deviceTypeInformationDate,
        Environment.NewLine);
      xmlOutput.AppendFormat("    </DeviceTypeInformation>{0}",
        Environment.NewLine);

			// A blank line separates the summary from the sections that follow.
			xmlOutput.AppendFormat("</Summary>{0}",
			  Environment.NewLine );
			xmlOutput.Append(Environment.NewLine);

			// The information file section is added only when the parse succeeded; if converting
			// it to XML fails, the error is logged and an empty section is written so the copy
			// still goes ahead.
			if(_aboutBoxInformation != null &&
				 _aboutBoxInformation.DTMstudioCoDIA != null)
			{
				string additionalInformationText;

				try
				{
				  // The information file content is serialized by its own ToXmlString method and
				  // appended as it is.
				  additionalInformationText = _aboutBoxInformation.DTMstudioCoDIA.ToXmlString( 0 );
				}
				catch(Exception ex)
				{
					Log.Error(this, "Cannot read xml string from AboutBoxInformation container." + Environment.NewLine + ex.Message);
					additionalInformationText = string.Empty;
				}

				// After a failure this appends an empty string and a newline, so the record keeps
				// its structure.
				xmlOutput.Append(additionalInformationText);
				xmlOutput.Append(Environment.NewLine);
			}

			// A new host is created on every click, so the environment data reflects the state at
			// the moment of copying.
			ZenbeFen.Components.CoDIAbased.RENVENIA.AboutBoxDialog.EnvironmentInformation.EnvironmentInformationHost envInfoHost = new ZenbeFen.Components.CoDIAbased.RENVENIA.AboutBoxDialog.EnvironmentInformation.EnvironmentInformationHost(_BODataAccessServer, _ModuleConfig);
			// XML output is requested so the text fits inside the record's root element.
			string environmentInformationText = envInfoHost.GetInformation(ZenbeFen.Components.CoDIAbased.RENVENIA.AboutBoxDialog.EnvironmentInformation.OutputFormat.XML);
			// An empty or missing environment result is replaced by a plain message, so the record
			// always contains text at this point.
			if (environmentInformationText == null || environmentInformationText == string.Empty)
			{
				environmentInformationText = "Unable to extract environment Information.";
			}
			// The environment section is always the last child of the root element.
			xmlOutput.AppendFormat("{0}{1}", environmentInformationText, Environment.NewLine);

			// The root element is closed without a trailing newline.
			xmlOutput.Append("</AboutBoxInformationRecord>");

			// Clipboard access needs the STA UI thread; this handler runs on it because it is
			// raised by the button click.
			Clipboard.SetDataObject(xmlOutput.ToString());
		}

		#region Sequence_SetDeviceNameString
		
		#region Sequence implementation SetDeviceNameString
		
		/// <summary>
		/// Phase 4: Sequence body
		/// </summary>
		/// <param name="context"></param>
		[ SynchronousExecutionAllowed( ) ]
		private void Sequence_SetDeviceNameString_Impl_d71926c2( SequenceContext context )
		{
		  // All locals are declared together and assigned their defaults so that the same set can
		  // be pushed and popped at every yield point.
		  string dataObjectNameDeviceName = default( string ), dataObjectNameDeviceApplicationVersion = default( string ), dataObjectNameDeviceApplicationDate = default( string ), dataObjectNameProductVersion = default( string ), dataObjectNameProductDate = default( string ), dataObjectNameAdditionalInformation = default( string );
		  bool parameterAccessAllowed = default( bool );
		  DataReference[] dataReferences = default( DataReference[] );
		  DataAccessService.ReadResponseData[] dataObjects = default( DataAccessService.ReadResponseData[] );
		  DataAccessService.ReadResponseData dataObject = default( DataAccessService.ReadResponseData );
		  StringValue deviceNameValue = default( StringValue ), versionValue = default( StringValue );
		  DateTimeValue dateValueDeviceApplication = default( DateTimeValue );
		  StringValue productVersionValue = default( StringValue );
		  DateTimeValue productDateValue = default( DateTimeValue );
		  StringValue additionalInformationValue = default( StringValue );
		  InfoFileReader.Parser additionalInformationParser = default( InfoFileReader.Parser );
		  Exception exception = default( Exception );
		  DataReference[] dataReferences_ = default( DataReference[] );
		  DataAccessService.ReadResponseData[] dataObjects2 = default( DataAccessService.ReadResponseData[] );
		  int index = default( int ), clientIdNum = default( int );
		  // Holds a nullable date unboxed from either date value, reused by client references 2
		  // and 4.
		  DateTime? dateValue_ = default( DateTime? );
		  // A negative execution position means the sequence was never started through the
		  // coroutine runner, so the body refuses to run.
		  if ( context.ExecutionPosition < 0 )
		  {
		    // Thrown before any state is changed, so the context stays as it was handed in.
		    throw new CoDIA.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
		  }
		  // Marks the context as running on each entry, both at the first start and after every
		  // resumption.
		  context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
		  // Position zero is a fresh start with nothing on the context stack; any other position
		  // means the body is being re-entered after a yield and must restore its state first.
		  if ( context.ExecutionPosition != 0 )
		  {
		    // Resumption: the locals were pushed in declaration order before the yield, so they
		    // are popped here in exact reverse order. Adding, removing or reordering a local means
		    // changing every push block and this pop block together, or the casts will fail or
		    // values will land in the wrong variables.
		    dateValue_ = (DateTime?)context.PopObject();
		    clientIdNum = (int)context.PopObject();
		    index = (int)context.PopObject();
		    dataObjects2 = (DataAccessService.ReadResponseData[])context.PopObject();
		    dataReferences_ = (DataReference[])context.PopObject();
		    exception = (Exception)context.PopObject();
		    additionalInformationParser = (InfoFileReader.Parser)context.PopObject();
		    additionalInformationValue = (StringValue)context.PopObject();
		    productDateValue = (DateTimeValue)context.PopObject();
		    productVersionValue = (StringValue)context.PopObject();
		    dateValueDeviceApplication = (DateTimeValue)context.PopObject();
		    versionValue = (StringValue)context.PopObject();
		    deviceNameValue = (StringValue)context.PopObject();
		    dataObject = (DataAccessService.ReadResponseData)context.PopObject();
		    dataObjects = (DataAccessService.ReadResponseData[])context.PopObject();
		    dataReferences = (DataReference[])context.PopObject();
		    parameterAccessAllowed = (bool)context.PopObject();
		    dataObjectNameAdditionalInformation = (string)context.PopObject();
		    dataObjectNameProductDate = (string)context.PopObject();
		    dataObjectNameProductVersion = (string)context.PopObject();
		    dataObjectNameDeviceApplicationDate = (string)context.PopObject();
		    dataObjectNameDeviceApplicationVersion = (string)context.PopObject();
		    dataObjectNameDeviceName = (string)context.PopObject();
		  }
		  // Position 0 and any position other than 1 or 2 run from the start.
		  switch ( context.ExecutionPosition )
		  {
		  case 0:
		  default:
		    {
		      // Six device model paths are read: three device application values, two product
		      // values and the information file path.
		      dataObjectNameDeviceName = @"DeviceApplicationInformation.DeviceName";
		      dataObjectNameDeviceApplicationVersion = @"DeviceApplicationInformation.Version";
		      dataObjectNameDeviceApplicationDate = @"DeviceApplicationInformation.Date";
		      dataObjectNameProductVersion = @"ProductInformation.ProductVersion";
		      dataObjectNameProductDate = @"ProductInformation.ProductDate";
		      dataObjectNameAdditionalInformation = @"DeviceApplicationInformation.DeviceApplicationRessourcePath";
		      // Starts false so that, with no server, case 1 overwrites it from the context's
		      // result before it is used.
		      parameterAccessAllowed = false;
		      if ( _BODataAccessServer != null )
		      {
		        // Write access mode is requested first, and its result decides in case 1 whether
		        // the read is attempted.
		        _BODataAccessServer.SetAccessModeRequest( context.RequestIdentifier, DataAccessService.DataAccessMode.Write );
		        context.Yield();
		        // If the response to the access mode request is not there yet, all locals are
		        // saved and the method returns; the runner calls back with position 1, which
		        // resumes at case 1 below.
		        if ( context.WaitForResponse(1) )
		        {
		          context.BreakAfterYield = true;
		          // The push order matches the declaration order, which is the reverse of the pop
		          // order at the top of the method.
		          context.PushObject(dataObjectNameDeviceName);
		          context.PushObject(dataObjectNameDeviceApplicationVersion);
		          context.PushObject(dataObjectNameDeviceApplicationDate);
		          context.PushObject(dataObjectNameProductVersion);
		          context.PushObject(dataObjectNameProductDate);
		          context.PushObject(dataObjectNameAdditionalInformation);
		          context.PushObject(parameterAccessAllowed);
		          context.PushObject(dataReferences);
		          context.PushObject(dataObjects);
		          context.PushObject(dataObject);
		          context.PushObject(deviceNameValue);
		          context.PushObject(versionValue);
		          context.PushObject(dateValueDeviceApplication);
		          context.PushObject(productVersionValue);
		          context.PushObject(productDateValue);
		          context.PushObject(additionalInformationValue);
		          context.PushObject(additionalInformationParser);
		          context.PushObject(exception);
		          context.PushObject(dataReferences_);
		          context.PushObject(dataObjects2);
		          context.PushObject(index);
		          context.PushObject(clientIdNum);
		          context.PushObject(dateValue_);
		          // Returning here ends this call; the sequence continues only when the runner
		          // calls the proxy again at position 1.
		          return;
		        }
		      }
		      // With no data access server there is no request to wait for, so execution falls
		      // straight into case 1 using whatever result the context already holds.
		      goto case 1;
		    }
		  // Entered either by resumption after the access mode response or by falling through from
		  // case 0.
		  case 1:
		    {
		      // Reading is only attempted when switching to write access succeeded; otherwise case
		      // 2 logs an error and leaves the displayed values at the designer placeholders and
		      // the stored fields empty.
		      parameterAccessAllowed = context.ExecutionResult.IsSuccessful();
		      // The second constructor argument is the client reference echoed back in each
		      // response. Cases 0 to 5 in the switch below depend on these numbers, so changing
		      // one here means changing the matching case there.
		      dataReferences = new DataReference[]
		        {  
		          new DataReference(new DataObjectReferenceValue(dataObjectNameDeviceName), 0)
		          , new DataReference(new DataObjectReferenceValue(dataObjectNameDeviceApplicationVersion), 1)
		          , new DataReference(new DataObjectReferenceValue(dataObjectNameDeviceApplicationDate), 2)
		          , new DataReference(new DataObjectReferenceValue(dataObjectNameProductVersion), 3)
		          , new DataReference(new DataObjectReferenceValue(dataObjectNameProductDate), 4)
		          , new DataReference(new DataObjectReferenceValue(dataObjectNameAdditionalInformation), 5)
		        };
		      // The read is sent only with a server and a successful access mode change.
		      if ( parameterAccessAllowed && _BODataAccessServer != null )
		      {
		        // All six references go in one request, so a single response carries every value.
		        _BODataAccessServer.ReadDataObjectsRequest( context.RequestIdentifier, dataReferences );
		        context.Yield();
		        // Same save-and-return pattern as the first request; resumption continues at case
		        // 2 with the read response in the execution result.
		        if ( context.WaitForResponse(2) )
		        {
		          context.BreakAfterYield = true;
		          context.PushObject(dataObjectNameDeviceName);
		          context.PushObject(dataObjectNameDeviceApplicationVersion);
		          context.PushObject(dataObjectNameDeviceApplicationDate);
		          context.PushObject(dataObjectNameProductVersion);
		          context.PushObject(dataObjectNameProductDate);
		          context.PushObject(dataObjectNameAdditionalInformation);
		          context.PushObject(parameterAccessAllowed);
		          context.PushObject(dataReferences);
		          context.PushObject(dataObjects);
		          context.PushObject(dataObject);
		          context.PushObject(deviceNameValue);
		          context.PushObject(versionValue);
		          context.PushObject(dateValueDeviceApplication);
		          context.PushObject(productVersionValue);
		          context.PushObject(productDateValue);
		          context.PushObject(additionalInformationValue);
		          context.PushObject(additionalInformationParser);
		          context.PushObject(exception);
		          context.PushObject(dataReferences_);
		          context.PushObject(dataObjects2);
		          context.PushObject(index);
		          context.PushObject(clientIdNum);
		          context.PushObject(dateValue_);
		          return;
		        }
		      }
		      // Reached when the response was already there or the read was skipped; case 2 then
		      // checks parameterAccessAllowed again.
		      goto case 2;
		    }
		  // Takes the read response apart, or logs the refused access, and completes the sequence.
		  case 2:
		    {
		      if ( parameterAccessAllowed )
		      {
		        // The response object is rebuilt from the context's execution result.
		        dataObjects = DataAccessClientData.ReadDataObjectsResponse.FromResult( context.ExecutionResult ).DataObjects;
		        DbC.RequireParameterNotNull( this, dataObjects != null );
		        // All six requested objects must come back; a partial answer fails the contract
		        // rather than leaving some fields silently unset.
		        DbC.Require( this, dataObjects.Length == 6, "Expected data object: 6  Received: " + dataObjects.Length );

		        // Copied to a separate local that is the one saved across yields with the loop
		        // state.
		        dataObjects2 = dataObjects;
		        // Responses are matched by client reference, not by array position, so the order
		        // in which the server returns them does not matter.
		        for(index = 0; index < dataObjects2.Length; index++)
		        {
		          dataObject = dataObjects2[index];
		          
		          // The client reference set in case 1 decides which field this value goes to.
		          clientIdNum = dataObject.ClientReference;
		          switch( clientIdNum )
		          {
		            // Reference 0 holds the device name string for the device type group.
		            case 0:
		              deviceNameValue   = dataObject.Value as StringValue;
		              DbC.RequireParameterNotNull( this, deviceNameValue );
		              
		              this.SetDeviceType_Name(deviceNameValue.Value);
		              
		              break;

		            // Reference 1 holds the device application version.
		            case 1:
		              versionValue = dataObject.Value as StringValue;
		              DbC.RequireParameterNotNull( this, versionValue );
		              
		              this.SetDeviceType_Version(versionValue.Value);
		              
		              break;
		          
		            // Reference 2 holds the device application date as a date-time value.
		            case 2:
		              dateValueDeviceApplication  = dataObject.Value as DateTimeValue;
		              DbC.RequireParameterNotNull( this, dateValueDeviceApplication );
		              
		              // Only the short date string is kept, so the text is formatted with the
		              // current culture and the time part is dropped.
		              dateValue_ = dateValueDeviceApplication.BoxedValue as DateTime?;
		              
		              // For example, a date of the fifth of March shows as 05.03.2024 or 3/5/2024
		              // depending on the current culture.
		              this.SetDeviceType_Date(dateValue_.Value.ToShortDateString());
		              
		              break;
		            
		            // Reference 3 is the product version, shown as the DTM version.
		            case 3:
		              productVersionValue = dataObject.Value as StringValue;
		              DbC.RequireParameterNotNull( this, productVersionValue );
		              
		              this.SetDTMInformation_Version(productVersionValue.Value);
		              
		              break;
		              
		              
		            // Reference 4 is the product date, shown as the DTM date, formatted the same
		            // way as reference 2.
		            case 4:
		              productDateValue = dataObject.Value as DateTimeValue;
		              DbC.RequireParameterNotNull( this, productDateValue );
		              
		              dateValue_ = productDateValue.BoxedValue as DateTime?;
		              
		              this.SetDTMInformation_Date( dateValue_.Value.ToShortDateString( ) );
		              
		              break;
		              
		            case 5:
		              // This value is a path handed to the information file parser; the parsed
		              // result is kept for the clipboard export as well as for the setup labels.
		              additionalInformationValue = dataObject.Value as StringValue;
		              DbC.RequireParameterNotNull( this, additionalInformationValue );
		              
		              try
		              {
		                // A new parser is created for each read, so no state carries over from an
		                // earlier parse.
		                additionalInformationParser = new ZenbeFen.Components.CoDIAbased.RENVENIA.AboutBoxDialog.InfoFileReader.Parser();
		                
		                // Assigned directly to the field, so the copy handler sees the new result
		                // as soon as this returns.
		                _aboutBoxInformation = additionalInformationParser.ReadAboutBoxInformation(additionalInformationValue.Value);
		                
		                // When the parser returns null, the setup fields stay empty and their
		                // labels keep the designer placeholders.
		                if(_aboutBoxInformation != null)
		                {
		                  this.SetSetup_Name(_aboutBoxInformation.SetupInformation.Name);
		                  this.SetSetup_Version(_aboutBoxInformation.SetupInformation.Version);
		                  this.SetSetup_Manufacturer(_aboutBoxInformation.SetupInformation.Manufacturer);
		                }
		              }
		              catch (Exception ex)
		              {
		                // Any failure while parsing clears the stored information so the clipboard
		                // export skips that section, and the setup fields show "Unknown" instead
		                // of staying empty.
		                exception = ex;
		                Log.Error( this, "Error reading AboutBoxInformation.xml. Cannot extract display information." + Environment.NewLine + exception.Message );
		                _aboutBoxInformation = null;
		              
		                this.SetSetup_Name("Unknown");
		                this.SetSetup_Version("Unknown");
		                this.SetSetup_Manufacturer("Unknown");
		              }

		              break;

		            
		            // Any reference outside 0 to 5 fails the contract with the unexpected number
		            // in the message.
		            default :
		              DbC.Fail(this, "Unknown client id: " + dataObject.ClientReference);
		              break;
		          }
		        }
		      }
		      else
		      {
		        // Logs the response code from the access mode step, which is the result still held
		        // by the context when the read was skipped.
		        Log.Error( this, "Cannot read parameters from device model: DeviceApplicationInformation", context.ExecutionResult.Result.ResponseCode );
		      }
		      // The state is set to completed on both the success and the failure path, so the
		      // sequence always finishes once it reaches this case.
		      context.ExecutionState = SequenceContext.SequenceExecutionState.Completed;
		      // This break leaves the outer switch and ends the body for good.
		      break;
		    }
		  }
		}
		
		/// <summary>
		/// The attributes mark this proxy as the sequence entry point, with unspecified
		/// synchronization, and allow synchronous execution.
		/// </summary>
		[ SequenceImplementationFound( CoDIA.Infrastructure.AsynchronousExecution.SequenceSynchronizationType.Unspecified ) ]
		[ SynchronousExecutionAllowed( ) ]
		private void Sequence_SetDeviceNameString_Proxy_d71926c2( SequenceContext context )
		{
			Object[ ] argumentList = context.SequenceParameters;

			// Every entry, first or resumed, passes through here to the body with the same
			// context.
			Sequence_SetDeviceNameString_Impl_d71926c2( context );
		}
		#endregion
		
		/// <summary>
		/// Starts the sequence that reads the device and DTM information from the device model.
		/// </summary>
		private void Sequence_SetDeviceNameString( SequenceContext context )
		{
			// The proxy is registered as the sequence function so that the runner can call it
			// again each time the body yields and resumes.
			CoDIA.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction delegateImplementation = new CoDIA.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction( Sequence_SetDeviceNameString_Proxy_d71926c2 );
			
			// A null context starts a new run; FillPresentation passes null, so every fill begins
			// at position 0.
			if( context == null )
			{
				// A fresh context is taken to start at position 0, which case 0 of the body relies
				// on.
				context = new SequenceContext( );
			}
			// A disposed context cannot be reused to restart the sequence; a new context or null
			// is required.
			if( context.IsDisposed( ) )
			{
				// Thrown before the sequence function is attached, so a disposed context is never
				// handed to the runner.
				throw new ObjectDisposedException( "SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again." );
			}
			
			// The runner calls this function on start and on every resumption.
			context.ContextInformation.SequenceFunction = delegateImplementation;
			// The sequence takes no parameters, so the argument array is empty.
			Object[ ] contextParameter = new Object[ 0 ];
			
			// The sequence takes no parameters, so an empty argument array is passed.
			CoDIA.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence( context, contextParameter );
		}
		#endregion
		
		
	}
}
