using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using System.Security.Permissions;
using System.Diagnostics.CodeAnalysis;
using DevExpress.XtraEditors.Controls;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.Presentation.Utils;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Layout;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Utils;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls
{
    /// <summary>
    /// A pop up multiline text box.
    /// </summary>
    public class GuiMultilineText : ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.GuiPanel
    {
        #region Fields

        private GuiMemoEdit textBox;

        private GuiMemoExEdit button;

        #region Designer fields
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        #endregion 

        #endregion // Fields

        #region Construction and Destruction

        /// <summary>
        /// Initializes a new instance of the <see cref="GuiMultilineText"/> class.
        /// </summary>
        public GuiMultilineText()
        {
            //
            // Required for Windows Form Designer support.
            //
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">A value indicating whether managed resources should be disposed.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (textBox != null)
                {
                    // Detach the handlers before dropping the reference, so the memo edit no
                    // longer calls back into this panel. The button has no handlers attached here.
                    textBox.SizeChanged -= textBox_SizeChanged;
                    textBox.OnEnterKey -= textBox_OnEnterKey;
                    // After this, TextBox returns null, and a later size change or Enter key
                    // cannot reach this panel through the removed handlers.
                    textBox = null;
                }

                if (components != null)
                {
                    components.Dispose();
                }
            }
            // Always runs, whether or not disposing is true, so the base panel releases its own
            // resources in both cases.
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.textBox = new ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.GuiMemoEdit();
            this.button = new ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.GuiMemoExEdit();
            ((System.ComponentModel.ISupportInitialize)(this.textBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.button.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // textBox
            // 
            this.textBox.AutoSize = false;
            this.textBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBox.EditValue = "richTextBox1";
            this.textBox.Enabled = true;
            this.textBox.Location = new System.Drawing.Point(0, 0);
            this.textBox.Name = "textBox";
            this.textBox.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.textBox.Properties.WordWrap = false;
            this.textBox.Properties.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.textBox.Size = new System.Drawing.Size(152, 152);
            this.textBox.TabIndex = 0;
            this.textBox.SizeChanged += new EventHandler(textBox_SizeChanged);
            this.textBox.Properties.ReadOnly = true;
            this.textBox.Properties.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.textBox.OnEnterKey += new GuiMemoEdit.EnterKeyDelegate(textBox_OnEnterKey);
            // 
            // button
            // 
            this.button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button.AutoSize = false;
            this.button.EditValue = "...";
            this.button.Location = new System.Drawing.Point(92, 0);
            this.button.Name = "button";
            this.button.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.button.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Plus, "...", -1, true, true, false, DevExpress.Utils.HorzAlignment.Center, null)});
            this.button.Properties.ShowIcon = false;
            this.button.Properties.WordWrap = false;
            this.button.RightToLeft = RightToLeft.Yes;
            this.button.Size = new System.Drawing.Size(152, 18);
            this.button.TabIndex = 1;
            // 
            // GuiMultilineText
            // 
            this.Controls.Add(this.button);
            this.Controls.Add(this.textBox);
            this.Size = new System.Drawing.Size(152, 152);
            ((System.ComponentModel.ISupportInitialize)(this.textBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.button.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion 
        
        #endregion // Construction and Destruction

        /// <summary>
        /// Gets the text box.
        /// </summary>
        /// <value>The text box.</value>
        public GuiMemoEdit TextBox
        {
            get
            {
                return textBox;
            }
        }

        /// <summary>
        /// Gets the button.
        /// </summary>
        /// <value>The button.</value>
        public GuiMemoExEdit Button
        {
            get
            {
                return button;
            }
        }

        private void textBox_SizeChanged(object sender, EventArgs e)
        {
            // Puts the button's bottom-right corner on the text box's bottom-right corner. For
            // example, a text box at (0,0) sized 152x152 and a button sized 152x18 give (0,134).
            Point buttonPos = (textBox.Location + textBox.Size) - button.Size;
            // Only one of these three checks can match. With ScrollBars.None the button keeps the
            // corner position, overlapping the text area.
            if (textBox.Properties.ScrollBars == ScrollBars.Both)
            {
                // With both scroll bars, the button moves left by the vertical bar's width and up
                // by the horizontal bar's height, so it sits inside the scroll bars.
                buttonPos -= new Size(SystemInformation.VerticalScrollBarWidth, SystemInformation.HorizontalScrollBarHeight);
            }
            if (textBox.Properties.ScrollBars == ScrollBars.Vertical)
            {
                buttonPos -= new Size(SystemInformation.VerticalScrollBarWidth, 0);
            }
            if (textBox.Properties.ScrollBars == ScrollBars.Horizontal)
            {
                buttonPos -= new Size(0, SystemInformation.HorizontalScrollBarHeight);
            }
            // Runs on every text box size change, so the button follows the docked text box when
            // the panel is resized.
            button.Location = buttonPos;
        }

        #region FlowLayout methods

        /// <summary>
        /// Gets the Controls implementation of the layout.
        /// </summary>
        /// <value>The arranged element impl.</value>
        public ArrangedElement ArrangedElementImpl
        {
            get
            {
                // AUTOGENERATED CODE
                if (_ArrangedElement == null)
                {
                    // Created on first use and then kept for the control's lifetime. Every layout
                    // override below goes through this one instance.
                    _ArrangedElement = CreateArrangedElement();
                }
                return _ArrangedElement;
            }
        }

        /// <summary>
        /// The ArrangedElement.
        /// </summary>
        private ArrangedElement _ArrangedElement = null;

        /// <summary>
        /// Creates the arranged element.
        /// </summary>
        /// <returns>The created <see cref="ArrangedElement"/>.</returns>
        protected override ArrangedElement CreateArrangedElement()
        {
            // AUTOGENERATED CODE
            return new GuiMultilineTextArrangedElement(this);
        }

        /// <summary>
        /// Performs the layout initialization.
        /// </summary>
        protected override void InitLayout()
        {
            // AUTOGENERATED CODE
            base.InitLayout();
            // The base initialization runs first, then the arranged element sets up its own layout
            // state.
            ArrangedElementImpl.InitLayout();
        }

        /// <summary>
        /// Updates the bounds of the control.
        /// </summary>
        /// <param name="x">The new left.</param>
        /// <param name="y">The new top.</param>
        /// <param name="width">The new width.</param>
        /// <param name="height">The new height.</param>
        /// <param name="specified">A bitmask that indicates which fields were actually provided as parameters.</param>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            // AUTOGENERATED CODE
            ArrangedElementImpl.SetBoundsCore(x, y, width, height, specified, base.SetBoundsCore);
        }

        /// <summary>
        /// Sets the visibility of the control.
        /// </summary>
        /// <param name="value">The new visibility.</param>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override void SetVisibleCore(bool value)
        {
            // AUTOGENERATED CODE
            // SuspendLayout in order to avoid unnecessary layouting.
            ArrangedElementImpl.SuspendLayout();
            // Suspend and resume stay paired even if the visibility change throws. Otherwise
            // layout would stay suspended.
            try
            {
                ArrangedElementImpl.SetVisibleCore(value, base.SetVisibleCore);
            }
            finally
            {
                // Resuming may trigger the single layout pass that was held back during the
                // change.
                ArrangedElementImpl.ResumeLayout();
            }
        }

        #region Control.Text

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value></value>
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                // SuspendLayout in order to avoid unnecessary layouting.
                ArrangedElementImpl.SuspendLayout();
                // Layout is suspended around the text change, so a new text causes at most one
                // layout pass when it resumes.
                base.Text = value;
                ArrangedElementImpl.ResumeLayout();
            }
        }

        #endregion // Control.Text

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.VisibleChanged"/> event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected override void OnVisibleChanged(EventArgs e)
        {
            // AUTOGENERATED CODE
            // SuspendLayout in order to avoid unnecessary layouting.
            ArrangedElementImpl.SuspendLayout();
            try
            {
                // The arranged element decides when the base OnVisibleChanged runs. Handlers of
                // VisibleChanged see the layout still suspended.
                ArrangedElementImpl.OnVisibleChanged(e, base.OnVisibleChanged);
            }
            finally
            {
                ArrangedElementImpl.ResumeLayout();
            }
        }

        #region Side effects

        /// <summary>
        /// Uses the message.
        /// </summary>
        /// <param name="m">The Windows <see cref="Message"/> to process.</param>
        protected override void WndProc(ref Message m)
        {
            // AUTOGENERATED CODE
            if (!IsDisposed)
            {
                // Once disposed, messages are not forwarded even to base.WndProc, so they are
                // dropped entirely.
                ArrangedElementImpl.WndProc(ref m, base.WndProc);
            }
        }

        #endregion // Side effects

        /// <summary>
        /// Gets the default size of the control.
        /// </summary>
        /// <value>An empty size.</value>
        protected override Size DefaultSize
        {
            get
            {
                // An empty default means the size comes from the explicit assignment in
                // InitializeComponent or from the layout system, not from a built-in default.
                return Size.Empty;
            }
        }

        #region GuiMultilineTextArrangedElement

        /// <summary>
        /// A replacement for ArrangedElement, with specialized layout support for GuiMultilineText.
        /// Overline the properties that need to be performed in special handling.
        /// </summary>
        public class GuiMultilineTextArrangedElement : GuiPanel.GuiPanelArrangedElement
        {
            /// <summary>
            /// Initializes a new instance of the GuiMultilineTextArrangedElement class.
            /// </summary>
            /// <param name="control">The associated control.</param>
            public GuiMultilineTextArrangedElement(GuiMultilineText control)
                : base(control)
            {
            }

            internal override Size GetPreferredSizeCore(Size proposedSize)
            {
                // The preferred size ignores the proposed size and the text content: it is always
                // MinimumSize. Auto-sizing therefore never grows this control to fit its text.
                return MinimumSize;
            }
        }
        #endregion // GuiMultilineTextArrangedElement


        #endregion // FlowLayout methods

        /// <summary>
        /// The read-only text box hands Enter to the pop-up button. This lets the keyboard open the
        /// editor.
        /// </summary>
        private void textBox_OnEnterKey()
        {
            // Skipped when the button is hidden, so Enter is then not forwarded at all.
            if (Button != null && Button.Visible)
            {
                Button.Focus();
                // Focus must move first so the button, not the text box, receives the forwarded
                // Enter key.
                Button.SendKey(new KeyEventArgs(Keys.Enter));
            }

        }
    }
}
