using System.Drawing;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls;
using System;
using ZenbeFen.Frameworks.GenericUI.Core;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls {
    /// <summary>
    /// The button control
    /// </summary>    
    public class EddMethodButton : GuiButton, IEddMethodButton {

        /// <summary>
        /// Use this property members, instead of Height + Width.
        /// Set "-1" to enable automatick resize.
        /// </summary>
        Size _size;
        /// <summary>
        /// The setter only switches between two modes: both dimensions -1 turns AutoSize on,
        /// anything else turns it off. The getter returns the value as it was set, even when it was
        /// -1, -1.
        /// </summary>
        public Size MinimumSize {
            get {
                return _size;
            }
            set {
                // Both dimensions must be -1. Setting -1 for only one of them, such as (-1, 30),
                // turns AutoSize off and passes the -1 on as the minimum width.
                if ((value.Height == -1) && (value.Width == -1)) {
                    AutoSize = true;
                } else {
                    AutoSize = false;
                    ArrangedElementImpl.MinimumSize = new Size(value.Width, value.Height);
                }
                // The stored value does not change when AutoSize is enabled, so the
                // ArrangedElementImpl minimum from an earlier setting stays in place.
                _size = value;
            }
        }

        /// <summary>
        /// Use this property members, instead of Visible
        /// </summary>
        /// <value><c>true</c> if validity; otherwise, <c>false</c>.</value>
        public bool Validity {
            get { return Visible; }
            set { Visible = value; }
        }

        /// <summary>
        /// Use this property members, instead of Enabled
        /// </summary>
        /// <value><c>true</c> if handling read only; otherwise, <c>false</c>.</value>
        public bool HandlingReadOnly {
            // This is the inverse of Enabled. Setting it to true disables the button, and
            // EnabledChanged fires for it.
            get { return false == Enabled; }
            set { Enabled = false == value; }
        }

        /// <summary>
        /// These explicit implementations forward to the base members, so handlers added through
        /// the interfaces attach to the real control events.
        /// </summary>
        event EventHandler IGuiButton.TextChanged {
            add { base.TextChanged += value; }
            remove { base.TextChanged -= value; }
        }

        string IGuiControl.Name {
            get { return Name; }
            set { Name = value; }
        }

        bool IGuiControl.Enabled {
            get { return Enabled; }
            set { Enabled = value; }
        }

        bool IGuiControl.Visible {
            get { return Visible; }
            set { Visible = value; }
        }

        event EventHandler IGuiControl.Click {
            add { base.Click += value; }
            remove { base.Click -= value; }
        }

        event EventHandler IGuiControl.EnabledChanged {
            add { base.EnabledChanged += value; }
            remove { base.EnabledChanged -= value; }
        }

        event EventHandler IGuiControl.VisibleChanged {
            add { base.VisibleChanged += value; }
            remove { base.VisibleChanged -= value; }
        }

        bool IDisposedProperty.IsDisposed {
            get { return base.IsDisposed; }
        }
    }
}
