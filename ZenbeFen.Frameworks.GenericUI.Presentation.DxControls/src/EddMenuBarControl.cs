/*
 * Shows an EDD menu as a static bar of button items. A menu presentation component is attached
 * through PresentationComponent, which checks that the component owns this control, gives it the
 * bar's layout controller and lets it render. UpdatePresentation then rebuilds the items from the
 * component's elements, and each item passes its click on to the element's own button.
 * SetParentLayoutController links the bar's controller under a container's controller.
 */
using System;
using System.Windows.Forms;
using CoDIA.Infrastructure.DesignByContract;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Layout;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls
{
    /// <summary>
    /// An EDD menu shown as a bar: one button item per method or sub-menu of the menu, pressing it
    /// presses the element's own button.
    /// </summary>
    public class EddMenuBarControl : GuiBarControl, IEddMenuBarControl, IGuiArrangedElementSupport
    {
        private readonly LayoutController _LayoutController;
        private ArrangedElement _ArrangedElement;
        private IEddMenuPresentationComponent _PresentationComponent;
        private string _ToolTip;

        public EddMenuBarControl()
            : base(GuiBarBehaviour.Static)
        {
            // The bar owns this one controller for its whole life. The component receives it in
            // the PresentationComponent setter, and it is linked to a parent later through
            // SetParentLayoutController.
            _LayoutController = new LayoutController(this);
        }

        /// <summary>The layout element the display area docks the bar with.</summary>
        public ArrangedElement ArrangedElementImpl
        {
            // The element is created on first access, so a bar that is never laid out by the
            // framework never builds one.
            get { return _ArrangedElement ?? (_ArrangedElement = new ArrangedElement(this)); }
        }

        public IEddPresentationComponent PresentationComponent
        {
            get { return _PresentationComponent; }
            set
            {
                // The contract fails if value is null, is not a menu component, or belongs to
                // another control.
                DbC.Require(this, value is IEddMenuPresentationComponent && (value as IEddMenuPresentationComponent).MenuControl == this, "The 'value' doesn't owns this control.");
                _PresentationComponent = (IEddMenuPresentationComponent)value;
                // The controller is handed over before CanRenredPresentationElements is set, so it
                // is in place by the time rendering is turned on.
                _PresentationComponent.AssignLayoutController(_LayoutController);
                _PresentationComponent.CanRenredPresentationElements = true;
            }
        }

        public string ToolTip
        {
            get { return _ToolTip; }
            set
            {
                // ToolTipChanged fires only on a real change; setting the same text again raises
                // nothing.
                if (_ToolTip != value)
                {
                    _ToolTip = value;
                    if (ToolTipChanged != null)
                    {
                        ToolTipChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        public event EventHandler ToolTipChanged;

        public new bool AutoSize { get; set; }

        public void UpdatePresentation(IEddMenuPresentationComponent presentationComponent)
        {
            DbC.RequireParameterNotNull(this, presentationComponent);
            foreach (IGuiBarItem item in Items)
            {
                Items.Remove(item);
            }
            // A null element list counts as empty and leaves the bar with no items.
            foreach (IEddPresentationComponent element in presentationComponent.PresentationElements ?? new IEddPresentationComponent[0])
            {
                Control control = null;
                if (element is IEddMethodPresentationComponent)
                {
                    control = ((IEddMethodPresentationComponent)element).Button as Control;
                }
                else if (element is IEddMenuPresentationComponent)
                {
                    control = ((IEddMenuPresentationComponent)element).MenuControl as Control;
                }
                if (control == null)
                {
                    continue;
                }
                // Name, text and enabled state are copied at this moment, so later changes to the
                // source control show only after UpdatePresentation runs again.
                GuiBarButtonItem item = new GuiBarButtonItem { Name = control.Name, Text = control.Text, TextVisible = true, Enabled = control.Enabled };
                IButtonControl button = control as IButtonControl;
                // A menu control that is not an IButtonControl still gets an item, but clicking
                // that item does nothing.
                item.Click += delegate { if (button != null) button.PerformClick(); };
                Items.Add(item);
            }
        }

        public void SetParentLayoutController(IGuiLayoutController layoutController)
        {
            // A null controller is allowed and detaches this bar's controller from any parent; any
            // type other than LayoutController fails the contract.
            DbC.Require(this, layoutController == null || layoutController is LayoutController, "Cannot cast 'layoutController' argument to LayoutController type.");
            _LayoutController.SetParent(layoutController as LayoutController);
        }

        bool IDisposedProperty.IsDisposed
        {
            get { return IsDisposed; }
        }
    }
}
