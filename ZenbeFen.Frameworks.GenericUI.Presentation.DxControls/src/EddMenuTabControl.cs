/*
 * Presents an EDD menu as a tab control whose pages are the controls of its sub-menus, and takes
 * part in the framework's own layout through a custom arranged element. The PresentationComponent
 * setter binds a menu component that owns this control and gives it the layout controller.
 * UpdatePresentation then puts the page collection into the component's order and links each
 * page's controller under this one. The arranged element reports a preferred size built from the
 * pages plus the header and border, and the bounds, visibility and message overrides route through
 * it. Dispose detaches the controller and frees the element.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CoDIA.Infrastructure.DesignByContract;
using DevExpress.XtraTab;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Internal;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Layout;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls
{
    /// <summary>
    /// An EDD menu shown as tabs: each sub-menu of the menu whose control is a tab page becomes a
    /// page (and then renders its elements). Its size is that of its largest page plus the tab header.
    /// </summary>
    public class EddMenuTabControl : XtraTabControl, IEddMenuTabControl, IEddMenuLayout, IGuiArrangedElementSupport
    {
        private readonly LayoutController _LayoutController;
        private IEddMenuPresentationComponent _PresentationComponent;
        private IEddMenuLayout _ParentLayoutContainer;
        private ArrangedElement _ArrangedElement;
        private string _ToolTip;

        public EddMenuTabControl()
        {
            // Each tab control owns one controller, and UpdatePresentation attaches the pages to
            // it as children.
            _LayoutController = new LayoutController(this);
        }

        /// <summary>Layout element of a tab control: as large as its largest page plus the header.</summary>
        public class EddMenuTabControlArrangedElement : ArrangedElement
        {
            public EddMenuTabControlArrangedElement(EddMenuTabControl control)
                : base(control)
            {
            }

            public override bool HasChildren
            {
                // This counts child controls, so a tab control that has pages reports children
                // even if none of them is visible.
                get { return Control.Controls.Count > 0; }
            }

            internal override Size GetPreferredSizeCore(Size proposedSize)
            {
                TabControl tabControl = (TabControl)Control;
                Size pages = Size.Empty;
                foreach (TabPage page in tabControl.TabPages)
                {
                    ArrangedElement element = ArrangedElement.FromControl(page);
                    // A page that has its own arranged element is measured through that element,
                    // otherwise through the WinForms PreferredSize. Both are asked with
                    // Size.Empty.
                    pages = LayoutUtils.UnionSizes(pages, element != null ? element.GetPreferredSize(Size.Empty) : page.PreferredSize);
                }
                // The gap between the outer size and the display area is what the header and
                // borders take. For example, a 400x300 control with a 396x270 display area gives a
                // 4x30 frame, which is added to the pages' size.
                Size frame = tabControl.Size - tabControl.DisplayRectangle.Size;
                return LayoutUtils.UnionSizes(pages + frame, MinimumSize);
            }
        }

        public ArrangedElement ArrangedElementImpl
        {
            get
            {
                // The element is created lazily as the tab-specific subclass. Dispose clears the
                // field, so a later access would build a new one.
                if (_ArrangedElement == null)
                {
                    _ArrangedElement = new EddMenuTabControlArrangedElement(this);
                }
                return _ArrangedElement;
            }
        }

        public LayoutController LayoutController
        {
            get { return _LayoutController; }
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
                // The controller is handed over before rendering is enabled, so the component
                // already has it when CanRenredPresentationElements becomes true.
                _PresentationComponent.AssignLayoutController(_LayoutController);
                _PresentationComponent.CanRenredPresentationElements = true;
            }
        }

        public string ToolTip
        {
            get { return _ToolTip; }
            set
            {
                if (_ToolTip != value)
                {
                    _ToolTip = value;
                    // The handler is copied to a local, so a subscriber removed between the check
                    // and the call cannot leave a null delegate to invoke.
                    EventHandler handler = ToolTipChanged;
                    if (handler != null)
                    {
                        handler(this, EventArgs.Empty);
                    }
                }
            }
        }

        public event EventHandler ToolTipChanged;

        public new bool AutoSize
        {
            // AutoSize is kept on the arranged element, not on the base control, so the
            // framework's layout reads the same flag.
            get { return ArrangedElementImpl.AutoSize; }
            set { ArrangedElementImpl.AutoSize = value; }
        }

        public bool TabHeaderVisible
        {
            get { return ShowTabHeader; }
            set { ShowTabHeader = value; }
        }

        public IGuiTabPage SelectedTab
        {
            // This is null when the selected page is not an IGuiTabPage.
            get { return base.SelectedTab as IGuiTabPage; }
            // A value that is not a TabPage is passed on as null.
            set { base.SelectedTab = value as TabPage; }
        }

        public int TabCount
        {
            get { return TabPages.Count; }
        }

        public IGuiTabPage GetTabPage(int index)
        {
            // The index is not range-checked here, and a page that does not implement IGuiTabPage
            // gives null.
            return TabPages[index] as IGuiTabPage;
        }

        public new void SelectTab(int index)
        {
            // An index outside 0 to TabPages.Count - 1 is ignored and leaves the selection as it
            // was.
            if (index >= 0 && index < TabPages.Count)
            {
                SelectedIndex = index;
            }
        }

        public int ColumnCount
        {
            // The tab control lays out its elements in a single column.
            get { return 1; }
        }

        public IEddMenuLayout ParentLayoutContainer
        {
            get { return _ParentLayoutContainer; }
            set { _ParentLayoutContainer = value; }
        }

        public void UpdateLayout()
        {
            _LayoutController.RequestLayoutUpdate();
        }

        public void AddControl(IGuiControl control)
        {
            TabPages.Add((TabPage)control);
        }

        /// <summary>Shows as pages the sub-menus of the component whose control is a tab page, in their order.</summary>
        public void UpdatePresentation(IEddMenuPresentationComponent presentationComponent)
        {
            DbC.RequireParameterNotNull(this, presentationComponent);
            DbC.Require(this, presentationComponent.MenuControl == this, "The 'presentationComponent' doesn't relates to this control.");
            // Layout is held back while pages move, so it runs once in ResumeLayout. The finally
            // block makes sure layout resumes even if a step throws.
            ArrangedElementImpl.SuspendLayout();
            try
            {
                // The selection is saved because removing and reinserting pages can change it.
                TabPage selected = base.SelectedTab;
                int index = 0;
                // A null element list counts as empty, which ends with every page removed.
                foreach (IEddPresentationComponent element in presentationComponent.PresentationElements ?? new IEddPresentationComponent[0])
                {
                    IEddMenuPresentationComponent menu = element as IEddMenuPresentationComponent;
                    TabPage page = menu != null ? menu.MenuControl as TabPage : null;
                    // Elements that are not menus, or menus whose control is not a tab page, are
                    // skipped and do not advance index.
                    if (page == null)
                    {
                        continue;
                    }
                    IEddMenuControl pageControl = page as IEddMenuControl;
                    if (pageControl != null)
                    {
                        pageControl.SetParentLayoutController(_LayoutController);
                    }
                    // A page shows its elements once it belongs to the tab control.
                    menu.CanRenredPresentationElements = true;
                    // A page is moved to slot index only if it sits elsewhere. For example, with
                    // pages [B, A] and elements A, B: A is at 1, not 0, so it is removed and
                    // reinserted at 0, giving [A, B]; B is then at 1 and stays.
                    int current = TabPages.IndexOf(page);
                    if (current != index)
                    {
                        if (current >= 0)
                        {
                            TabPages.Remove(page);
                        }
                        TabPages.Insert(index, page);
                    }
                    index++;
                }
                // After the loop the first index pages are exactly the wanted ones, so any pages
                // past them are surplus and are removed from the end.
                while (TabPages.Count > index)
                {
                    TabPages.RemoveAt(TabPages.Count - 1);
                }
                // The earlier page is selected again only if it survived; otherwise the selection
                // left after the removals stands.
                if (selected != null && TabPages.Contains(selected))
                {
                    base.SelectedTab = selected;
                }
            }
            finally
            {
                ArrangedElementImpl.ResumeLayout();
            }
        }

        public void SetParentLayoutController(IGuiLayoutController layoutController)
        {
            DbC.Require(this, layoutController == null || layoutController is LayoutController, "Cannot cast 'layoutController' argument to LayoutController type.");
            _LayoutController.SetParent(layoutController as LayoutController);
        }

        /// <summary>Selects the page that shows the item (or the menu holding it).</summary>
        public void SelectTabByItem(IEddManagedItem item)
        {
            foreach (TabPage page in TabPages)
            {
                IEddPresentationElement element = page as IEddPresentationElement;
                IEddPresentationComponent component = element != null ? element.PresentationComponent : null;
                // This compares by reference against the item each page's component manages. If no
                // page matches, the selection is unchanged.
                if (component != null && component.ManagedItem == item)
                {
                    base.SelectedTab = page;
                    return;
                }
            }
        }

        protected override void InitLayout()
        {
            base.InitLayout();
            ArrangedElementImpl.InitLayout();
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            // Bounds go through the arranged element, which receives base.SetBoundsCore to apply
            // them at the end.
            ArrangedElementImpl.SetBoundsCore(x, y, width, height, specified, base.SetBoundsCore);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override void SetVisibleCore(bool value)
        {
            ArrangedElementImpl.SuspendLayout();
            // The visibility change runs between a suspend and a resume, so any layout it triggers
            // happens once at ResumeLayout.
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
            // Messages that reach a disposed control are dropped, because Dispose has already
            // disposed and cleared the arranged element.
            if (!IsDisposed)
            {
                ArrangedElementImpl.WndProc(ref m, base.WndProc);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // This control's controller is first detached from its parent so the parent no
                // longer refers to it; then the arranged element is disposed and the field
                // cleared.
                _LayoutController.SetParent(null);
                if (_ArrangedElement != null)
                {
                    _ArrangedElement.Dispose();
                    _ArrangedElement = null;
                }
            }
            base.Dispose(disposing);
        }
    }
}
