/*
 * Reads a DTM's GUI settings from a configuration section and turns them into read-only settings
 * objects. The base constructor walks the section with a navigator once, converting each raw value
 * through small helpers that supply a fallback when the value is absent. It then builds the DTM,
 * help, presentation and parameter-presentation settings from those values. The file-based
 * subclass loads the section from disk and resolves other file names against that file's folder.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using ZenbeFen.Frameworks.Configuration;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;

namespace ZenbeFen.Frameworks.GenericUI.Configuration
{
    /// <summary>
    /// The GUI configuration of a DTM built from its global configuration section through the
    /// <see cref="GuiConfigurationNavigator"/>: DtmSettings, HelpSettings, PresentationSettings and
    /// ParameterPresentationSettings; other sections (e.g. ToolBarItems) are read from
    /// <see cref="GlobalConfigurationSection"/>. A missing value gives false, 0, null or the enum's first member.
    /// </summary>
    public abstract class GuiConfigurationBase : IGuiConfiguration
    {
        /// <summary>
        /// Kept so callers can still read sections that are not turned into settings objects here.
        /// </summary>
        private readonly Section _GlobalConfigurationSection;
        private readonly IDtmSettings _DtmSettings;
        private readonly IDtmHelpSettings _DtmHelpSettings;
        private readonly IPresentationSettings _PresentationSettings;
        private readonly IParameterPresentationSettings _ParameterPresentationSettings;

        protected GuiConfigurationBase(Section globalConfigurationSection)
        {
            // Every value is read and converted once, here. A later change to the section does not
            // reach the settings built below.
            GuiConfigurationNavigator navigator = new GuiConfigurationNavigator(globalConfigurationSection);
            _GlobalConfigurationSection = globalConfigurationSection;

            GuiConfigurationNavigator.DtmSettingsNavigationItem dtm = navigator._DtmSettings;
            // A missing root-menu access falls back to EddAccessType.Read, and a missing language
            // falls back to the invariant culture (see Culture).
            _DtmSettings = new DtmSettings(Text(dtm.RootMenu), EnumValue(dtm.RootMenuAccess, EddAccessType.Read),
                Text(dtm.DtmIdentificationAreaMenu), Culture(dtm.DefaultLanguageId));
            _DtmHelpSettings = new DtmHelpSettings(EnumValue(navigator._DtmHelpSettings.HelpContextMode, HelpContextMode.None));

            GuiConfigurationNavigator.PresentationSettingsNavigationItem p = navigator._PresentationSettings;
            // Both items may have a null Value. A missing factory gives a null reference, and a
            // missing back color gives Color.Empty.
            ClassItem factory = p.GuiControlFactory.Value;
            ColorItem backColor = p.IdentificationAreaBackColor.Value;
            // The arguments are positional and mostly bools, so they must follow the
            // PresentationSettings constructor's parameter order exactly. Swapping two flags still
            // compiles but silently exchanges their settings.
            _PresentationSettings = new PresentationSettings(Text(p.DtmUserInterfaceLayout),
                (factory == null) ? null : new DynamicReference(factory.AssemblyName, factory.TypeName),
                Flag(p.NavigationAreaVariablesVisible), Flag(p.NavigationAreaAlwaysShowTabs), Flag(p.DisplayAreaUseTabsNavigator),
                (backColor == null) ? Color.Empty : backColor.Value, EnumValue(p.IdentificationAreaStyle, default(IdentificationAreaStyle)),
                Text(p.IdentificationAreaRightImageLink), Flag(p.IdentificationAreaLogosDynamicVisible), Flag(p.LockIdentificationAreaOnDisconnect),
                Number(p.StaticTextMinimumWidth), Flag(p.ActionAreaVisible), Flag(p.NavigationTreeBestFitColumns), Number(p.NavigationTreeBestFitColumnsCount),
                Flag(p.NavigationTreeTrimValueColumn), Flag(p.NavigationTreeValueColumnRightAligned), Flag(p.NavigationTreeValueColumnNumericValuesRightAligned),
                Flag(p.StatusBarConnectionStateFixedSize), Flag(p.NavigationAreaMenusStatusVisible), Flag(p.NavigationAreaVariablesStatusVisible),
                Flag(p.DisplayAreaDrawImageBorder), Flag(p.DisplayAreaGroupBoxDrawCaption), Flag(p.DisplayAreaGroupBoxDrawBorder),
                Text(p.EddMenuStyleOverride), Text(p.ConnectionNotEstablishedFile), Flag(p.NavigationTreeDisplayAreaSelectionSynchronization));

            GuiConfigurationNavigator.ParameterPresentationSettingsNavigationItem pp = navigator._ParameterPresentationSettings;
            // As above, the order must match the ParameterPresentationSettings constructor, where
            // adjacent ints and flags are easy to swap.
            _ParameterPresentationSettings = new ParameterPresentationSettings(Number(pp.MaximumWidth), Number(pp.MinimumWidth),
                Number(pp.MinimumWidthOnMethodGUI), Flag(pp.UseLabelOverEditorLayout), Flag(pp.DefaultStatusIconPosition), Flag(pp.AlingNumericValues),
                Flag(pp.BestFitComboBoxPopup), Flag(pp.BestFitComboBoxControl), Flag(pp.AllowAcceptOutOfRangeValues), Flag(pp.UseEditFormatValidation),
                Flag(pp.ShowStaticHintOnEdit), Flag(pp.ShowFDTErrorMessageOnWrite), Text(pp.UnitForDisplay_ft_in_16), Text(pp.UnitForDisplay_ft_in_8));
        }

        public Section GlobalConfigurationSection
        {
            get { return _GlobalConfigurationSection; }
        }

        public IDtmSettings DtmSettings
        {
            get { return _DtmSettings; }
        }

        public IDtmHelpSettings DtmHelpSettings
        {
            get { return _DtmHelpSettings; }
        }

        public IPresentationSettings PresentationSettings
        {
            get { return _PresentationSettings; }
        }

        public IParameterPresentationSettings ParameterPresentationSettings
        {
            get { return _ParameterPresentationSettings; }
        }

        /// <summary>
        /// Returns the full path of a file that belongs with this configuration, or whatever the
        /// subclass decides when it cannot find one.
        /// </summary>
        public abstract string LocateFile(string fileName);

        private static string Text(ValueNavigationItem item)
        {
            // The invariant culture keeps the text independent of the thread's culture, so a
            // stored 1.5 always becomes "1.5".
            return (item.Value == null) ? null : Convert.ToString(item.Value.Value, CultureInfo.InvariantCulture);
        }

        private static bool Flag(ValueNavigationItem item)
        {
            // Numbers count as true when non-zero. Strings must be "True" or "False" in any case,
            // and anything else, such as "1", throws a FormatException.
            return item.Value != null && Convert.ToBoolean(item.Value.Value, CultureInfo.InvariantCulture);
        }

        private static int Number(ValueNavigationItem item)
        {
            // A string is parsed with the invariant culture, and a double is rounded to the
            // nearest even number (2.5 gives 2). A value outside the int range throws an
            // OverflowException.
            return (item.Value == null) ? 0 : Convert.ToInt32(item.Value.Value, CultureInfo.InvariantCulture);
        }

        private static T EnumValue<T>(ValueNavigationItem item, T missing)
        {
            // The parse is case-sensitive and accepts a member name or a numeric string. "7"
            // yields the value 7 even when no member has it, and an unknown name throws an
            // ArgumentException.
            return (item.Value == null) ? missing : (T)Enum.Parse(typeof(T), Text(item));
        }

        private static CultureInfo Culture(ValueNavigationItem item)
        {
            if (item.Value == null)
            {
                return CultureInfo.InvariantCulture;
            }
            // A string is taken as a culture name such as "de-DE", and any other type as an LCID
            // such as 1031. An unknown name or number throws a CultureNotFoundException.
            return (item.Value.TypeCode == TypeCode.String) ? CultureInfo.GetCultureInfo(Text(item)) : CultureInfo.GetCultureInfo(Number(item));
        }
    }

    /// <summary>The GUI configuration read from a configuration file; files are located beside it.</summary>
    public class GuiConfiguration : GuiConfigurationBase
    {
        private readonly string _Directory;

        /// <summary>
        /// The base constructor runs before the body, so a file that fails to load stops
        /// construction before _Directory is set.
        /// </summary>
        public GuiConfiguration(string fileName) : base(Section.Load(fileName))
        {
            // Resolved to a full path now, so a relative file name depends on the current
            // directory at construction time and not when LocateFile runs.
            _Directory = Path.GetDirectoryName(Path.GetFullPath(fileName));
        }

        public override string LocateFile(string fileName)
        {
            // When fileName is rooted, Path.Combine returns it unchanged and the configuration
            // folder is ignored.
            string path = Path.Combine(_Directory, fileName);
            // A missing file gives null rather than an exception, so callers must check the
            // result.
            return File.Exists(path) ? path : null;
        }
    }

    /// <summary>
    /// Holds the DTM-level settings as converted by GuiConfigurationBase. The values are fixed at
    /// construction.
    /// </summary>
    public class DtmSettings : IDtmSettings
    {
        private readonly string _RootMenu;
        private readonly EddAccessType _RootMenuAccess;
        private readonly string _DtmIdentificationAreaMenu;
        private readonly CultureInfo _DefaultLanguageId;

        public DtmSettings(string rootMenu, EddAccessType rootMenuAccess, string dtmIdentificationAreaMenu, CultureInfo defaultLanguageId)
        {
            _RootMenu = rootMenu;
            _RootMenuAccess = rootMenuAccess;
            _DtmIdentificationAreaMenu = dtmIdentificationAreaMenu;
            _DefaultLanguageId = defaultLanguageId;
        }

        public string RootMenu
        {
            get { return _RootMenu; }
        }

        public EddAccessType RootMenuAccess
        {
            get { return _RootMenuAccess; }
        }

        public string DtmIdentificationAreaMenu
        {
            get { return _DtmIdentificationAreaMenu; }
        }

        public CultureInfo DefaultLanguageId
        {
            get { return _DefaultLanguageId; }
        }
    }

    public class DtmHelpSettings : IDtmHelpSettings
    {
        private readonly HelpContextMode _HelpContextMode;

        public DtmHelpSettings(HelpContextMode helpContextMode)
        {
            _HelpContextMode = helpContextMode;
        }

        public HelpContextMode HelpContextMode
        {
            get { return _HelpContextMode; }
        }
    }
}
