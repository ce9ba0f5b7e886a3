/*
 * Hosts navigation trees in a DevExpress tab control, one tab page per tree, and hides the tab
 * header when there is only one tree. AddNavigationTree creates each tree through the control
 * logic, initializes it from the DtmBridge, and appends it to both the tree list and the tab
 * pages, so a tree's list index always equals its page index. UpdateTabsVisibility then either
 * lifts a lone tree out of its page onto the area itself or puts every tree back into its own
 * page. Data, initialization and messaging members are passed to the DtmNavigationAreaLogic
 * created in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraTab;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.Logic.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls
{
    /// <summary>
    /// The navigation area on top of DtmNavigationAreaLogic: its navigation trees, one tab each (the
    /// tabs are shown when there is more than one tree, or always with AlwaysShowTabs).
    /// </summary>
    public class DtmNavigationArea : GuiUserControl, IDtmNavigationArea
    {
        /// <summary>
        /// Created in the constructor with this control and never replaced; every IGuiDataControl
        /// and IGuiInteractionClient member below passes straight through to it.
        /// </summary>
        private readonly DtmNavigationAreaLogic _ControlLogic;
        private readonly XtraTabControl _Tabs = new XtraTabControl();
        /// <summary>
        /// Kept parallel to _Tabs.TabPages: the tree at index i belongs to page i, which
        /// SelectedNavigationTree and UpdateTabsVisibility both rely on.
        /// </summary>
        private readonly List<IDtmNavigationTree> _Trees = new List<IDtmNavigationTree>();
        private bool _AlwaysShowTabs;

        public DtmNavigationArea()
        {
            _Tabs.Dock = DockStyle.Fill;
            // Any change of the selected page, whether by the user or by AddNavigationTree with
            // select set, is reported as SelectedNavigationTreeChanged.
            _Tabs.SelectedIndexChanged += delegate { OnSelectedNavigationTreeChanged(); };
            Controls.Add(_Tabs);
            _ControlLogic = new DtmNavigationAreaLogic(this);
        }

        protected DtmNavigationAreaLogic ControlLogic
        {
            get { return _ControlLogic; }
        }

        public IDtmNavigationTree AddNavigationTree(IEddManagedMenuItem rootItem, bool select, Image icon, string caption)
        {
            IDtmNavigationTree tree = ControlLogic.CreateDtmNavigationTree();
            // DtmBridge comes from the control logic, so Initialize(IDtmBridge) must have run
            // before a tree is added; the next line dereferences it.
            tree.Initialize(DtmBridge);
            tree.Initialize(DtmBridge.DtmUserInterface);
            // The tree must also be a Control, since it is docked, placed on a page and later
            // moved between page and area.
            Control treeControl = (Control)tree;
            treeControl.Dock = DockStyle.Fill;
            // A null caption gives an empty tab title.
            XtraTabPage page = new XtraTabPage(caption ?? string.Empty);
            page.Controls.Add(treeControl);
            // Tree and page are appended together so that their indices stay aligned.
            _Trees.Add(tree);
            _Tabs.TabPages.Add(page);
            tree.RootItem = rootItem;
            if (select)
            {
                _Tabs.SelectedTab = page;
            }
            // Adding the second tree is what first shows the header: with one tree the tree is
            // lifted onto the area, and with two both return to their pages.
            UpdateTabsVisibility();
            return tree;
        }

        public IDtmNavigationTree[] NavigationTrees
        {
            // A copy, so callers cannot change the internal list.
            get { return _Trees.ToArray(); }
        }

        public IDtmNavigationTree SelectedNavigationTree
        {
            get
            {
                int index = _Tabs.SelectedIndex;
                // SelectedIndex is -1 when there are no pages, which yields null.
                return index >= 0 && index < _Trees.Count ? _Trees[index] : null;
            }
        }

        public event EventHandler SelectedNavigationTreeChanged;

        private void OnSelectedNavigationTreeChanged()
        {
            EventHandler handler = SelectedNavigationTreeChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public bool AlwaysShowTabs
        {
            get { return _AlwaysShowTabs; }
            set
            {
                if (_AlwaysShowTabs != value)
                {
                    _AlwaysShowTabs = value;
                    UpdateTabsVisibility();
                    EventHandler handler = AlwaysShowTabsChanged;
                    if (handler != null)
                    {
                        handler(this, EventArgs.Empty);
                    }
                }
            }
        }

        public event EventHandler AlwaysShowTabsChanged;

        /// <summary>A single tree without AlwaysShowTabs fills the area without a tab header.</summary>
        private void UpdateTabsVisibility()
        {
            bool showTabs = _AlwaysShowTabs || _Trees.Count > 1;
            _Tabs.ShowTabHeader = showTabs;
            // One tree and no forced tabs: the tree moves from its page onto the area and the tab
            // control is hidden; the parent check keeps repeated calls from moving it again.
            if (!showTabs && _Trees.Count == 1)
            {
                Control tree = (Control)_Trees[0];
                if (tree.Parent != this)
                {
                    _Tabs.Visible = false;
                    Controls.Add(tree);
                }
            }
            else
            {
                // Otherwise every tree returns to the page at its own index; with no trees the
                // loop does nothing and the empty tab control is shown without a header.
                for (int i = 0; i < _Trees.Count; i++)
                {
                    Control tree = (Control)_Trees[i];
                    if (tree.Parent != _Tabs.TabPages[i])
                    {
                        _Tabs.TabPages[i].Controls.Add(tree);
                    }
                }
                _Tabs.Visible = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Only the logic is disposed here; the trees and the tab control are child controls
            // and are disposed by base.Dispose.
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
