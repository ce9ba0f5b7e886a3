/*
 * Declares the GUI configuration contracts. IGuiConfiguration groups four settings areas (DTM,
 * help, presentation and parameter presentation) and resolves files relative to the configuration
 * through LocateFile. All settings are read-only, so consumers only read them.
 */
using System;
using System.Drawing;
using System.Globalization;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;

// GenericUI Configuration: the contracts of the GUI configuration (implemented in 007).
namespace ZenbeFen.Frameworks.GenericUI.Configuration
{
	/// <summary>
	/// Has no members, so only default value 0 or cast integers can occur.
	/// </summary>
	public enum IdentificationAreaStyle
	{
	}

	/// <summary>
	/// None is the only member and thus the default.
	/// </summary>
	public enum HelpContextMode
	{
		None,
	}

	/// <summary>
	/// Maps one style string to another.
	/// </summary>
	public interface IEddMenuStyleOverrideMap
	{
		string OverrideStyle(string style);
	}

	public interface IPresentationSettings
	{
		string DtmUserInterfaceLayout { get; }
		string ConnectionNotEstablishedFile { get; }
		/// <summary>
		/// A DynamicReference creates its object by loading the named assembly and activating the
		/// type through its parameterless constructor.
		/// </summary>
		DynamicReference GuiControlFactoryReference { get; }
		bool NavigationAreaVariablesVisible { get; }
		bool NavigationAreaMenusStatusVisible { get; }
		bool NavigationAreaVariablesStatusVisible { get; }
		bool NavigationAreaAlwaysShowTabs { get; }
		bool NavigationTreeBestFitColumns { get; }
		/// <summary>
		/// A count that goes with the NavigationTreeBestFitColumns switch.
		/// </summary>
		int NavigationTreeBestFitColumnsCount { get; }
		bool NavigationTreeTrimValueColumn { get; }
		bool NavigationTreeValueColumnRightAligned { get; }
		bool NavigationTreeValueColumnNumericValuesRightAligned { get; }
		bool DisplayAreaUseTabsNavigator { get; }
		bool DisplayAreaDrawImageBorder { get; }
		bool DisplayAreaGroupBoxDrawCaption { get; }
		bool DisplayAreaGroupBoxDrawBorder { get; }
		Color IdentificationAreaBackColor { get; }
		IdentificationAreaStyle IdentificationAreaStyle { get; }
		string IdentificationAreaRightImageLink { get; }
		bool IdentificationAreaLogosDynamicVisible { get; }
		bool LockIdentificationAreaOnDisconnect { get; }
		bool ActionAreaVisible { get; }
		int StaticTextMinimumWidth { get; }
		bool StatusBarConnectionStateFixedSize { get; }
		string EddMenuStyleOverride { get; }
		/// <summary>
		/// A plain override string sits beside a map object that rewrites style strings.
		/// </summary>
		IEddMenuStyleOverrideMap EddMenuStyleOverrideMap { get; }
		bool NavigationTreeDisplayAreaSelectionSynchronization { get; }
	}

	public interface IParameterPresentationSettings
	{
		bool AlingNumericValues { get; }
		bool UseLabelOverEditorLayout { get; }
		bool DefaultStatusIconPosition { get; }
		int MinimumWidthOnMethodGUI { get; }
		int MinimumWidth { get; }
		int MaximumWidth { get; }
		bool BestFitComboBoxPopup { get; }
		bool BestFitComboBoxControl { get; }
		bool AllowAcceptOutOfRangeValues { get; }
		bool UseEditFormatValidation { get; }
		bool ShowStaticHintOnEdit { get; }
		bool ShowFDTErrorMessageOnWrite { get; }
		/// <summary>
		/// The suffixes match the format names "ft_in_16" and "ft_in_8" that GuiHelper.PrintInch
		/// and InchToDouble recognise.
		/// </summary>
		string UnitForDisplay_ft_in_16 { get; }
		string UnitForDisplay_ft_in_8 { get; }
	}

	public interface IDtmSettings
	{
		string RootMenu { get; }
		EddAccessType RootMenuAccess { get; }
		string DtmIdentificationAreaMenu { get; }
		/// <summary>
		/// A CultureInfo, not a numeric language id.
		/// </summary>
		CultureInfo DefaultLanguageId { get; }
	}

	public interface IDtmHelpSettings
	{
		HelpContextMode HelpContextMode { get; }
	}

	/// <summary>The GUI configuration of a DTM.</summary>
	public interface IGuiConfiguration
	{
		IDtmSettings DtmSettings { get; }
		IDtmHelpSettings DtmHelpSettings { get; }
		IPresentationSettings PresentationSettings { get; }
		IParameterPresentationSettings ParameterPresentationSettings { get; }

		/// <summary>The full path of a file named relative to the configuration, or null when it is not there.</summary>
		string LocateFile(string fileName);
	}
}
