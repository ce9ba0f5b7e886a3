using System.Drawing;
using CoDIA.Infrastructure.DesignByContract;
using ZenbeFen.Frameworks.GenericUI.Core;

namespace ZenbeFen.Frameworks.GenericUI.Configuration
{
    /// <summary>
    /// Implements the IPresentationSettings interface.
    /// </summary>
    public class PresentationSettings : IPresentationSettings
    {
        /// <summary>
        /// Immutable snapshot of the presentation options; every field is set once in the
        /// constructor.
        /// </summary>
        private readonly string _DtmUserInterfaceLayout;
        private readonly string _ConnectionNotEstablishedFile;
        private readonly DynamicReference _GuiControlFactoryReference;
        private readonly bool _NavigationAreaVariablesVisible;
        private readonly bool _DisplayAreaUseTabsNavigator;
        private readonly bool _NavigationAreaAlwaysShowTabs;
        private readonly Color _IdentificationAreaBackColor;
        private readonly IdentificationAreaStyle _IdentificationAreaStyle;
        private readonly string _IdentificationAreaRightImageLink;
        private readonly bool _IdentificationAreaLogosDynamicVisible;
        private readonly bool _LockIdentificationAreaOnDisconnect;
        private readonly int _StaticTextMinimumWidth;
        private readonly bool _ActionAreaVisible;
        private readonly bool _NavigationTreeBestFitColumns;
        private readonly int _NavigationTreeBestFitColumnsCount;
        private readonly bool _NavigationTreeValueColumnRightAligned;
        private readonly bool _NavigationTreeTrimValueColumn;
        private readonly bool _NavigationTreeValueColumnNumericValuesRightAligned;
        private readonly bool _StatusBarConnectionStateFixedSize;
        private readonly bool _NavigationAreaVariablesStatusVisible;
        private readonly bool _NavigationAreaMenusStatusVisible;
        private readonly bool _DisplayAreaDrawImageBorder;        
        private readonly bool _DisplayAreaGroupBoxDrawBorder;
        private readonly bool _DisplayAreaGroupBoxDrawCaption;
        private readonly string _EddMenuStyleOverride;
        /// <summary>
        /// Built from _EddMenuStyleOverride at construction time, so both always describe the same
        /// overrides.
        /// </summary>
        private readonly IEddMenuStyleOverrideMap _EddMenuStyleOverrideMap;
        private readonly bool _NavigationTreeDisplayAreaSelectionSynchronization;

        /// <summary>
        /// Only the layout and the factory reference are checked; the other values, including
        /// counts and widths, are taken as given.
        /// </summary>
        public PresentationSettings(string userInterfaceLayout, DynamicReference guiControlFactoryReference, bool navigationAreaVariablesVisible, bool navigationAreaAlwaysShowTabs, bool displayAreaUseTabsNavigator, Color identificationAreaBackColor, IdentificationAreaStyle identificationAreaStyle, string identificationAreaRightImageLink, bool identificationAreaLogosDynamicVisible, bool lockIdentificationAreaOnDisconnect, int staticTextMinimumWidth, bool actionAreaVisible, bool navigationTreeBestFitColumns, int navigationTreeBestFitColumnsCount, bool navigationTreeTrimValueColumn, bool navigationTreeValueColumnRightAligned, bool navigationTreeValueColumnNumericValuesRightAligned, bool statusBarConnectionStateFixedSize, bool navigationAreaMenusStatusVisible, bool navigationAreaVariablesStatusVisible, bool displayAreaDrawImageBorder, bool displayAreaGroupBoxDrawCaption, bool displayAreaGroupBoxDrawBorder, string eddMenuStyleOverride, string connectionNotEstablishedFile, bool navigationTreeDisplayAreaSelectionSynchronization)
        {
            // The layout must not be empty because the UI uses it to choose a layout.
            DbC.Require(this, !GuiHelper.IsNullOrEmptyString(userInterfaceLayout), "The 'userInterfaceLayout' is an empty string.");
            // The factory reference is required so that controls can always be created.
            DbC.RequireParameterNotNull(this, guiControlFactoryReference);
            
            _DtmUserInterfaceLayout = userInterfaceLayout;
            _GuiControlFactoryReference = guiControlFactoryReference;
            _NavigationAreaVariablesVisible = navigationAreaVariablesVisible;
            _NavigationAreaAlwaysShowTabs = navigationAreaAlwaysShowTabs;
            _DisplayAreaUseTabsNavigator = displayAreaUseTabsNavigator;
            _IdentificationAreaBackColor = identificationAreaBackColor;
            _IdentificationAreaStyle = identificationAreaStyle;
            _IdentificationAreaRightImageLink = identificationAreaRightImageLink;
            _IdentificationAreaLogosDynamicVisible = identificationAreaLogosDynamicVisible;
            _LockIdentificationAreaOnDisconnect = lockIdentificationAreaOnDisconnect;
            _StaticTextMinimumWidth = staticTextMinimumWidth;
            _ActionAreaVisible = actionAreaVisible;
            _NavigationTreeBestFitColumns = navigationTreeBestFitColumns;
            _NavigationTreeBestFitColumnsCount = navigationTreeBestFitColumnsCount;
            _NavigationTreeTrimValueColumn = navigationTreeTrimValueColumn;
            _NavigationTreeValueColumnRightAligned = navigationTreeValueColumnRightAligned;
            _NavigationTreeValueColumnNumericValuesRightAligned = navigationTreeValueColumnNumericValuesRightAligned;
            _StatusBarConnectionStateFixedSize = statusBarConnectionStateFixedSize;
            _NavigationAreaMenusStatusVisible = navigationAreaMenusStatusVisible;
            _NavigationAreaVariablesStatusVisible = navigationAreaVariablesStatusVisible;
            _NavigationTreeDisplayAreaSelectionSynchronization = navigationTreeDisplayAreaSelectionSynchronization;
            _DisplayAreaDrawImageBorder = displayAreaDrawImageBorder;
            _DisplayAreaGroupBoxDrawCaption = displayAreaGroupBoxDrawCaption;
            _DisplayAreaGroupBoxDrawBorder = displayAreaGroupBoxDrawBorder;
            _EddMenuStyleOverride = eddMenuStyleOverride;
            _ConnectionNotEstablishedFile = connectionNotEstablishedFile;
            // The map stays null when no override string is configured, so callers must test
            // EddMenuStyleOverrideMap for null before use.
            _EddMenuStyleOverrideMap = null;
            // An empty override string leaves the map null rather than creating a map with no
            // entries.
            if (!GuiHelper.IsNullOrEmptyString(eddMenuStyleOverride))
            {
                _EddMenuStyleOverrideMap = new EddMenuStyleOverrideMap(eddMenuStyleOverride);
            }
        }

        /// <summary>
        /// Gets the UserInterface layout.
        /// </summary>
        public string DtmUserInterfaceLayout
        {
            get { return _DtmUserInterfaceLayout; }
        }

        /// <summary>
        /// Gets the file which is displayed when the connection is not established.
        /// </summary>
        public string ConnectionNotEstablishedFile
        {
            get { return _ConnectionNotEstablishedFile; }
        }

        /// <summary>
        /// Gets the dynamic reference to the GuiControlFactory object.
        /// </summary>
        public DynamicReference GuiControlFactoryReference
        {
            get { return _GuiControlFactoryReference; }
        }

        /// <summary>
        /// Returns a boolean value which indicates if the navigation area variable panel shall be visible or collapsed.
        /// </summary>
        public bool NavigationAreaVariablesVisible
        {
            get { return _NavigationAreaVariablesVisible; }
        }

        /// <summary>
        /// Returns a boolean value which indicates if the navigation area menu status shall be visible or collapsed.
        /// </summary>
        public bool NavigationAreaMenusStatusVisible
        {
            get { return _NavigationAreaMenusStatusVisible; }
        }

        /// <summary>
        /// Returns a boolean value which indicates if the navigation area variable status shall be visible or collapsed.
        /// </summary>
        public bool NavigationAreaVariablesStatusVisible
        {
            get { return _NavigationAreaVariablesStatusVisible; }
        }

        /// <summary>
        /// Gets a boolean value which indicates if the navigator for the tab pages inside the navigation area is allways shown.
        /// </summary>
        public bool NavigationAreaAlwaysShowTabs
        {
            get { return _NavigationAreaAlwaysShowTabs; }
        }

        /// <summary>
        /// Gets a boolean value which indicates if the columns of the navigation tree shall be adjusted(BestFit) to their text.
        /// </summary>
        public bool NavigationTreeBestFitColumns
        {
            get { return _NavigationTreeBestFitColumns; }
        }

        /// <summary>
        /// Gets the number of maximum rows that are used to calculate the 'best fit' columns.
        /// </summary>
        public int NavigationTreeBestFitColumnsCount
        {
            // The count is not checked; zero or a negative value is passed on to the tree as it
            // stands.
            get { return _NavigationTreeBestFitColumnsCount; }
        }

        /// <summary>
        /// Gets a boolean value which indicates if the text in the value column shall be trimmed to the width of the column.
        /// </summary>
        public bool NavigationTreeTrimValueColumn
        {
            get { return _NavigationTreeTrimValueColumn; }
        }

        /// <summary>
        /// Gets a boolean value which indicates if the text in the value column shall be displayed right aligned.
        /// </summary>
        public bool NavigationTreeValueColumnRightAligned
        {
            get { return _NavigationTreeValueColumnRightAligned; }
        }

        /// <summary>
        /// Gets a boolean value which indicates if the text in the value column is anlyzed and only numeric values are right aligned.
        /// </summary>
        public bool NavigationTreeValueColumnNumericValuesRightAligned
        {
            get { return _NavigationTreeValueColumnNumericValuesRightAligned; }
        }

        /// <summary>
        /// Gets the whether the display area shall use a tab navigator or display only the active tab page.
        /// </summary>
        public bool DisplayAreaUseTabsNavigator
        {
            get { return _DisplayAreaUseTabsNavigator; }
        }

        /// <summary>
        /// Gets a boolean value which indicates if the displayed bitmaps are surrounded by a border.
        /// </summary>
        public bool DisplayAreaDrawImageBorder
        {
            get { return _DisplayAreaDrawImageBorder; }
        }

        /// <summary>
        /// Gets the whether the caption on group boxes in dynamic layout shall be drawn or not.
        /// </summary>
        bool IPresentationSettings.DisplayAreaGroupBoxDrawCaption
        {
            // Implemented explicitly, so it can be read only through an IPresentationSettings
            // reference and not through a PresentationSettings one.
            get { return _DisplayAreaGroupBoxDrawCaption; }
        }

        /// <summary>
        /// Gets a boolean value which indicates if a border shall be drawn around the group boxes in dynamic layout.
        /// </summary>
        bool IPresentationSettings.DisplayAreaGroupBoxDrawBorder
        {
            // Also explicit; a reference of the class type does not show this member.
            get { return _DisplayAreaGroupBoxDrawBorder; }
        }

        /// <summary>
        /// Gets the back color of the identificatio area
        /// </summary>
        public Color IdentificationAreaBackColor
        {
            get { return _IdentificationAreaBackColor; }
        }

        /// <summary>
        /// Returns the IdentificationAreaStyle
        /// </summary>
        public IdentificationAreaStyle IdentificationAreaStyle
        {
            get { return _IdentificationAreaStyle; }
        }

        /// <summary>
        /// Returns the asset to be displayed as right image.
        /// </summary>
        public string IdentificationAreaRightImageLink
        {
            get { return _IdentificationAreaRightImageLink; }
        }

        /// <summary>
        /// Gets a boolean value which indicates if the logos in the identification area are dynamic or static.
        /// If the logos are dynamic, they depend on the connected device otherwise they'll be displayed always the same.
        /// </summary>
        public bool IdentificationAreaLogosDynamicVisible
        {
            get { return _IdentificationAreaLogosDynamicVisible; }
        }

        /// <summary>
        /// Gets a boolean value which indicates if the identification area shall be locked when the connection to a device gets lost.
        /// </summary>
        public bool LockIdentificationAreaOnDisconnect
        {
            get { return _LockIdentificationAreaOnDisconnect; }
        }

        /// <summary>
        /// Gets a boolean value which indicates if the action area is visible or collapsed.
        /// </summary>
        public bool ActionAreaVisible
        {
            get { return _ActionAreaVisible; }
        }

        /// <summary>
        /// Gets the minimum width of a static text control.
        /// </summary>
        public int StaticTextMinimumWidth
        {
            get { return _StaticTextMinimumWidth; }
        }

        /// <summary>
        /// Gets a boolean value which indicates if the connection status indicator has a fixed size.
        /// </summary>
        public bool StatusBarConnectionStateFixedSize
        {
            get { return _StatusBarConnectionStateFixedSize; }
        }

        /// <summary>
        /// Gets the string map of styles that shall be overridden when displayed in the EDD menu 
        /// </summary>
        public string EddMenuStyleOverride
        {
            // The raw configured text from which EddMenuStyleOverrideMap was built; it may be
            // null.
            get { return _EddMenuStyleOverride; }
        }

        /// <summary>
        /// Gets the map of styles that shall be overridden when displayed in the EDD menu 
        /// </summary>
        public IEddMenuStyleOverrideMap EddMenuStyleOverrideMap
        {
            // Null whenever the override string was null or empty.
            get { return _EddMenuStyleOverrideMap; }
        }

        /// <summary>
        /// Returns a boolean value that indicates whether the selection shall be synchronized between the tree and display area. 
        /// </summary>
        public bool NavigationTreeDisplayAreaSelectionSynchronization
        {
            get { return _NavigationTreeDisplayAreaSelectionSynchronization;}
        }

    }
}
