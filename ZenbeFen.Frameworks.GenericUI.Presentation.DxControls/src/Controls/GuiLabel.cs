/*
 * Extends the DevExpress label so that its sizing, visibility and window messages go through an
 * ArrangedElement, which lets it take part in the framework's own layout engine. The element is
 * created lazily; because the constructor reads it, it already exists once construction ends.
 * Text, font and color setters hold layout while they change. Text changes recompute the view
 * info, and the best size from CalcBestSize feeds the element's preferred size. Clicks become link
 * clicks, and LinkClicked is raised only while LinkEnabled is true. Text alignment is translated
 * between ContentAlignment and the DevExpress horizontal and vertical options.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using DevExpress.XtraEditors;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Internals;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Internal;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Layout;
using CoDIA.Infrastructure;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls
{
    #region class GuiLabel

    public class GuiLabel : LabelControl, IGuiLabel, IGuiArrangedElementSupport
    {
        /// <summary>
        /// Created on first read of ArrangedElementImpl, through the CreateArrangedElement factory.
        /// </summary>
        private ArrangedElement _ArrangedElement = null;
        public GuiLabel()
        {
            // Without this style, WinForms rejects a BackColor with an alpha below 255, so a
            // transparent background would throw.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            _LinkEnabled = false;
            // This is the arranged element's GuiAutoSizeMode; the next line sets the DevExpress
            // label's own AutoSizeMode, which is a separate property.
            ArrangedElementImpl.AutoSizeMode = GuiAutoSizeMode.GrowAndShrink; // default
            AutoSizeMode = LabelAutoSizeMode.Vertical; // default

            // Every click is routed to PerformLinkClick, which still does nothing while
            // LinkEnabled is false.
            this.Click += OnClick;

            // A null icon makes OnPaint fall through to the base DevExpress painting.
            this._StaticTextIcon = null;
        }

        public ArrangedElement ArrangedElementImpl
        {
            get
            {
                if (this._ArrangedElement == null)
                {
                    this._ArrangedElement = this.CreateArrangedElement();
                }
                return this._ArrangedElement;
            }
        }

        /// <summary>
        /// The constructor reads ArrangedElementImpl, so an override of this factory runs before a
        /// derived class's constructor body has run.
        /// </summary>
        protected virtual ArrangedElement CreateArrangedElement()
        {
            return new GuiLabelArrangedElement(this);
        }

        protected override void InitLayout()
        {
            base.InitLayout();
            // The base control is initialized first, and then the arranged element initializes its
            // own layout state for this control.
            this.ArrangedElementImpl.InitLayout();
        }

        /// <summary>
        /// Derived ArrangedElement
        /// </summary>
        public class GuiLabelArrangedElement : ArrangedElement
        {
            /// <summary>
            /// Computes the label's preferred size from the label's CalcBestSize, and reruns layout
            /// when the sizing mode changes.
            /// </summary>
            public GuiLabelArrangedElement(GuiLabel control) : base(control)
            {
                IsParentLayouting = true;
            }
            public override bool AutoSize
            {
                get
                {
                    return base.AutoSize;
                }
                set
                {
                    // Only a real change does anything, so setting the same value again triggers
                    // no layout pass.
                    if (value != this.AutoSize)
                    {
                        base.AutoSize = value;
                        if (!this.AutoSize)
                        {
                            // This is needed to resize the control when set back to manual sizing
                            this.Control.Size = CommonProperties.GetSpecifiedBounds(this).Size;
                        }

                        // Layout is run on this element itself, tagged with the AutoSize property
                        // name.
                        LayoutTransaction.DoLayout(this, this, PropertyNames.AutoSize);
                    }
                }
            }
            public override GuiAutoSizeMode AutoSizeMode
            {
                get
                {
                    return base.AutoSizeMode;
                }
                set
                {
                    if (base.AutoSizeMode != value)
                    {
                        base.AutoSizeMode = value;
                        // In design mode, or when there is no parent element, the label lays out
                        // itself; otherwise its parent is laid out so that siblings can move
                        // around the new size.
                        ArrangedElement container = ((GuiLabel)this.Control).DesignMode || ParentArrangedElement == null ? this : ParentArrangedElement;
                        if (container != null)
                        {
                            // A container that uses the default engine first has this element's
                            // layout reinitialized for its size bounds, and only then is laid out.
                            if (container.LayoutEngine == DefaultLayout.Instance)
                            {
                                container.LayoutEngine.InitLayout(this, BoundsSpecified.Size);
                            }

                            LayoutTransaction.DoLayout(container, this, PropertyNames.AutoSize);

                        }
                    }
                }
            }

            /// <summary>
            /// Allow 1 px smaller, in case the controls is unanchored instead of being 
            /// properly docked.
            /// </summary>
            public override Size GetPreferredSize(Size proposedSize)
            {
                // For example, a proposed size of (1, 40) reaches the base as (0, 40), while (2,
                // 40) is passed on unchanged.
                if (proposedSize.Width == 1)
                    proposedSize.Width = 0;
                if (proposedSize.Height == 1)
                    proposedSize.Height = 0;

                return base.GetPreferredSize(proposedSize);
            }

            internal override System.Drawing.Size GetPreferredSizeCore(System.Drawing.Size proposedSize)
            {
                // The preferred size is the best content size plus padding, combined with
                // MinimumSize. For example, a best size of 80x16 and padding of 2 on each side
                // gives 84x20 before the MinimumSize is applied.
                return LayoutUtils.UnionSizes(((Control as GuiLabel) as BaseControl).CalcBestSize() + this.Padding.Size,
                    this.MinimumSize);
            }
        }

        #region implementation of ArrangedElement member

        // This is the layout specific code.

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            // The arranged element decides the bounds and receives base.SetBoundsCore as a
            // delegate to apply them, so the framework layout sees every bounds change.
            this.ArrangedElementImpl.SetBoundsCore(x, y, width, height, specified,
                new ArrangedElement.SetBoundsCoreDelegate(base.SetBoundsCore));
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override void SetVisibleCore(bool value)
        {
            // Layout stays suspended for the whole visibility change, so that layout requests
            // raised inside it wait until ResumeLayout.
            this.ArrangedElementImpl.SuspendLayout();
            this.ArrangedElementImpl.SetVisibleCore(value,
                new ArrangedElement.SetVisibleCoreDelegate(base.SetVisibleCore));
            this.ArrangedElementImpl.ResumeLayout();
        }


        protected override void OnVisibleChanged(EventArgs e)
        {
            this.ArrangedElementImpl.SuspendLayout();
            // The base handler is passed as a delegate, so the arranged element decides when it
            // runs.
            this.ArrangedElementImpl.OnVisibleChanged(e,
                new ArrangedElement.OnVisibleChangedDelegate(base.OnVisibleChanged));
            this.ArrangedElementImpl.ResumeLayout();
        }


        public override Color BackColor
        {
            set
            {
                // Style and text setters hold layout around the base setter, so that the layouts
                // their change triggers are deferred to ResumeLayout.
                this.ArrangedElementImpl.SuspendLayout();
                base.BackColor = value;
                this.ArrangedElementImpl.ResumeLayout();
            }
            get
            {
                return base.BackColor;
            }
        }

        public override Color ForeColor
        {
            set
            {
                this.ArrangedElementImpl.SuspendLayout();
                base.ForeColor = value;
                this.ArrangedElementImpl.ResumeLayout();
            }
            get
            {
                return base.ForeColor;
            }
        }

        public override Font Font
        {
            set
            {
                this.ArrangedElementImpl.SuspendLayout();
                base.Font = value;
                this.ArrangedElementImpl.ResumeLayout();
            }
            get
            {
                return base.Font;
            }
        }

        public override string Text
        {
            set
            {
                this.ArrangedElementImpl.SuspendLayout();
                base.Text = value;
                this.ArrangedElementImpl.ResumeLayout();
            }
            get
            {
                return base.Text;
            }
        }

        protected override void WndProc(ref Message m)
        {
            // Messages that arrive once disposal has begun are dropped, so neither the arranged
            // element nor the base handler sees them.
            if (!this.IsDisposing && !this.IsDisposed)
            {
                this.ArrangedElementImpl.WndProc(ref m,
                    new ArrangedElement.WndProcDelegate(base.WndProc));
            }
        }

        #endregion implementation of ArrangedElement member

        #region DefaultSize

        protected override Size DefaultSize
        {
            get
            {
                // An empty default means a new label has no size until layout or auto-sizing gives
                // it one.
                return Size.Empty;
            }
        }

        #endregion DefaultSize

        #region OnText

        protected override void OnTextChanged(EventArgs e)
        {
            // The view info is recomputed before any handler runs, so handlers already see the
            // sizes for the new text. The base OnTextChanged is not called; handlers registered
            // under ControlReflector.EventText are invoked directly.
            LayoutChangedNoInvalidate();
            // AutoSize is the condition given to CreateTransactionIf, and the transaction targets
            // the parent element. The using block ends it only after the handlers have run.
            using (LayoutTransaction.CreateTransactionIf(this.AutoSize, this.ArrangedElementImpl.ParentArrangedElement, this.ArrangedElementImpl, PropertyNames.Text))
            {
                EventHandler eh = this.Events[ControlReflector.EventText] as EventHandler;
                if (eh != null)
                    eh(this, e);
            }
        }

        #endregion OnText

        #region OnLayout

        /// <summary>
        /// Recalculates the view info and repaints the label.
        /// </summary>
        protected override void LayoutChanged()
        {
            // While layout is locked or there is no window handle, the view info is only flagged
            // as not ready and nothing is computed.
            if (this.IsLayoutLocked || !this.IsHandleCreated)
            {
                this.ViewInfo.IsReady = false;
                return;
            }

            // A label with empty text skips both the calculation and the repaint.
            if (!this.IsDisposed && !GuiHelper.IsNullOrEmptyString(this.Text))
            {
                this.ViewInfo.CalcViewInfo(null, MouseButtons, PointToClient(MousePosition), ClientRectangle);
                this.Invalidate();
            }
        }

        private void LayoutChangedNoInvalidate()
        {
            // The view info is not recalculated for empty text, so CalcBestSize then returns
            // Size.Empty anyway.
            if (!this.IsDisposed && !GuiHelper.IsNullOrEmptyString(this.Text))
            {
                var currentSize = this.Size;
                // The mouse position only where the handle exists: PointToClient creates it, and a handle created
                // before the label has a parent stays in Mono's parking window when the label is hidden then.
                this.ViewInfo.CalcViewInfo(null, MouseButtons, IsHandleCreated ? PointToClient(MousePosition) : Point.Empty, ClientRectangle);

                if(currentSize == this.Size) // CalcViewInfo() might have forced an invalidation
                    this.Invalidate();
            }
        }

        #endregion OnLayout

        #region StaticTextIcons

        /// <summary>
        /// Stays set once assigned, because SetStaticTextIcon ignores null; from then on OnPaint
        /// always takes the manual path.
        /// </summary>
        private Image _StaticTextIcon;
        protected override void OnPaint(PaintEventArgs e)
        {
            // xtraeditor labels do not show images so do manual drawing
            if (this._StaticTextIcon != null)
            {
                // Set the static text icon as the image
                this.Appearance.Image = this._StaticTextIcon;
                // These appearance settings are written again on every paint, so any image or
                // alignment set elsewhere is overwritten while an icon is present.
                this.Appearance.ImageAlign = ContentAlignment.MiddleCenter;

                // Set the image to the left of the text, and set them both to center
                this.ImageAlignToText = ImageAlignToText.LeftCenter;
                this.Appearance.Options.UseImage = true;
                this.Appearance.TextOptions.VAlignment = VertAlignment.Center;

                // The background is filled with the active look-and-feel's Control system color,
                // not the label's BackColor.
                Color clr = DevExpress.LookAndFeel.LookAndFeelHelper.GetSystemColor(DevExpress.LookAndFeel.UserLookAndFeel.Default.ActiveLookAndFeel, SystemColors.Control);
                // Fill background.
                e.Graphics.Clear(clr);

                // Draw border and string.
                var labelViewInfo = (this.GetViewInfo() as LabelControlViewInfo);
                // The view info is recalculated against this paint's Graphics before the painter
                // draws, so that the measurements match the surface being drawn on.
                labelViewInfo.LabelInfoArgs.Graphics = e.Graphics;
                labelViewInfo.CalcViewInfo(e.Graphics);
                labelViewInfo.LabelPainter.DrawObject(labelViewInfo.LabelInfoArgs);
            }
            else
            {
                base.OnPaint(e);
            }
        }

        public Image SetStaticTextIcon
        {
            set
            {
                // A null value is ignored rather than clearing the icon.
                if (value != null)
                {
                    this._StaticTextIcon = value;
                }
            }
        }

        #endregion StaticTextIcons

        public override Size CalcBestSize()
        {
            // The content size is padded by the client offset on both sides. For example, content
            // of 60x14 with a client rect starting at (2,1) gives 64x16. Empty text returns
            // Size.Empty.
            if (!GuiHelper.IsNullOrEmptyString(this.Text))
                return new Size(ViewInfo.ContentSize.Width + ViewInfo.ClientRect.Left * 2,
                    ViewInfo.ContentSize.Height + ViewInfo.ClientRect.Top * 2);
            return Size.Empty;
        }

        #region TextAlign

        /// <summary>
        /// Gets or sets the alignment of text in the label. Not Hidden for this particular class.
        /// </summary>
        public ContentAlignment TextAlign
        {
            get
            {
                // Near, Default and any other horizontal value read as left. Any vertical value
                // other than Center or Bottom reads as top.
                switch (Appearance.TextOptions.HAlignment)
                {
                    case HorzAlignment.Center:
                        switch (Appearance.TextOptions.VAlignment)
                        {
                            case VertAlignment.Center:
                                return ContentAlignment.MiddleCenter;
                            case VertAlignment.Bottom:
                                return ContentAlignment.BottomCenter;
                            default:
                                return ContentAlignment.TopCenter;
                        }
                    case HorzAlignment.Far:
                        switch (Appearance.TextOptions.VAlignment)
                        {
                            case VertAlignment.Center:
                                return ContentAlignment.MiddleRight;
                            case VertAlignment.Bottom:
                                return ContentAlignment.BottomRight;
                            default:
                                return ContentAlignment.TopRight;
                        }
                    default:
                        switch (Appearance.TextOptions.VAlignment)
                        {
                            case VertAlignment.Center:
                                return ContentAlignment.MiddleLeft;
                            case VertAlignment.Bottom:
                                return ContentAlignment.BottomLeft;
                            default:
                                return ContentAlignment.TopLeft;
                        }
                }
            }
            set
            {
                // The comparison goes through the getter, so a value that already maps to the
                // current options raises no event.
                if (TextAlign != value)
                {
                    // BeginUpdate and EndUpdate batch both option writes into a single appearance
                    // change. The finally block ends the update even if a write throws.
                    Appearance.BeginUpdate();
                    try
                    {
                        // Without UseTextOptions the alignment options written below would not be
                        // applied.
                        Appearance.Options.UseTextOptions = true;
                        switch (value)
                        {
                            case ContentAlignment.MiddleLeft:
                                Appearance.TextOptions.VAlignment = VertAlignment.Center;
                                Appearance.TextOptions.HAlignment = HorzAlignment.Near;
                                break;
                            case ContentAlignment.MiddleCenter:
                                Appearance.TextOptions.VAlignment = VertAlignment.Center;
                                Appearance.TextOptions.HAlignment = HorzAlignment.Center;
                                break;
                            case ContentAlignment.MiddleRight:
                                Appearance.TextOptions.VAlignment = VertAlignment.Center;
                                Appearance.TextOptions.HAlignment = HorzAlignment.Far;
                                break;
                            case ContentAlignment.TopCenter:
                                Appearance.TextOptions.VAlignment = VertAlignment.Top;
                                Appearance.TextOptions.HAlignment = HorzAlignment.Center;
                                break;
                            case ContentAlignment.TopRight:
                                Appearance.TextOptions.VAlignment = VertAlignment.Top;
                                Appearance.TextOptions.HAlignment = HorzAlignment.Far;
                                break;
                            case ContentAlignment.BottomLeft:
                                Appearance.TextOptions.VAlignment = VertAlignment.Bottom;
                                Appearance.TextOptions.HAlignment = HorzAlignment.Near;
                                break;
                            case ContentAlignment.BottomCenter:
                                Appearance.TextOptions.VAlignment = VertAlignment.Bottom;
                                Appearance.TextOptions.HAlignment = HorzAlignment.Center;
                                break;
                            case ContentAlignment.BottomRight:
                                Appearance.TextOptions.VAlignment = VertAlignment.Bottom;
                                Appearance.TextOptions.HAlignment = HorzAlignment.Far;
                                break;
                            // TopLeft has no case and lands here. Both options become Default,
                            // which the getter reads back as TopLeft.
                            default:
                                Appearance.TextOptions.VAlignment = VertAlignment.Default;
                                Appearance.TextOptions.HAlignment = HorzAlignment.Default;
                                break;
                        }
                    }
                    finally
                    {
                        Appearance.EndUpdate();
                    }
                    // Raised only after EndUpdate, so handlers see the finished appearance.
                    OnTextAlignChanged();
                }
            }
        }

        public event EventHandler TextAlignChanged;

        #endregion TextAlign

        #region AutoSize

        public bool AutoSize
        {
            get { return ArrangedElementImpl.AutoSize; }
            // Auto-sizing state is kept only in the arranged element, whose setter starts the
            // layout pass.
            set { ArrangedElementImpl.AutoSize = value; }
        }

        #endregion AutoSize

        #region Link Behavior

        private bool _LinkEnabled;
        public bool LinkEnabled
        {
            get { return this._LinkEnabled; }
            set
            {
                // Cursor, color and font are changed only on a real toggle, so repeated sets do
                // not rebuild the font.
                if (this._LinkEnabled != value)
                {
                    this._LinkEnabled = value;

                    // Update cursor
                    this.Cursor = (this._LinkEnabled ? Cursors.Hand : Cursors.Arrow);

                    // Update font.
                    Appearance.Options.UseForeColor = true;
                    // UseForeColor is switched on first so that this color takes precedence over
                    // the skin's default.
                    Appearance.ForeColor = (this._LinkEnabled ? SystemColors.HotTrack : SystemColors.ControlText);
                    Appearance.Options.UseFont = true;
                    // The style is replaced rather than combined. A bold label that gets
                    // LinkEnabled becomes underline-only, and disabling the link leaves it regular
                    // rather than bold.
                    Appearance.Font = new Font(Appearance.Font, this._LinkEnabled ? FontStyle.Underline : FontStyle.Regular);
                }
            }
        }

        public event EventHandler LinkClicked;

        /// <summary>
        /// Can be called from code to simulate a click, but it raises nothing while LinkEnabled is
        /// false.
        /// </summary>
        public void PerformLinkClick()
        {
            OnLinkClicked();
        }

        protected virtual void OnLinkClicked()
        {
            // This check is the only thing that stops ordinary clicks from raising LinkClicked.
            if (LinkEnabled)
            {
                if (this.LinkClicked != null)
                    this.LinkClicked(this, EventArgs.Empty);
            }
        }

        #endregion Link Behavior

        #region Events

        /// <summary>
        /// Raised by the TextAlign setter after the alignment has changed.
        /// </summary>
        protected virtual void OnTextAlignChanged()
        {
            if (TextAlignChanged != null)
                TextAlignChanged(this, EventArgs.Empty);
        }

        #endregion Events

        #region Link Management

        /// <summary>
        /// Subscribed in the constructor, so every click, including one on a label that is not a
        /// link, passes through here.
        /// </summary>
        private void OnClick(object sender, EventArgs e)
        {
            PerformLinkClick();
        }

        #endregion Link Management

        #region IGuiLabel Members

        /// <summary>
        /// Interface subscribers attach directly to the control's TextChanged.
        /// </summary>
        event EventHandler IGuiLabel.TextChanged
        {
            add { base.TextChanged += value; }
            remove { base.TextChanged -= value; }
        }

        #endregion

        #region IGuiControl Members

        /// <summary>
        /// These explicit members forward to the base control, so interface callers get exactly the
        /// WinForms behavior.
        /// </summary>
        string IGuiControl.Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }

        bool IGuiControl.Enabled
        {
            get { return base.Enabled; }
            set { base.Enabled = value; }
        }

        bool IGuiControl.Visible
        {
            get { return base.Visible; }
            set { base.Visible = value; }
        }

        event EventHandler IGuiControl.Click
        {
            add { base.Click += value; }
            remove { base.Click -= value; }
        }

        event EventHandler IGuiControl.EnabledChanged
        {
            add { base.EnabledChanged += value; }
            remove { base.EnabledChanged -= value; }
        }

        event EventHandler IGuiControl.VisibleChanged
        {
            add { base.VisibleChanged += value; }
            remove { base.VisibleChanged -= value; }
        }

        /// <summary>
        /// Reports Control.IsDisposed, so it is true only after disposal has finished, not while it
        /// is still under way.
        /// </summary>
        bool IDisposedProperty.IsDisposed
        {
            get { return this.IsDisposed; }
        }

        #endregion
    }

    #endregion class GuiLabel
}
