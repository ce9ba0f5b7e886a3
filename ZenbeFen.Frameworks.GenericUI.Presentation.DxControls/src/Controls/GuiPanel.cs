/*
 * Defines an arranged-element panel, which FlowLayoutPanel builds on, and the GuiMenu interface it
 * implements. The panel is a DevExpress PanelControl without a border. Its ArrangedElement,
 * created on first use, takes bounds, visibility, layout initialisation and window messages along
 * with the base methods as callbacks. OnLayout runs the base layout and then the element's
 * LayoutEngine, which derived panels can change by overriding CreateArrangedElement. GuiMenu's
 * setting reaches the panel only when it is an EddMenuPanel.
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
    /// The setting a menu container takes from its menu's presentation component.
    /// </summary>
    public interface GuiMenu
    {
        /// <summary>
        /// The only member; GuiPanel implements it explicitly.
        /// </summary>
        bool UseLabelOverEditorLayout { get; set; }
    }

    /// <summary>
    /// A panel taking part in the arranged-element layout; its children are arranged by its element's
    /// layout engine.
    /// </summary>
    public class GuiPanel : PanelControl, IGuiPanel, IGuiArrangedElementSupport, GuiMenu
    {
        private ArrangedElement _ArrangedElement;
        private Control _Traverser;

        public GuiPanel()
        {
            // Panels start without a border.
            BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        }

        /// <summary>Layout element of a panel: a container whose preferred size is what its layout engine needs.</summary>
        public class GuiPanelArrangedElement : ArrangedElement
        {
            public GuiPanelArrangedElement(GuiPanel control)
                : base(control)
            {
            }

            public override bool HasChildren
            {
                // Counts every child, including hidden ones.
                get { return Control.Controls.Count > 0; }
            }

            internal override Size GetPreferredSizeCore(Size proposedSize)
            {
                // The preferred size is what the element's layout engine needs for the proposed
                // size, united with MinimumSize; for a FlowLayoutPanel that engine is FlowLayout.
                return LayoutUtils.UnionSizes(LayoutEngine.GetPreferredSize(this, proposedSize), MinimumSize);
            }
        }

        public ArrangedElement ArrangedElementImpl
        {
            get
            {
                if (_ArrangedElement == null)
                {
                    // Created on first use through the virtual CreateArrangedElement;
                    // FlowLayoutPanel returns its own element there.
                    _ArrangedElement = CreateArrangedElement();
                }
                return _ArrangedElement;
            }
        }

        protected virtual ArrangedElement CreateArrangedElement()
        {
            return new GuiPanelArrangedElement(this);
        }

        /// <summary>The control that moves the focus between this panel's children (the panel itself when none is set).</summary>
        public Control Traverser
        {
            // Never null: without a set traverser, the panel itself moves the focus.
            get { return _Traverser ?? this; }
            set { _Traverser = value; }
        }

        public new bool AutoSize
        {
            // Hides Control.AutoSize; the flag lives on the arranged element, and FlowLayout's
            // Layout returns it.
            get { return ArrangedElementImpl.AutoSize; }
            set { ArrangedElementImpl.AutoSize = value; }
        }

        /// <summary>Menu panels keep the setting themselves; other panels have none.</summary>
        bool GuiMenu.UseLabelOverEditorLayout
        {
            get
            {
                EddMenuPanel menuPanel = this as EddMenuPanel;
                // Panels that are not an EddMenuPanel report false.
                return menuPanel != null && menuPanel.UseLabelOverEditorLayout;
            }
            set
            {
                EddMenuPanel menuPanel = this as EddMenuPanel;
                // On other panels the value is dropped.
                if (menuPanel != null)
                {
                    menuPanel.UseLabelOverEditorLayout = value;
                }
            }
        }

        public void AddControl(IGuiControl control)
        {
            // The control must be a Control, or the cast throws.
            Controls.Add((Control)control);
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            // The engine runs after the base layout, so its child placements are the last ones
            // applied.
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
                // Messages after disposal are dropped, so they cannot recreate the element.
                ArrangedElementImpl.WndProc(ref m, base.WndProc);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _ArrangedElement != null)
            {
                // Only on explicit disposal; clearing the field keeps a second Dispose from
                // disposing the element again.
                _ArrangedElement.Dispose();
                _ArrangedElement = null;
            }
            base.Dispose(disposing);
        }
    }
}
