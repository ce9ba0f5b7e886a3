/*
 * Holds the state of one tool bar button and tells the bar about changes through events. Every
 * property setter except Name stores the value and raises the internal Changed event, which the
 * bar uses to refresh the shown button. OnClick, called by the bar when the button is pressed,
 * raises the public Click event.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls
{
    public enum GuiBarButtonStyle
    {
        Standard,
        Check,
    }

    /// <summary>
    /// A button of a bar (tool bar): its text, tool tip, glyph and state; the bar shows it and calls
    /// OnClick when it is pressed, which raises Click.
    /// </summary>
    public class GuiBarButtonItem : Component, IGuiBarButtonItem
    {
        private string _Text = string.Empty;
        private string _Tooltip;
        private Image _Glyph;
        private bool _Enabled = true;
        private bool _Visible = true;
        private bool _Checked;
        private bool _BeginGroup;
        /// <summary>
        /// Starts false; the bar still shows the text of a button that has no glyph.
        /// </summary>
        private bool _TextVisible;
        private Font _Font;
        private bool _UseOwnFont;
        /// <summary>
        /// Starts at Standard; the bar shows Checked only with the Check style.
        /// </summary>
        private GuiBarButtonStyle _ButtonStyle;

        /// <summary>Raised when a property the bar shows changed.</summary>
        internal event EventHandler Changed;

        public event EventHandler Click;

        public string Name { get; set; }
        public string Text { get { return _Text; } set { _Text = value; OnChanged(); } }
        public string Tooltip { get { return _Tooltip; } set { _Tooltip = value; OnChanged(); } }
        public Image Glyph { get { return _Glyph; } set { _Glyph = value; OnChanged(); } }
        public bool Enabled { get { return _Enabled; } set { _Enabled = value; OnChanged(); } }
        public bool Visible { get { return _Visible; } set { _Visible = value; OnChanged(); } }
        public bool Checked { get { return _Checked; } set { _Checked = value; OnChanged(); } }
        public bool BeginGroup { get { return _BeginGroup; } set { _BeginGroup = value; OnChanged(); } }
        public bool TextVisible { get { return _TextVisible; } set { _TextVisible = value; OnChanged(); } }
        public GuiBarButtonStyle ButtonStyle { get { return _ButtonStyle; } set { _ButtonStyle = value; OnChanged(); } }

        /// <summary>The item's own font, used when UseOwnFont is set.</summary>
        public Font OwnFont { get { return _Font; } set { _Font = value; OnChanged(); } }
        public bool UseOwnFont { get { return _UseOwnFont; } set { _UseOwnFont = value; OnChanged(); } }

        public Font Font
        {
            // Gives null unless UseOwnFont is set, so the bar keeps its own font by default.
            get { return _UseOwnFont ? _Font : null; }
            // Setting a font also turns UseOwnFont on, and setting null turns it off; each of the
            // two assignments raises Changed.
            set { OwnFont = value; UseOwnFont = value != null; }
        }

        private void OnChanged()
        {
            EventHandler handler = Changed;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Overridden by the special bar items, which act first and then call this to raise Click.
        /// </summary>
        protected internal virtual void OnClick()
        {
            EventHandler handler = Click;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
