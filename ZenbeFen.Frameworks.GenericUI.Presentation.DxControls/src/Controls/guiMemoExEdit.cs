using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Layout;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using System.ComponentModel;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls
{
    /// <summary>
    /// Multi-line edit with popup editor.
    /// </summary>
    public class GuiMemoExEdit : MemoExEdit, IGuiControl, Core.IDisposedProperty, IGuiArrangedElementSupport
    {
        /// <summary>
        /// Created on first access through ArrangedElementImpl.
        /// </summary>
        ArrangedElement _ArrangedElement = null;

        /// <summary>
        /// Delegate for EditValueChanged event handler.
        /// </summary>
        public delegate void OnValueChangedDelegate();

        #region events

        /// <summary>
        /// Backing delegate for the OnValueChanged event; null while no handler is attached.
        /// </summary>
        private OnValueChangedDelegate OnValueChangedEvent;
        /// <summary>
        /// Fires when EditValue is changed.
        /// </summary>
        public event OnValueChangedDelegate OnValueChanged
        {
            add
            {
                OnValueChangedEvent += value;
            }
            remove
            {
                OnValueChangedEvent -= value;
            }

        }

        #endregion

        // NOTE explicit IDisposedProperty.IsDisposedImplementation needed (because generic MemoExEdit .IsDisposed is readonly)

        /// <summary>
        /// Constructor.
        /// </summary>
        public GuiMemoExEdit()
            : base()
        {
            // Grow-and-shrink lets the layout system resize the editor to fit its content.
            ArrangedElementImpl.AutoSizeMode = GuiAutoSizeMode.GrowAndShrink;
            
            //We don't want auto-wrap by default.
            Properties.WordWrap = false;
        }

        #region ArrangedElement

        /// <summary>
        /// class which wraps a Frameworks-Framework control around a DX edit.
        /// </summary>
        public class GuiMemoExEditArrangedElement : ArrangedElement
        {
            /// <summary>
            /// Constructor.
            /// </summary>
            public GuiMemoExEditArrangedElement(GuiMemoExEdit control)
                : base(control)
            {
            }
        }

        /// <summary>
        /// Gets the ArrangedElement used by this control.
        /// </summary>
        public ArrangedElement ArrangedElementImpl
        {
            get
            {
                // Also reached from the constructor, so CreateArrangedElement overrides run before
                // derived constructors do.
                if (_ArrangedElement == null) _ArrangedElement = CreateArrangedElement();
                return _ArrangedElement;
            }
        }

        /// <summary>
        /// Creates a new arranged element of type GuiMemoExEditArrangedElement.
        /// </summary>
        /// <returns>Arranged element of type GuiMemoExEditArrangedElement.</returns>
        protected virtual ArrangedElement CreateArrangedElement()
        {
            return new GuiMemoExEditArrangedElement(this);
        }

        /// <summary>
        /// Participates in the specialized control framework.
        /// </summary>
        protected override void InitLayout()
        {
            base.InitLayout();
            ArrangedElementImpl.InitLayout();
        }

        /// <summary>
        /// Participates in the specialized control framework.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            // Bounds changes go through the arranged element, which receives the base
            // implementation to call.
            ArrangedElementImpl.SetBoundsCore(x, y, width, height, specified, base.SetBoundsCore);
        }

        /// <summary>
        /// Participates in the specialized control framework.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override void SetVisibleCore(bool value)
        {
            ArrangedElementImpl.SetVisibleCore(value, base.SetVisibleCore);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            ArrangedElementImpl.OnVisibleChanged(e, base.OnVisibleChanged);
        }

        protected override void WndProc(ref Message m)
        {
            // Messages are ignored during and after disposal, so the arranged element is never
            // handed a dying handle.
            if (!IsDisposing && !IsDisposed)
            {
                ArrangedElementImpl.WndProc(ref m, base.WndProc);
            }
        }
        #endregion
        #region AutoSize

        /// <summary>
        /// Hides the inherited AutoSize; the value lives in the arranged element, not on the
        /// control.
        /// </summary>
        public bool AutoSize
        {
            get { return ArrangedElementImpl.AutoSize; }
            set { ArrangedElementImpl.AutoSize = value; }
        }
        #endregion


        #region BeginUpdate and Endupdate - for ContentScrollPanel, making it raise its OnContentChanged event at the allotted moment

        public void BeginUpdate()
        {
            base.BeginUpdate();
        }

        public void EndUpdate()
        {
            base.EndUpdate();
        }
        #endregion


        #region reveal normally protected method

        /// <summary>
        /// Sets the styles for this Control. 
        /// </summary>
        /// <param name="flag">ControlStyles enumeration object to set.</param>
        /// <param name="value">True to apply the specified style; false to remove it.</param>
        public new void SetStyle(ControlStyles flag, bool value)
        {
            // Public so code outside the class can change control styles on this editor.
            base.SetStyle(flag, value);
        }
        #endregion

        #region handling of editvalue changed

        /// <summary>
        /// Raised when the EditValue property changes on the editor.
        /// </summary>
        protected override void OnEditValueChanged()
        {
            // Subscribers are notified before the base event is raised.
            if (OnValueChangedEvent != null)
            {
                OnValueChangedEvent();
            }
            base.OnEditValueChanged();
        }



        #endregion
        #region show popup on typed chars

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Any key opens the popup except Shift and Tab, so tabbing through a form does not
            // open it. Keys handled earlier in ProcessCmdKey may never get here.
            if (Enabled                
                && !IsPopupOpen 
                && e.KeyCode != Keys.ShiftKey
                && e.KeyCode != Keys.Tab
                )
            {
                    // The popup opens before the base handles the key.
                    ShowPopup();
            }
            base.OnKeyDown(e);
        }

        #endregion
        #region handling enters 

        /// <summary>
        /// Opens the memo popup when Enter key is hit while the edit has focus.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            //The case: enter while focus only results in the popup closing again. So we need to have this
            //to be able to give focus to a memo at all.

            if (keyData == Keys.Enter && !IsPopupOpen)
            {
                ShowPopup();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion

        #region IGuiControl, IDisposedProperty

        # region implementation of IGuiControl


        string IGuiControl.Name
        {
            get { return this.Name; }
            set { this.Name = value; }
        }

        bool IGuiControl.Enabled
        {
            get { return this.Enabled; }
            set { this.Enabled = value; }
        }

        bool IGuiControl.Visible
        {
            get { return this.Visible; }
            set { this.Visible = value; }
        }

        event EventHandler IGuiControl.Click
        {
            add { this.Click += value; }
            remove { this.Click -= value; }
        }

        event EventHandler IGuiControl.EnabledChanged
        {
            add { this.EnabledChanged += value; }
            remove { this.EnabledChanged -= value; }
        }

        event EventHandler IGuiControl.VisibleChanged
        {
            add { this.VisibleChanged += value; }
            remove { this.VisibleChanged -= value; }
        }

        #endregion
        # region implementation of Core.IDisposedProperty

        /// <summary>
        /// Gets whether the component is disposed.
        /// this code is required, to avoid that the designer of the interface fails on this! 
        /// </summary>
        bool Core.IDisposedProperty.IsDisposed
        {
            get
            {
                return base.IsDisposed;
            }
        }

        #endregion
        #endregion
    }
}
