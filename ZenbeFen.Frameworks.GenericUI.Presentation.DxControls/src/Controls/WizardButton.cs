/*
 * Presents a command button bound to an EddVariable. Bind subscribes to the variable's label,
 * handling, parallel-state, value, validity, image, status-help and help events, then runs each
 * handler once so the button matches the variable at once. A click writes the start value into the
 * variable between BeginEdit and EndEdit, raising LockedChanged before and after so other buttons
 * can follow this one through Lock. Enabled follows a private _IsEnabled flag computed from
 * handling and parallel states, and _IsLocked keeps that flag from re-enabling the button while a
 * click runs. Value changes are read into CurrentState and passed on through ValueChanged, and
 * Dispose and rebinding detach every handler Bind attached.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CoDIA.Infrastructure;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;
using ZenbeFen.Frameworks.GenericUI.Data.Resources;
using ZenbeFen.Frameworks.GenericUI.Data.Services;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.Logic.EddServices;
using ZenbeFen.Frameworks.GenericUI.Logic.Components;
using ZenbeFen.Frameworks.GenericUI.Logic.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Presentation.Images;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;
using ZenbeFen.Frameworks.GenericUI.Presentation.Styles;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Layout;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls
{
    /// <summary>
    /// Button with auto-size on, a 110x35 minimum size and vertical margins of 8; it starts hidden,
    /// and only OnValidityChanged makes it visible, from the bound variable's Validity.
    /// </summary>
    public sealed class WizardButton : GuiButton
    {
        /// <summary>
        /// These numbers must stay in step with the bound variable's native values, because
        /// OnValueChanged casts a byte straight to this enum. A byte outside 0 to 5 still casts,
        /// giving an undefined member.
        /// </summary>
        public enum ECommandState
        {
            /// <summary>
            /// Start is the value a click writes (c_Start), so a variable holding 0 reads back as
            /// Start.
            /// </summary>
            Start = 0,
            Inactive = 1,
            Active = 2,
            Success = 3,
            Error = 4,
            Busy = 5
        };

        /// <summary>
        /// Raised twice per click: once with _IsLocked true before the write, once with it false
        /// afterwards; handlers can pass the sender to Lock to copy that flag.
        /// </summary>
        public event EventHandler LockedChanged
        {
            add { _EvLockedChanged += value; }
            remove { _EvLockedChanged -= value; }
        }

        /// <summary>
        /// Native value written on click, converted through the variable's own converter; equal to
        /// ECommandState.Start.
        /// </summary>
        private const int c_Start = 0;

        private EventHandler        _EvLockedChanged;
        /// <summary>
        /// Last state read from the variable's native value; Inactive until a bound value with a
        /// non-null native value arrives.
        /// </summary>
        private WizardButton.ECommandState _currentState;
        /// <summary>
        /// True only while OnButtonClick runs; OnHandlingChanged will not re-enable the button
        /// while it is set, and Lock copies it between buttons.
        /// </summary>
        private bool                _IsLocked;
        /// <summary>
        /// Enabled state the variable calls for, kept apart from Enabled so a lock can disable the
        /// control without losing it.
        /// </summary>
        private bool                _IsEnabled;
        private EddVariable         _DataSourceVariable;
        /// <summary>
        /// Cached status-help text, exposed through StatusHelp; empty until a bound variable
        /// supplies one.
        /// </summary>
        private string              _statusHelp;
        private EventHandler        _EvValueChanged;

        public WizardButton()
        {
            _DataSourceVariable     = null;
            _IsEnabled              = true;                     // trigger change
            _IsLocked               = false;
            // Layout stays suspended while size, margin and auto-size are set, so they take effect
            // together at ResumeLayout.
            ArrangedElementImpl.SuspendLayout();
            AutoSize                = true;
            ArrangedElementImpl.AutoSizeMode = GuiAutoSizeMode.GrowAndShrink;
            ArrangedElementImpl.MinimumSize  = new Size(110, 35);
            ArrangedElementImpl.Margin       = new GuiPadding(3, 8, 3, 8);
            Size                    = new Size(110, 35);
            Visible                 = false;                    // visible only if event is valid
            Enabled                 = true;
            Click                   += new EventHandler(OnButtonClick);
            _statusHelp             = String.Empty;
            ArrangedElementImpl.ResumeLayout();

            // Bind's call to OnValueChanged replaces this as soon as the variable has a native
            // value.
            _currentState = ECommandState.Inactive;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaches the same eight handlers Bind attaches, so the variable holds no
                // references to this button after disposal.
                if (_DataSourceVariable != null)
                {
                    _DataSourceVariable.LabelChanged            -= new EventHandler(OnLabelChanged);
                    _DataSourceVariable.HandlingChanged         -= new EventHandler(OnHandlingChanged);
                    _DataSourceVariable.StateMachine.ParallelStatesChanged  -= new EventHandler(OnHandlingChanged);
                    _DataSourceVariable.VariableValueChanged    -= new EventHandler(OnValueChanged);
                    _DataSourceVariable.ValidityChanged         -= new EventHandler(OnValidityChanged);
                    _DataSourceVariable.ParameterImageChanged   -= new EventHandler(OnImageChanged);
                    _DataSourceVariable.StatusHelpChanged       -= new EventHandler(OnStatusHelpChanged);
                    _DataSourceVariable.HelpChanged             -= new EventHandler(OnHelpChanged);
                    _DataSourceVariable                         = null;
                }
            }
            base.Dispose(disposing);
        }

        public void Bind(EddVariable eddVariable)
        {
            // ignore binding of same varialbe
            if (_DataSourceVariable == eddVariable)
            {
                // Rebinding the current variable, or null when nothing is bound, returns here
                // without re-running any handler.
                return;
            }

            // release old variable
            Log.Debug(this, "Bind: Unbind old " + Text);
            // The old variable's handlers are detached and the button hidden before the new one is
            // attached; the new variable's validity decides whether it shows again.
            if (_DataSourceVariable != null)
            {
                _DataSourceVariable.LabelChanged        -= new EventHandler(OnLabelChanged);
                _DataSourceVariable.HandlingChanged     -= new EventHandler(OnHandlingChanged);
                _DataSourceVariable.StateMachine.ParallelStatesChanged  -= new EventHandler(OnHandlingChanged);
                _DataSourceVariable.VariableValueChanged-= new EventHandler(OnValueChanged);
                _DataSourceVariable.ValidityChanged     -= new EventHandler(OnValidityChanged);
                _DataSourceVariable.ParameterImageChanged -= new EventHandler(OnImageChanged);
                _DataSourceVariable.StatusHelpChanged   -= new EventHandler(OnStatusHelpChanged);
                _DataSourceVariable.HelpChanged         -= new EventHandler(OnHelpChanged);
                _DataSourceVariable                     = null;
                Visible                                 = false;
            }

            // assigned new one
            if (eddVariable == null)
            {
                // Reaching here with null means a variable was just released, so the button is
                // left hidden and unbound.
                return;
            }

            _DataSourceVariable = eddVariable;
            Log.Debug(this, "Bind: bind new " + Text );
            _DataSourceVariable.LabelChanged        += new EventHandler(OnLabelChanged);
            _DataSourceVariable.HandlingChanged     += new EventHandler(OnHandlingChanged);
            // Parallel-state changes share OnHandlingChanged because enabled, valid and readonly
            // feed the same enable calculation as Handling.
            _DataSourceVariable.StateMachine.ParallelStatesChanged += new EventHandler(OnHandlingChanged);
            _DataSourceVariable.VariableValueChanged+= new EventHandler(OnValueChanged);
            _DataSourceVariable.ValidityChanged     += new EventHandler(OnValidityChanged);
            _DataSourceVariable.ParameterImageChanged += new EventHandler(OnImageChanged);
            _DataSourceVariable.StatusHelpChanged   += new EventHandler(OnStatusHelpChanged);
            _DataSourceVariable.HelpChanged         += new EventHandler(OnHelpChanged);

            // Each handler is called once by hand so text, enabled state, CurrentState,
            // visibility, image, status help and tooltip reflect the new variable without waiting
            // for its events.
            OnLabelChanged(this, EventArgs.Empty);
            OnHandlingChanged(this, EventArgs.Empty);
            OnValueChanged(this, EventArgs.Empty);
            OnValidityChanged(this, EventArgs.Empty);
            OnImageChanged(this, EventArgs.Empty);
            OnStatusHelpChanged(this, EventArgs.Empty);
            OnHelpChanged(this, EventArgs.Empty);
        }


        /// <summary>
        /// trigger for locking buttons (is implemented by the Widget)
        /// </summary>
        /// <param name="button"></param>
        public void Lock(WizardButton button)       // implement new locking concept
        {
            // Copies the lock flag of the button that raised LockedChanged. Enabled is changed
            // only while _IsEnabled is true, so a button the variable has disabled stays disabled
            // when the lock is released; with _IsEnabled false and the lock false, Enabled is left
            // as it is.
            bool isLocked = button._IsLocked;
            _IsLocked = isLocked;
            if (isLocked == true)
            {
                if (_IsEnabled == true)
                {
                    Enabled = false;
                }
            }
            else
            {
                if (_IsEnabled == true)
                {
                    Enabled = true;
                }
            }
        }
        
        // Command button is pressed, transmit command
        private void OnButtonClick(object sender, EventArgs e)
        {
            // Clicks on an unbound button do nothing.
            if (_DataSourceVariable != null)
            {
                ArrangedElementImpl.SuspendLayout();
                // Set before notifying, so handlers that call Lock with this button read true.
                _IsLocked = true;
                // The delegate is copied once and reused in finally, so the same subscribers get
                // both the lock and the unlock notification.
                EventHandler lockedChanged = _EvLockedChanged;
                try
                {
                if (lockedChanged != null)
                {
                    lockedChanged(this, EventArgs.Empty);
                }

                if (_DataSourceVariable != null)
                {
                    // The write needs a value plus parallel states that are enabled, writable and
                    // valid; the Virtual handling check from OnHandlingChanged is not repeated
                    // here.
                    if ((_DataSourceVariable.VariableValue != null) &&
                        (_DataSourceVariable.StateMachine.ParallelStates.Enabled) &&
                        (!_DataSourceVariable.StateMachine.ParallelStates.Readonly) &&
                        (_DataSourceVariable.StateMachine.ParallelStates.Valid))
                    {
                        _DataSourceVariable.BeginEdit();
                        // c_Start (0) is converted to the variable's native representation and
                        // assigned between BeginEdit and EndEdit.
                        _DataSourceVariable.VariableValue = _DataSourceVariable.VariableValue.Convert.ToNativeValue(c_Start, string.Empty);
                        _DataSourceVariable.EndEdit();
                    }
                }
                }
                finally
                {
                    // Runs even if the write throws, so the flag is cleared, the unlock
                    // notification is sent and layout resumes.
                    _IsLocked = false;
                    if (lockedChanged != null)
                    {
                        lockedChanged(this, EventArgs.Empty);
                    }

                    //set the focus back to the button
                    //problem with the layout when setting back the focus
                    ArrangedElementImpl.ResumeLayout();
                }
                // Focus is set only after layout has resumed.
                this.Focus();
                ResetFocus();
            }
        }

        /// <summary>
        /// Moves focus to the parent and back to this button, recalculating best size and
        /// repainting between the two Focus calls.
        /// </summary>
        private void ResetFocus()
        {
            this.Parent.Focus();
            this.CalcBestSize();
            this.Refresh();
            this.Focus();
        }
        private void OnLabelChanged(object sender, EventArgs e)
        {
            if (_DataSourceVariable != null)
            {
                ArrangedElementImpl.SuspendLayout();
                // A label such as "Start:" is shown as "Start".
                String text         = RemoveTrailingColon(_DataSourceVariable.Label);
                Text                = text;
                ArrangedElementImpl.ResumeLayout();
            }
        }

        /// <summary>
        /// status help will be displayed on status bar
        /// </summary>
        private void OnStatusHelpChanged(object sender, EventArgs e)
        {
            if (_DataSourceVariable != null)
            {
                // Only cached here; nothing is redrawn when the status help changes.
                _statusHelp         = _DataSourceVariable.StatusHelp;
            }
        }

        public string StatusHelp
        {
            get
            {
                return _statusHelp;
            }
        }

        private void OnHelpChanged(object sender, EventArgs e)
        {
            if (_DataSourceVariable != null)
            {
                ArrangedElementImpl.SuspendLayout();
                // The variable's Help text becomes the tooltip.
                ToolTip                 = _DataSourceVariable.Help;
                ArrangedElementImpl.ResumeLayout();
            }
        }

        /// <summary>
        /// The button should be enabled only for Virtual handling with parallel states that are
        /// enabled, valid and not readonly; a missing variable, state machine or parallel states
        /// gives false.
        /// </summary>
        private void OnHandlingChanged(object sender, EventArgs e)
        {
            Dump("OnHandlingChanged ()");
            bool newVal;
            if( (_DataSourceVariable == null) ||
                (_DataSourceVariable.StateMachine == null) ||
                (_DataSourceVariable.StateMachine.ParallelStates == null))
            {
                newVal        = false;
            }
            else
            {
                newVal        = (_DataSourceVariable.Handling == EddVariableHandling.Virtual) &&
                                (_DataSourceVariable.StateMachine.ParallelStates.Enabled) &&
                                (_DataSourceVariable.StateMachine.ParallelStates.Valid) &&
                                (!_DataSourceVariable.StateMachine.ParallelStates.Readonly);
            }
            Dump("OnHandlingChanged() newVal " + newVal);
            // Ignore if no Changes
            if (_IsEnabled == newVal)
            {
                // Repeated notifications with the same result leave Enabled untouched.
                return;
            }
            // Protection changed for both controls
            if (_IsEnabled == true && newVal == false)
            {
                // Disabling is applied at once, even while a click holds the lock.
                Dump("OnHandlingChanged: switching enable->disable ");
                _IsEnabled          = newVal;
                ArrangedElementImpl.SuspendLayout();
                Enabled             = _IsEnabled;
                ArrangedElementImpl.ResumeLayout();
                return;
            }
            // While locked, enabling is skipped and _IsEnabled stays false, so a later handling
            // event must retry; if states turn valid during a click, the button stays disabled
            // until the next event finds _IsLocked false.
            if (_IsLocked == false)
            {
                Dump("OnHandlingChanged: switching disable->enable ");
                _IsEnabled          = newVal;
                ArrangedElementImpl.SuspendLayout();
                Enabled             = true;
                ArrangedElementImpl.ResumeLayout();
            }

        }

        private void OnValidityChanged(object sender, EventArgs e)
        {
            if (_DataSourceVariable != null)
            {
                ArrangedElementImpl.SuspendLayout();
                // Visibility follows the variable's validity, which is why the constructor starts
                // the button hidden.
                Visible             = _DataSourceVariable.Validity;
                ArrangedElementImpl.ResumeLayout();
            }
        }

        private void OnValueChanged(object sender, EventArgs e)
        {
            if (_DataSourceVariable != null)
            {
                if (_DataSourceVariable.VariableValue != null)
                {
                    if (_DataSourceVariable.VariableValue.NativeValue != null)
                    {
                        // The native value goes through its string form and Convert.ToByte, so "3"
                        // becomes Success; a non-numeric string or a number above 255 makes
                        // Convert.ToByte throw.
                        _currentState = (ECommandState)Convert.ToByte(_DataSourceVariable.VariableValue.NativeValue.ToString());
                        if (Log.IsEnabledFor.Debug(this))
                        {
                            Log.Debug(this, string.Format("State of Button {0} changed to {1}", Text, _currentState));
                        }
                    }
                    else
                    {
                        Log.Error(this, string.Format("ValueChanged of Button {0} - _DataSourceVariable.Variable.NativeValue is NULL", Text));
                    }
                }
                else
                {
                    Log.Error(this, string.Format("ValueChanged of Button {0} - _DataSourceVariable.Variable is NULL", Text));
                }
            }
            else
            {
                Log.Error(this, string.Format("ValueChanged of Button {0} - _DataSourceVariable is NULL", Text));
            }

            // Listeners are notified even when no state could be read, in which case CurrentState
            // keeps its previous value.
            EventHandler evValueChanged = _EvValueChanged;
            if (evValueChanged != null)
            {
                evValueChanged(this, EventArgs.Empty);
            }
            else
            {
                Log.Warn(this, "Button " + Text + " ValueChanged has no attached delegates");
            }
        }

        public event EventHandler ValueChanged
        {
            add { _EvValueChanged += value; }
            remove { _EvValueChanged -= value; }
        }

        /// <summary>
        /// State read by the last OnValueChanged that found a native value; Inactive before that.
        /// </summary>
        public WizardButton.ECommandState CurrentState
        {
            get
            {
                return _currentState;
            }
        }

        private void OnImageChanged(object sender, EventArgs e)
        {
            if (_DataSourceVariable != null)
            {
                ArrangedElementImpl.SuspendLayout();
                Image               = _DataSourceVariable.ParameterImage; // only this triggers the generation of disabled image
                // Text is reapplied along with the image, trimmed the same way as in
                // OnLabelChanged.
                String  text        = RemoveTrailingColon(_DataSourceVariable.Label);
                Text                = text;
                ArrangedElementImpl.ResumeLayout();
            }
        }

        /// <summary>
        /// Removes one trailing colon only: "A::" gives "A:". Null and empty strings are returned
        /// unchanged.
        /// </summary>
        private string RemoveTrailingColon(string text)
        {
            string  result      = text;
            if (text != null)
			{
                if (text.Length != 0)
				{
                    if (text[text.Length - 1]  == ':')
                    {
                        result  = text.Substring(0, text.Length - 1);
                    }
                }
            }
            return result;
        }

        // Helper function for logging
        private void Dump(string context)
        {
            // The message is formatted only when trace logging is on.
            if (Log.IsEnabledFor.Trace(this))
            {
                string logtext = String.Format(
                    "Context {0}, State: _IsEnabled = {1}, _IsLocked = {2}", context,
                    _IsEnabled,
                    _IsLocked);
                Log.Trace(this, logtext);
            }
        }
    }
}
