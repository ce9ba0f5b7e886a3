/*
 * Builds a fixed tree of typed navigation items that mirrors the GenericUI configuration layout,
 * rooted in a configuration Section supplied by the caller. The root passes no name and no parent
 * to its base and overrides GetValue to hand back that section. Every nested item is created with
 * a string name and the item above it as its parent, so each node records its place in the tree.
 * Four section items sit under the root, each holding one leaf per setting. The leaf classes
 * differ only in the type their Value property casts the result of GetValue to: ValueItem,
 * ClassItem, ColorItem or FontItem.
 */
using System;
using ZenbeFen.Frameworks.Configuration;

namespace ZenbeFen.Frameworks.GenericUI.Configuration
{
    /// <summary>
    /// Navigation items for the config file below "ZenbeFenFrameworks\GenericUI".
    /// </summary>
    public class GuiConfigurationNavigator : NavigationItem
    {
        /// <summary>
        /// Only the constructor assigns this field, and only after rejecting null, so GetValue on
        /// the root returns a non-null section for the whole lifetime of the object.
        /// </summary>
        private Section _pConfiguration;

        /// <summary>
        /// Navigation item for the section "DtmSettings".
        /// </summary>
        public readonly DtmSettingsNavigationItem _DtmSettings;
        /// <summary>
        /// Navigation item for the section "HelpSettings".
        /// </summary>
        public readonly DtmHelpSettingsNavigationItem _DtmHelpSettings;
        /// <summary>
        /// Navigation item for the section "PresentationSettings".
        /// </summary>
        public readonly PresentationSettingsNavigationItem _PresentationSettings;
        /// <summary>
        /// Navigation item for the section "ParameterPresentationSettings".
        /// </summary>
        public readonly ParameterPresentationSettingsNavigationItem _ParameterPresentationSettings;

        /// <summary>
        /// The root is built with a null name and a null parent, which sets it apart from every
        /// other item in this file, each of which receives a name and a parent. The section is
        /// stored before any child is created, so it is already in place while the child
        /// constructors run.
        /// </summary>
        public GuiConfigurationNavigator(Section pConfiguration) : base(null, null)
        {
            // A null section is rejected at once, naming the parameter, so no tree can exist whose
            // root has no value behind it.
            if (pConfiguration == null)
            {
                throw new ArgumentNullException("pConfiguration");
            }
            _pConfiguration = pConfiguration;

            // Each literal is the name handed to the child's base constructor; the field name
            // plays no part in it, so renaming a field leaves the item's name unchanged, while
            // editing a literal changes which section the item stands for.
            _DtmSettings = new DtmSettingsNavigationItem("DtmSettings", this);
            // The name passed here is "HelpSettings", not the field's "DtmHelpSettings", matching
            // the section name given in the class summary below.
            _DtmHelpSettings = new DtmHelpSettingsNavigationItem("HelpSettings", this);
            _PresentationSettings = new PresentationSettingsNavigationItem("PresentationSettings", this);
            _ParameterPresentationSettings = new ParameterPresentationSettingsNavigationItem("ParameterPresentationSettings", this);
        }

        /// <summary>
        /// Supplies the root's value, the section given to the constructor. Only the root overrides
        /// GetValue in this file; every section and leaf item here relies on the inherited
        /// implementation, and each typed Value property below is read through it.
        /// </summary>
        protected override ConfigurationEntity GetValue()
        {
            return _pConfiguration;
        }

        /// <summary>
        /// Navigation item for the section "GenericUI\DtmSettings".
        /// </summary>
        public class DtmSettingsNavigationItem : NavigationItem
        {
            public readonly ValueNavigationItem CustomProductId;
            public readonly ValueNavigationItem RootMenuAccess;
            public readonly ValueNavigationItem RootMenu;
            public readonly ValueNavigationItem EditMode;
            public readonly ValueNavigationItem DtmHelpFile;
            public readonly ValueNavigationItem DirectEditModeType;
            public readonly ValueNavigationItem DefaultLanguageId;
            public readonly ValueNavigationItem ToolbarMenu;
            public readonly ValueNavigationItem DtmIdentificationAreaMenu;

            /// <summary>
            /// Each setting becomes a leaf whose parent is this section item. The fields are
            /// readonly and assigned once here, so the set of nine leaves is fixed once the
            /// constructor returns, and the internal constructor lets only this assembly build the
            /// section.
            /// </summary>
            internal DtmSettingsNavigationItem(string strName, NavigationItem pParent) : base(strName, pParent)
            {
                CustomProductId = new ValueNavigationItem("CustomProductId", this);
                RootMenuAccess = new ValueNavigationItem("RootMenuAccess", this);
                RootMenu = new ValueNavigationItem("RootMenu", this);
                EditMode = new ValueNavigationItem("EditMode", this);
                DtmHelpFile = new ValueNavigationItem("DtmHelpFile", this);
                DirectEditModeType = new ValueNavigationItem("DirectEditModeType", this);
                DefaultLanguageId = new ValueNavigationItem("DefaultLanguageId", this);
                ToolbarMenu = new ValueNavigationItem("ToolbarMenu", this);
                DtmIdentificationAreaMenu = new ValueNavigationItem("DtmIdentificationAreaMenu", this);
            }
        }

        /// <summary>
        /// Navigation item for the section "GenericUI\HelpSettings".
        /// </summary>
        public class DtmHelpSettingsNavigationItem : NavigationItem
        {
            public readonly ValueNavigationItem DtmHelpFile;
            public readonly ValueNavigationItem DeviceHelpFile;
            public readonly ValueNavigationItem HelpContextMode;

            /// <summary>
            /// The leaf name "DtmHelpFile" also appears under the DtmSettings section; the two are
            /// separate objects with different parents, so they are reached through different paths
            /// and do not share a value.
            /// </summary>
            internal DtmHelpSettingsNavigationItem(string strName, NavigationItem pParent)
                : base(strName, pParent)
            {
                DtmHelpFile = new ValueNavigationItem("DtmHelpFile", this);
                DeviceHelpFile = new ValueNavigationItem("DeviceHelpFile", this);
                HelpContextMode = new ValueNavigationItem("HelpContextMode", this);
            }
        }

        /// <summary>
        /// Navigation item for the section "GenericUI\PresentationSettings".
        /// </summary>
        public class PresentationSettingsNavigationItem : NavigationItem
        {
            public readonly ValueNavigationItem NavigationTreeTrimValueColumn;
            public readonly ValueNavigationItem NavigationTreeValueColumnRightAligned;
            public readonly ValueNavigationItem DisplayAreaUseTabsNavigator;
            public readonly ValueNavigationItem DisplayAreaDrawImageBorder;
            public readonly ValueNavigationItem DisplayAreaGroupBoxDrawCaption;
            public readonly ValueNavigationItem DisplayAreaGroupBoxDrawBorder;
            /// <summary>
            /// GuiControlFactory is the only leaf in this section typed as ClassNavigationItem, so
            /// its Value is read as a ClassItem rather than a ValueItem.
            /// </summary>
            public readonly ClassNavigationItem GuiControlFactory;
            public readonly ValueNavigationItem ActionAreaVisible;
            public readonly ValueNavigationItem StaticTextMinimumWidth;
            public readonly ValueNavigationItem DtmUserInterfaceLayout;
            public readonly ValueNavigationItem ConnectionNotEstablishedFile;
            public readonly ValueNavigationItem NavigationAreaVariablesVisible;
            public readonly ValueNavigationItem NavigationAreaAlwaysShowTabs;
            /// <summary>
            /// IdentificationAreaBackColor is the only ColorNavigationItem in the tree, so its
            /// Value is read as a ColorItem; the other twenty-four leaves of this section are
            /// ValueNavigationItem.
            /// </summary>
            public readonly ColorNavigationItem IdentificationAreaBackColor;
            public readonly ValueNavigationItem IdentificationAreaRightImageLink;
            public readonly ValueNavigationItem IdentificationAreaStyle;
            public readonly ValueNavigationItem NavigationTreeBestFitColumns;
            public readonly ValueNavigationItem EddMenuStyleOverride;
            public readonly ValueNavigationItem StatusBarConnectionStateFixedSize;
            public readonly ValueNavigationItem NavigationAreaVariablesStatusVisible;
            public readonly ValueNavigationItem NavigationTreeBestFitColumnsCount;
            public readonly ValueNavigationItem IdentificationAreaLogosDynamicVisible;
            public readonly ValueNavigationItem LockIdentificationAreaOnDisconnect;
            public readonly ValueNavigationItem NavigationTreeValueColumnNumericValuesRightAligned;
            public readonly ValueNavigationItem NavigationAreaMenusStatusVisible;
            public readonly ValueNavigationItem NavigationTreeDisplayAreaSelectionSynchronization;

            /// <summary>
            /// The assignment order below differs from the field order in places
            /// (IdentificationAreaStyle is set before IdentificationAreaRightImageLink), but each
            /// of the twenty-six fields is assigned exactly once and no leaf refers to another.
            /// </summary>
            internal PresentationSettingsNavigationItem(string strName, NavigationItem pParent) : base(strName, pParent)
            {
                NavigationTreeTrimValueColumn = new ValueNavigationItem("NavigationTreeTrimValueColumn", this);
                NavigationTreeValueColumnRightAligned = new ValueNavigationItem("NavigationTreeValueColumnRightAligned", this);
                DisplayAreaUseTabsNavigator = new ValueNavigationItem("DisplayAreaUseTabsNavigator", this);
                DisplayAreaDrawImageBorder = new ValueNavigationItem("DisplayAreaDrawImageBorder", this);
                DisplayAreaGroupBoxDrawCaption = new ValueNavigationItem("DisplayAreaGroupBoxDrawCaption", this);
                DisplayAreaGroupBoxDrawBorder = new ValueNavigationItem("DisplayAreaGroupBoxDrawBorder", this);
                // The leaf class chosen here decides how its value is cast; declaring it as a
                // ValueNavigationItem instead would make Value return a ValueItem cast of the same
                // entity.
                GuiControlFactory = new ClassNavigationItem("GuiControlFactory", this);
                ActionAreaVisible = new ValueNavigationItem("ActionAreaVisible", this);
                StaticTextMinimumWidth = new ValueNavigationItem("StaticTextMinimumWidth", this);
                DtmUserInterfaceLayout = new ValueNavigationItem("DtmUserInterfaceLayout", this);
                ConnectionNotEstablishedFile = new ValueNavigationItem("ConnectionNotEstablishedFile", this);
                NavigationAreaVariablesVisible = new ValueNavigationItem("NavigationAreaVariablesVisible", this);
                NavigationAreaAlwaysShowTabs = new ValueNavigationItem("NavigationAreaAlwaysShowTabs", this);
                IdentificationAreaBackColor = new ColorNavigationItem("IdentificationAreaBackColor", this);
                IdentificationAreaStyle = new ValueNavigationItem("IdentificationAreaStyle", this);
                IdentificationAreaRightImageLink = new ValueNavigationItem("IdentificationAreaRightImageLink", this);
                NavigationTreeBestFitColumns = new ValueNavigationItem("NavigationTreeBestFitColumns", this);
                EddMenuStyleOverride = new ValueNavigationItem("EddMenuStyleOverride", this);
                StatusBarConnectionStateFixedSize = new ValueNavigationItem("StatusBarConnectionStateFixedSize", this);
                NavigationAreaVariablesStatusVisible = new ValueNavigationItem("NavigationAreaVariablesStatusVisible", this);
                NavigationTreeBestFitColumnsCount = new ValueNavigationItem("NavigationTreeBestFitColumnsCount", this);
                IdentificationAreaLogosDynamicVisible = new ValueNavigationItem("IdentificationAreaLogosDynamicVisible", this);
                LockIdentificationAreaOnDisconnect = new ValueNavigationItem("LockIdentificationAreaOnDisconnect", this);
                NavigationTreeValueColumnNumericValuesRightAligned = new ValueNavigationItem("NavigationTreeValueColumnNumericValuesRightAligned", this);
                NavigationAreaMenusStatusVisible = new ValueNavigationItem("NavigationAreaMenusStatusVisible", this);
                NavigationTreeDisplayAreaSelectionSynchronization = new ValueNavigationItem("NavigationTreeDisplayAreaSelectionSynchronization", this);
            }
        }

        /// <summary>
        /// Navigation item for the section "GenericUI\ParameterPresentationSettings".
        /// </summary>
        public class ParameterPresentationSettingsNavigationItem : NavigationItem
        {
            public readonly ValueNavigationItem MinimumWidthOnMethodGUI;
            public readonly ValueNavigationItem MinimumWidth;
            public readonly ValueNavigationItem MaximumWidth;
            public readonly ValueNavigationItem AllowAcceptOutOfRangeValues;
            public readonly ValueNavigationItem UseEditFormatValidation;
            public readonly ValueNavigationItem UseLabelOverEditorLayout;
            public readonly ValueNavigationItem DefaultStatusIconPosition;
            public readonly ValueNavigationItem ShowStaticHintOnEdit;
            public readonly ValueNavigationItem ShowFDTErrorMessageOnWrite;
            public readonly ValueNavigationItem BestFitComboBoxPopup;
            public readonly ValueNavigationItem BestFitComboBoxControl;
            public readonly ValueNavigationItem AlingNumericValues;
            public readonly ValueNavigationItem UnitForDisplay_ft_in_16;
            public readonly ValueNavigationItem UnitForDisplay_ft_in_8;

            /// <summary>
            /// All fourteen settings in this section get a ValueNavigationItem, so every Value read
            /// from this section is a ValueItem cast.
            /// </summary>
            internal ParameterPresentationSettingsNavigationItem(string strName, NavigationItem pParent)
                : base(strName, pParent)
            {
                MinimumWidthOnMethodGUI = new ValueNavigationItem("MinimumWidthOnMethodGUI", this);
                MinimumWidth = new ValueNavigationItem("MinimumWidth", this);
                MaximumWidth = new ValueNavigationItem("MaximumWidth", this);
                AllowAcceptOutOfRangeValues = new ValueNavigationItem("AllowAcceptOutOfRangeValues", this);
                UseEditFormatValidation = new ValueNavigationItem("UseEditFormatValidation", this);
                UseLabelOverEditorLayout = new ValueNavigationItem("UseLabelOverEditorLayout", this);
                DefaultStatusIconPosition = new ValueNavigationItem("DefaultStatusIconPosition", this);
                BestFitComboBoxPopup = new ValueNavigationItem("BestFitComboBoxPopup", this);
                BestFitComboBoxControl = new ValueNavigationItem("BestFitComboBoxControl", this);
                // The literal "AlingNumericValues" is kept exactly as spelled, since it is the
                // name the item carries and must match the field and property of the same spelling
                // in the settings classes.
                AlingNumericValues = new ValueNavigationItem("AlingNumericValues", this);
                ShowStaticHintOnEdit = new ValueNavigationItem("ShowStaticHintOnEdit", this);
                ShowFDTErrorMessageOnWrite = new ValueNavigationItem("ShowFDTErrorMessageOnWrite", this);
                UnitForDisplay_ft_in_16 = new ValueNavigationItem("UnitForDisplay_ft_in_16", this);
                UnitForDisplay_ft_in_8 = new ValueNavigationItem("UnitForDisplay_ft_in_8", this);
            }
        }
    }

    /// <summary>
    /// NavigationItem which represents a ColorItem.
    /// </summary>
    public class ColorNavigationItem : NavigationItem
    {
        /// <summary>
        /// The constructors of all four leaf classes are internal and only forward to the base, so
        /// only code in this assembly can create leaves, as the section items above do.
        /// </summary>
        internal ColorNavigationItem(string strName, NavigationItem pParent)
            : base(strName, pParent)
        {
        }

        /// <summary>
        /// Gets the current value of this item.
        /// </summary>
        public ColorItem Value
        {
            // The "as" cast yields null instead of throwing when GetValue returns null or an
            // entity that is not a ColorItem, so callers must check the result before use.
            get { return GetValue() as ColorItem; }
        }
    }

    /// <summary>
    /// NavigationItem which represents a ClassItem.
    /// </summary>
    public class ClassNavigationItem : NavigationItem
    {
        internal ClassNavigationItem(string strName, NavigationItem pParent)
            : base(strName, pParent)
        {
        }

        /// <summary>
        /// Gets the current value of this item.
        /// </summary>
        public new ClassItem Value
        {
            // Returns null rather than throwing when the value is missing or is not a ClassItem,
            // so a caller resolving the factory class must handle a null result.
            get { return GetValue() as ClassItem; }
        }
    }

    /// <summary>
    /// NavigationItem which represents a FontItem.
    /// </summary>
    public class FontNavigationItem : NavigationItem
    {
        internal FontNavigationItem(string strName, NavigationItem pParent)
            : base(strName, pParent)
        {
        }

        /// <summary>
        /// Gets the current value of this item.
        /// </summary>
        public new FontItem Value
        {
            // Returns null when GetValue yields null or anything that is not a FontItem; no leaf
            // in this file is created as a FontNavigationItem.
            get { return GetValue() as FontItem; }
        }
    }

    /// <summary>
    /// NavigationItem which represents a ValueItem.
    /// </summary>
    public class ValueNavigationItem : NavigationItem
    {
        internal ValueNavigationItem(string strName, NavigationItem pParent)
            : base(strName, pParent)
        {
        }

        /// <summary>
        /// Gets the current value of this item.
        /// </summary>
        public new ValueItem Value
        {
            // Most leaves in the tree use this type; like the other typed Value properties, it
            // returns null rather than throwing when the underlying entity is missing or of
            // another kind, so a caller reading a setting should test for null before using it.
            get { return GetValue() as ValueItem; }
        }
    }
}
