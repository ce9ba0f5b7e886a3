namespace ZenbeFen.Frameworks.GenericUI.Configuration
{
    /// <summary>
    /// Implements the IParameterPresentationSettings interface
    /// </summary>
    public class ParameterPresentationSettings : IParameterPresentationSettings
    {
        /// <summary>
        /// All fields are readonly and set once, so an instance can be shared without its settings
        /// changing underneath.
        /// </summary>
        private readonly int _MaximumWidth;
        private readonly int _MinimumWidth;
        private readonly int _MinimumWidthOnMethodGUI;
        private readonly bool _UseLabelOverEditorLayout;
        private readonly bool _DefaultStatusIconPosition;
        private readonly bool _AlingNumericValues;
        private readonly bool _BestFitComboBoxPopup;
        private readonly bool _BestFitComboBoxControl;
        private readonly bool _AllowAcceptOutOfRangeValues;
        private readonly bool _UseEditFormatValidation;
        private readonly bool _ShowStaticHintOnEdit;
        private readonly bool _ShowFDTErrorMessageOnWrite;
        private readonly string _UnitForDisplay_ft_in_16;
        private readonly string _UnitForDisplay_ft_in_8;

        /// <summary>
        /// Widths and flags are stored as given, with no range or ordering check between the
        /// minimum and maximum width.
        /// </summary>
        public ParameterPresentationSettings(int maximumWidth, int minimumWidth, int minimumWidthOnMethodGUI, bool useLabelOverEditorLayout, bool defaultStatusIconPosition, bool alingNumericValues, bool bestFitComboBoxPopup, bool bestFitComboBoxControl, bool allowAcceptOutOfRangeValues, bool useEditFormatValidation, bool showStaticHintOnEdit, bool showFDTErrorMessageOnWrite, string unitForDisplay_ft_in_16, string unitForDisplay_ft_in_8)
        {
            _MaximumWidth = maximumWidth;
            _MinimumWidth = minimumWidth;
            _MinimumWidthOnMethodGUI = minimumWidthOnMethodGUI;
            _UseLabelOverEditorLayout = useLabelOverEditorLayout;
            _DefaultStatusIconPosition = defaultStatusIconPosition;
            _AlingNumericValues = alingNumericValues;
            _BestFitComboBoxPopup = bestFitComboBoxPopup;
            _BestFitComboBoxControl = bestFitComboBoxControl;
            _AllowAcceptOutOfRangeValues = allowAcceptOutOfRangeValues;
            _UseEditFormatValidation = useEditFormatValidation;
            _ShowStaticHintOnEdit = showStaticHintOnEdit;
            _ShowFDTErrorMessageOnWrite = showFDTErrorMessageOnWrite;
            // These strings can be null; callers that format units have to allow for that.
            _UnitForDisplay_ft_in_16 = unitForDisplay_ft_in_16;
            _UnitForDisplay_ft_in_8 = unitForDisplay_ft_in_8;
           
        }

        /// <summary>
        /// Gets a boolean value which indicates if the numeric values are aligned on right side.
        /// </summary>
        public bool AlingNumericValues
        {
            // Numeric alignment on the right is controlled by this flag, as the configuration key
            // of the same spelling defines.
            get { return _AlingNumericValues; }
        }

        /// <summary>
        /// Gets a boolean value which indicates if the label is used on dynamic layout to  label the control.
        /// </summary>
        public bool UseLabelOverEditorLayout
        {
            get { return _UseLabelOverEditorLayout; }
        }

        /// <summary>
        /// Gets a boolean value which indicates if the device specific status icon is displayed on the right side.
        /// </summary>
        public bool DefaultStatusIconPosition
        {
            // Despite its name, this is a flag for the side on which the status icon appears, not
            // a position value.
            get { return _DefaultStatusIconPosition; }
        }

        /// <summary>
        /// Gets the minimum width which is calculated for a control on method GUI.
        /// </summary>
        public int MinimumWidthOnMethodGUI
        {
            // This width applies only on a method GUI; MinimumWidth applies everywhere else.
            get { return _MinimumWidthOnMethodGUI; }
        }

        /// <summary>
        /// Gets the minimum width of a control.
        /// </summary>
        public int MinimumWidth
        {
            get { return _MinimumWidth; }
        }

        /// <summary>
        /// Gets the maximum width of a control.
        /// </summary>
        public int MaximumWidth
        {
            // Returned exactly as configured, even when it is smaller than MinimumWidth.
            get { return _MaximumWidth; }
        }

        /// <summary>
        /// Gets a boolean value which indicates if the combo box popup width shall be adjusted to it's maximum content.
        /// </summary>
        public bool BestFitComboBoxPopup
        {
            get { return _BestFitComboBoxPopup; }
        }

        /// <summary>
        /// Gets a boolean value which indicates if the width of the combo box control shall be adjusted to it's maximum content.
        /// </summary>
        public bool BestFitComboBoxControl
        {
            get { return _BestFitComboBoxControl; }
        }

        /// <summary>
        /// Gets a boolean value which indicates if out of range values are allowed to accept.
        /// </summary>
        public bool AllowAcceptOutOfRangeValues
        {
            get { return _AllowAcceptOutOfRangeValues; }
        }

        /// <summary>
        /// Gets a boolean value which indicates if the validation regarding edit format shall be performed.
        /// </summary>
        public bool UseEditFormatValidation
        {
            get { return _UseEditFormatValidation; }
        }

        /// <summary>
        /// Gets a boolean value which indicates if the static hint shall be shown when the control gets focus.
        /// </summary>
        public bool ShowStaticHintOnEdit
        {
            get { return _ShowStaticHintOnEdit; }
        }

        /// <summary>
        /// Gets a boolean value which indicates if the FDT error message shall be shown, when the write operation fails. Otherwise the label of the control will changed
        /// </summary>
        public bool ShowFDTErrorMessageOnWrite
        {
            get { return _ShowFDTErrorMessageOnWrite; }
        }

        /// <summary>
        /// the format string is used to format imperial units
        /// </summary>
        public string UnitForDisplay_ft_in_16
        {
            // The format string for this imperial unit display; it may be null or empty if none is
            // configured.
            get { return _UnitForDisplay_ft_in_16; }
        }

        /// <summary>
        /// the format string is used to format imperial units
        /// </summary>
        public string UnitForDisplay_ft_in_8
        {
            get { return _UnitForDisplay_ft_in_8; }
        }
    }
}
