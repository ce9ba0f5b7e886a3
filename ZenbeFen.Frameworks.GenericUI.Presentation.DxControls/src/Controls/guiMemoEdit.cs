using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Layout;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using System.ComponentModel;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls
{
    /// <summary>
    /// Multi-line edit.
    /// </summary>
    public class GuiMemoEdit : MemoEdit, IGuiControl, Core.IDisposedProperty, IGuiArrangedElementSupport
    {
        /// <summary>
        /// Created on first access through ArrangedElementImpl.
        /// </summary>
        ArrangedElement _ArrangedElement = null;

        /// <summary>
        /// Delegate for enter key event handler.
        /// </summary>
        public delegate void EnterKeyDelegate();

        #region events

        /// <summary>
        /// Backing delegate for the OnEnterKey event; null while no handler is attached.
        /// </summary>
        private EnterKeyDelegate OnEnterKeyEvent;
        /// <summary>
        /// Fires when enter key is pressed.
        /// </summary>
        public event EnterKeyDelegate OnEnterKey
        {
            add
            {
                OnEnterKeyEvent += value;
            }
            remove
            {
                OnEnterKeyEvent -= value;
            }

        }

        #endregion

        // NOTE explicit IDisposedProperty.IsDisposedImplementation needed (because generic MemoEdit .IsDisposed is readonly)

        /// <summary>
        /// Constructor.
        /// </summary>
        public GuiMemoEdit()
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
        public class GuiMemoEditArrangedElement : ArrangedElement
        {
            /// <summary>
            /// Constructor.
            /// </summary>
            public GuiMemoEditArrangedElement(GuiMemoEdit control)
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
        /// Creates a new arranged element of type GuiMemoEditArrangedElement.
        /// </summary>
        /// <returns>Arranged element of type GuiMemoEditArrangedElement.</returns>
        protected virtual ArrangedElement CreateArrangedElement()
        {
            return new GuiMemoEditArrangedElement(this);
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
            // Exposed publicly so containers can batch changes and receive one content-change
            // notification.
            base.BeginUpdate();
        }

        public void EndUpdate()
        {
            base.EndUpdate();
        }
        #endregion

        #region handling of Enter key


        /// <summary>
        /// Handles the pressing of the Enter key when the control has focus.
        /// </summary>
        protected override bool ProcessKeyPreview(ref Message m)
        {
            // A WM_KEYDOWN for the Enter key: handlers run first, then the key continues to the
            // base editor, so Enter still inserts a new line.
            if(m.Msg == 0x100 && (int)m.WParam==13)
            {
                if(OnEnterKeyEvent != null)
                {
                    OnEnterKeyEvent();
                }
            }
            return base.ProcessKeyPreview(ref m);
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
