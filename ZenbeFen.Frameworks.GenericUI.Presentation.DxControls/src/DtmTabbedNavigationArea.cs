/*
 * Shows one tab per menu child of a root menu item and reports the tab the user selects as
 * SelectedTabChanged. Setting RootItem, or calling OnRootItemChildItemsChanged when the root's
 * children change, discards all pages and builds new ones from the GUI control factory, then tries
 * to reselect the menu item that was selected before. When the rebuild leaves a different item
 * selected, AnnounceSelectedTab reports it, either once the tab handle exists or through a posted
 * call, so listeners also learn of selections the rebuild makes. Data and messaging members are
 * passed to the DtmTabbedNavigationAreaLogic.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraTab;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.Logic.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls
{
    /// <summary>
    /// The tabbed navigation area on top of DtmTabbedNavigationAreaLogic: one tab per sub-menu of the
    /// root menu (a DtmTabbedNavigationAreaTabPage from the factory, named by the menu's label);
    /// selecting a tab selects its menu.
    /// </summary>
    public class DtmTabbedNavigationArea : GuiUserControl, IDtmTabbedNavigationArea
    {
        private readonly DtmTabbedNavigationAreaLogic _ControlLogic;
        private readonly XtraTabControl _Tabs = new XtraTabControl();
        private IEddManagedMenuItem _RootItem;

        public DtmTabbedNavigationArea()
        {
            _Tabs.Dock = DockStyle.Fill;
            _Tabs.SelectedIndexChanged += delegate { OnSelectedTabChanged(); };
            // If the handle does not exist yet when tabs are built, the announcement waits for it
            // here; AnnounceSelectedTab stays silent when nothing is selected.
            _Tabs.HandleCreated += delegate { AnnounceSelectedTab(); };
            Controls.Add(_Tabs);
            // The area height is the tab header height plus 6 pixels, leaving room for the headers
            // and little else.
            Height = _Tabs.ItemSize.Height + 6;
            _ControlLogic = new DtmTabbedNavigationAreaLogic(this);
        }

        protected DtmTabbedNavigationAreaLogic ControlLogic
        {
            get { return _ControlLogic; }
        }

        public IEddManagedMenuItem RootItem
        {
            get { return _RootItem; }
            set
            {
                // Every assignment rebuilds the tabs, even when the item is the same.
                _RootItem = value;
                OnRootItemChildItemsChanged();
            }
        }

        public event EventHandler SelectedTabChanged;

        private void OnSelectedTabChanged()
        {
            EventHandler handler = SelectedTabChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Announces a tab selected without a change event (the first one the tabs' rebuild selects) once the
        /// tabs are shown, after the other areas took the root menu (the display area shows the root menu then).
        /// </summary>
        private void AnnounceSelectedTab()
        {
            // This also runs later from a posted BeginInvoke, by which time the control may be
            // disposed.
            if (!IsDisposed && SelectedItem != null)
            {
                OnSelectedTabChanged();
            }
        }

        public IEddManagedMenuItem SelectedItem
        {
            get
            {
                DtmTabbedNavigationAreaTabPage page = _Tabs.SelectedTab as DtmTabbedNavigationAreaTabPage;
                return page != null ? page.RepresentedMenuItem : null;
            }
            set
            {
                // Matches by reference; an item with no page leaves the current selection
                // unchanged, and selecting a different page raises SelectedTabChanged.
                foreach (TabPage tab in _Tabs.TabPages)
                {
                    DtmTabbedNavigationAreaTabPage page = tab as DtmTabbedNavigationAreaTabPage;
                    if (page != null && page.RepresentedMenuItem == value)
                    {
                        _Tabs.SelectedTab = page;
                        return;
                    }
                }
            }
        }

        /// <summary>Makes the tabs follow the root menu's sub-menus.</summary>
        public void OnRootItemChildItemsChanged()
        {
            // The previous selection is read before the pages are disposed, since SelectedItem
            // reads it from the selected page.
            IEddManagedMenuItem selected = SelectedItem;
            // Layout is suspended during the rebuild and resumed in finally, so an exception from
            // the factory or the cast cannot leave it suspended.
            _Tabs.SuspendLayout();
            try
            {
                foreach (TabPage tab in _Tabs.TabPages)
                {
                    tab.Dispose();
                }
                _Tabs.TabPages.Clear();
                // Without a root, its child list or a bridge, the area is left with no tabs.
                if (_RootItem != null && _RootItem.ChildItems != null && DtmBridge != null)
                {
                    foreach (IEddManagedItem item in _RootItem.ChildItems)
                    {
                        IEddManagedMenuItem menuItem = item as IEddManagedMenuItem;
                        // Children that are not menu items get no tab.
                        if (menuItem == null)
                        {
                            continue;
                        }
                        // The factory's page must be a DtmTabbedNavigationAreaTabPage; any other
                        // type fails this cast.
                        DtmTabbedNavigationAreaTabPage page = (DtmTabbedNavigationAreaTabPage)DtmBridge.GuiControlFactory.CreateDtmTabbedNavigationAreaTabPage();
                        page.RepresentedMenuItem = menuItem;
                        _Tabs.TabPages.Add(page);
                    }
                }
            }
            finally
            {
                _Tabs.ResumeLayout();
            }
            // Reselect the earlier item when it still has a tab, for example after a sibling menu
            // was added.
            if (selected != null)
            {
                SelectedItem = selected;
            }
            // Example: the selected menu was removed, so a different tab, or none, is now
            // selected; the items differ, and listeners are told after the current message through
            // the posted call. Without a handle, the HandleCreated hook does this instead.
            if (SelectedItem != selected && _Tabs.IsHandleCreated)
            {
                _Tabs.BeginInvoke(new MethodInvoker(AnnounceSelectedTab));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _ControlLogic != null)
            {
                _ControlLogic.Dispose();
            }
            base.Dispose(disposing);
        }

        #region IGuiDataControl Members
        public IDtmBridge DtmBridge
        {
            get { return ControlLogic.DtmBridge; }
        }

        public void Initialize(IDtmBridge dtmBridge)
        {
            ControlLogic.Initialize(dtmBridge);
        }

        public void Initialize(IGuiInteractionManager manager)
        {
            ControlLogic.Initialize(manager);
        }

        public bool IsInitialized
        {
            get { return ControlLogic.IsInitialized; }
        }

        public event EventHandler Initialized
        {
            add { ControlLogic.Initialized += value; }
            remove { ControlLogic.Initialized -= value; }
        }
        #endregion

        #region IGuiInteractionClient Members
        public void SendMessage(IGuiMessage message)
        {
            ControlLogic.SendMessage(message);
        }

        public void ReceiveMessage(IGuiMessage message)
        {
            ControlLogic.ReceiveMessage(message);
        }
        #endregion

        bool IDisposedProperty.IsDisposed
        {
            get { return IsDisposed; }
        }
    }
}
