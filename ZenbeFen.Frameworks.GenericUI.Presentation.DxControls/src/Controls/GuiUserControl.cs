/*
 * A DevExpress user control that routes bounds, visibility, layout and window messages through an
 * ArrangedElement created on first use, handing the base implementations to it as delegates.
 * OnLayout runs the base layout and then the element's engine over the child controls. The
 * element's preferred size is what the engine computes for those children, combined with the
 * minimum size. Dispose releases the element.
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
    /// A user control taking part in the arranged-element layout.
    /// </summary>
    public class GuiUserControl : XtraUserControl, IGuiControl, IGuiArrangedElementSupport
    {
        /// <summary>
        /// Null until ArrangedElementImpl first reads it, and null again after Dispose.
        /// </summary>
        private ArrangedElement _ArrangedElement;

        /// <summary>Layout element of a user control: a container.</summary>
        public class GuiUserControlArrangedElement : ArrangedElement
        {
            public GuiUserControlArrangedElement(GuiUserControl control)
                : base(control)
            {
            }

            public override bool HasChildren
            {
                // Counts every child control, visible or not.
                get { return Control.Controls.Count > 0; }
            }

            internal override Size GetPreferredSizeCore(Size proposedSize)
            {
                // The engine's preferred size for the children is combined with MinimumSize
                // through LayoutUtils.UnionSizes.
                return LayoutUtils.UnionSizes(LayoutEngine.GetPreferredSize(this, proposedSize), MinimumSize);
            }
        }


        /// <summary>
        /// Created lazily, so whichever override below the base class reaches first still gets a
        /// working element.
        /// </summary>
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
        /// Override to supply another element type; it is called only while the field is null.
        /// </summary>
        protected virtual ArrangedElement CreateArrangedElement()
        {
            return new GuiUserControlArrangedElement(this);
        }

        /// <summary>
        /// Hides Control.AutoSize rather than overriding it, so code that holds this control as a
        /// Control uses the base property.
        /// </summary>
        public new bool AutoSize
        {
            get { return ArrangedElementImpl.AutoSize; }
            set { ArrangedElementImpl.AutoSize = value; }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            // Runs after the base layout, so the engine's placement of the children is applied
            // last.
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
            // Layout requests raised while visibility changes wait for the ResumeLayout below.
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
            // After disposal, messages are dropped entirely; this also keeps ArrangedElementImpl
            // from building a new element after Dispose cleared it.
            if (!IsDisposed)
            {
                ArrangedElementImpl.WndProc(ref m, base.WndProc);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The element is released only on explicit disposal, and before the base control is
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
