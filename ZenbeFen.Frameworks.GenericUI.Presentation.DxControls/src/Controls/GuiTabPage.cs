/*
 * A DevExpress tab page that routes bounds, visibility, layout and window messages through an
 * ArrangedElement, handing the base implementations to it as delegates. The constructor already
 * creates the element and forwards its AutoSizeChanged event to the virtual OnAutoSizeChanged.
 * OnLayout runs the base layout first and then the element's engine over the child controls that
 * AddControl puts on the page.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Internal;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Layout;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls
{
    /// <summary>
    /// A tab page taking part in the arranged-element layout.
    /// </summary>
    public class GuiTabPage : DevExpress.XtraTab.XtraTabPage, IGuiTabPage, IGuiArrangedElementSupport
    {
        /// <summary>
        /// Set at the latest by the constructor, which reads ArrangedElementImpl, and null again
        /// after Dispose.
        /// </summary>
        private ArrangedElement _ArrangedElement;

        /// <summary>Layout element of a tab page: a container.</summary>
        public class GuiTabPageArrangedElement : ArrangedElement
        {
            public GuiTabPageArrangedElement(GuiTabPage control)
                : base(control)
            {
            }

            public override bool HasChildren
            {
                // Any child counts, whether visible or not.
                get { return Control.Controls.Count > 0; }
            }

            internal override Size GetPreferredSizeCore(Size proposedSize)
            {
                // The engine's preferred size for the children is combined with MinimumSize
                // through LayoutUtils.UnionSizes.
                return LayoutUtils.UnionSizes(LayoutEngine.GetPreferredSize(this, proposedSize), MinimumSize);
            }
        }

        public GuiTabPage()
        {
            // Reading ArrangedElementImpl here creates the element during construction. A
            // subclass's CreateArrangedElement override therefore runs before that subclass's
            // constructor body.
            ArrangedElementImpl.AutoSizeChanged += delegate { OnAutoSizeChanged(); };
        }

        /// <summary>Called when the page's AutoSize changed.</summary>
        protected virtual void OnAutoSizeChanged()
        {
        }

        public ArrangedElement ArrangedElementImpl
        {
            get
            {
                if (_ArrangedElement == null)
                {
                    _ArrangedElement = CreateArrangedElement();
                }
                return _ArrangedElement;
            }
        }

        /// <summary>
        /// Reached from this class's constructor, so an override must not depend on anything its
        /// own class's constructor body sets.
        /// </summary>
        protected virtual ArrangedElement CreateArrangedElement()
        {
            return new GuiTabPageArrangedElement(this);
        }

        /// <summary>
        /// Hides Control.AutoSize, so code that holds the page as a Control uses the base property,
        /// not the element's.
        /// </summary>
        public new bool AutoSize
        {
            get { return ArrangedElementImpl.AutoSize; }
            set { ArrangedElementImpl.AutoSize = value; }
        }

        /// <summary>
        /// The cast throws InvalidCastException when the IGuiControl is not a Control.
        /// </summary>
        public void AddControl(IGuiControl control)
        {
            Controls.Add((Control)control);
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            // The engine places the children after the base layout, so its positions are the ones
            // kept.
            ArrangedElementImpl.LayoutEngine.Layout(ArrangedElementImpl, levent);
        }

        protected override void InitLayout()
        {
            base.InitLayout();
            ArrangedElementImpl.InitLayout();
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            // The element settles the bounds and applies them through the base.SetBoundsCore it is
            // handed.
            ArrangedElementImpl.SetBoundsCore(x, y, width, height, specified, base.SetBoundsCore);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override void SetVisibleCore(bool value)
        {
            // Layout requests raised during the visibility change wait for the ResumeLayout below.
            ArrangedElementImpl.SuspendLayout();
            ArrangedElementImpl.SetVisibleCore(value, base.SetVisibleCore);
            ArrangedElementImpl.ResumeLayout();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            ArrangedElementImpl.SuspendLayout();
            ArrangedElementImpl.OnVisibleChanged(e, base.OnVisibleChanged);
            ArrangedElementImpl.ResumeLayout();
        }

        protected override void WndProc(ref Message m)
        {
            // After disposal, messages are dropped entirely; this also stops a new element from
            // being created once Dispose has cleared the field.
            if (!IsDisposed)
            {
                ArrangedElementImpl.WndProc(ref m, base.WndProc);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The element is released only on explicit disposal, and before the base page is
            // disposed.
            if (disposing && _ArrangedElement != null)
            {
                _ArrangedElement.Dispose();
                _ArrangedElement = null;
            }
            base.Dispose(disposing);
        }
    }
}
