/*
 * Makes a DevExpress GroupControl a container in the arranged-element layout. Its ArrangedElement,
 * created on first use, receives bounds, visibility, layout initialisation and window messages
 * with the base methods as callbacks. Each OnLayout first runs the base layout and then the
 * element's LayoutEngine over the children. The element's preferred size comes from that engine,
 * united with MinimumSize, and DrawBorder switches the DevExpress border between its default and
 * none.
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
    /// A group box (caption and border) taking part in the arranged-element layout.
    /// </summary>
    public class GuiGroupBox : GroupControl, IGuiGroupBox, IGuiArrangedElementSupport
    {
        private ArrangedElement _ArrangedElement;
        private Control _Traverser;
        private bool _DrawBorder = true;

        /// <summary>Layout element of a group box: a container.</summary>
        public class GuiGroupBoxArrangedElement : ArrangedElement
        {
            public GuiGroupBoxArrangedElement(GuiGroupBox control)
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
                // Asks the element's own layout engine how much room the children need for the
                // proposed size.
                return LayoutUtils.UnionSizes(LayoutEngine.GetPreferredSize(this, proposedSize), MinimumSize);
            }
        }

        /// <summary>The control that moves the focus between this box's children (the box itself when none is set).</summary>
        public Control Traverser
        {
            // Never null: with no traverser set, the box moves the focus itself.
            get { return _Traverser ?? this; }
            set { _Traverser = value; }
        }

        /// <summary>Whether the border is drawn around the content.</summary>
        public bool DrawBorder
        {
            get { return _DrawBorder; }
            set
            {
                _DrawBorder = value;
                // Assigning DrawBorder overwrites any BorderStyle set directly; setting
                // BorderStyle later does not update DrawBorder.
                BorderStyle = value ? DevExpress.XtraEditors.Controls.BorderStyles.Default : DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            }
        }

        public ArrangedElement ArrangedElementImpl
        {
            get
            {
                if (_ArrangedElement == null)
                {
                    // Created on first use, and again after Dispose has cleared it.
                    _ArrangedElement = CreateArrangedElement();
                }
                return _ArrangedElement;
            }
        }

        protected virtual ArrangedElement CreateArrangedElement()
        {
            return new GuiGroupBoxArrangedElement(this);
        }

        public new bool AutoSize
        {
            // Stored on the arranged element instead of in the control's own AutoSize.
            get { return ArrangedElementImpl.AutoSize; }
            set { ArrangedElementImpl.AutoSize = value; }
        }

        public void AddControl(IGuiControl control)
        {
            // The control must be a Control; anything else fails the cast.
            Controls.Add((Control)control);
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            // The engine runs after the base layout, so its placements of the children are the
            // ones that stay.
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
            ArrangedElementImpl.SetBoundsCore(x, y, width, height, specified, base.SetBoundsCore);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override void SetVisibleCore(bool value)
        {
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
            if (!IsDisposed)
            {
                // Messages after disposal are dropped, which also keeps ArrangedElementImpl from
                // recreating the element.
                ArrangedElementImpl.WndProc(ref m, base.WndProc);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _ArrangedElement != null)
            {
                // Disposed only on explicit disposal; the field is cleared so the element is not
                // disposed twice.
                _ArrangedElement.Dispose();
                _ArrangedElement = null;
            }
            base.Dispose(disposing);
        }
    }
}
