/*
 * Tracks whether the focus is anywhere inside one control by listening to its Enter, Leave,
 * GotFocus and LostFocus events, and to GotFocus and LostFocus of its direct children, including
 * children added later through ControlAdded. Every such event goes to OnFocusMoved, which re-reads
 * ContainsFocus and raises ControlFocusedChanged only when the result differs from the stored
 * flag. Dispose detaches the handlers from the control and from the children it holds at that
 * moment.
 */
using System;
using System.Windows.Forms;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls
{
    /// <summary>
    /// Tells whether the focus is in a control or one of its children (an editor's inner text box
    /// included), and raises ControlFocusedChanged when that changes.
    /// </summary>
    public class ControlFocusHelper : IDisposable
    {
        private readonly Control _Control;
        /// <summary>
        /// Starts false and is set only by OnFocusMoved, so it stays false until a first focus
        /// event, even if the control already holds the focus.
        /// </summary>
        private bool _ControlFocused;

        public ControlFocusHelper(Control control)
        {
            _Control = control;
            _Control.Enter += OnFocusMoved;
            _Control.Leave += OnFocusMoved;
            _Control.GotFocus += OnFocusMoved;
            _Control.LostFocus += OnFocusMoved;
            _Control.ControlAdded += OnControlAdded;
            foreach (Control child in _Control.Controls)
            {
                Watch(child);
            }
        }

        public event EventHandler ControlFocusedChanged;

        public bool ControlFocused
        {
            get { return _ControlFocused; }
        }

        private void Watch(Control child)
        {
            child.GotFocus += OnFocusMoved;
            child.LostFocus += OnFocusMoved;
        }

        private void OnControlAdded(object sender, ControlEventArgs e)
        {
            Watch(e.Control);
        }

        private void OnFocusMoved(object sender, EventArgs e)
        {
            // A disposed control counts as unfocused, so ContainsFocus is not read from it.
            bool focused = !_Control.IsDisposed && _Control.ContainsFocus;
            if (focused != _ControlFocused)
            {
                _ControlFocused = focused;
                EventHandler handler = ControlFocusedChanged;
                if (handler != null)
                {
                    // The sender is the watched control, not this helper.
                    handler(_Control, EventArgs.Empty);
                }
            }
        }

        public void Dispose()
        {
            _Control.Enter -= OnFocusMoved;
            _Control.Leave -= OnFocusMoved;
            _Control.GotFocus -= OnFocusMoved;
            _Control.LostFocus -= OnFocusMoved;
            _Control.ControlAdded -= OnControlAdded;
            foreach (Control child in _Control.Controls)
            {
                child.GotFocus -= OnFocusMoved;
                child.LostFocus -= OnFocusMoved;
            }
        }
    }
}
