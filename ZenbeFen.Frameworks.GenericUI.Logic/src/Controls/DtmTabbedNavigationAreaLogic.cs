/*
 * Connects a tabbed navigation control to the navigation-area messaging: it keeps the control's
 * root menu item in step with the logic, turns an open-menu request into a tab selection plus a
 * forwarded remainder of the path, and reports every tab change from the control as a
 * selected-item message. The control is bound once in the constructor, and the root item's
 * child-list events are passed through to it.
 */
namespace ZenbeFen.Frameworks.GenericUI.Logic.Controls
{
    using System;

    using ZenbeFen.Frameworks.GenericUI.Logic.Messages;
    using ZenbeFen.Frameworks.GenericUI.Presentation;
    using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
    using CoDIA.Infrastructure.DesignByContract;

    public class DtmTabbedNavigationAreaLogic : DtmNavigationAreaLogicBase
    {
        // Fields -------------------------------------------------------------

        /// <summary>
        /// Underlying control
        /// </summary>
        private readonly IDtmTabbedNavigationArea _Control;
        /// <summary>
        /// Current root menu; only the property setter changes it, and the setter also keeps its
        /// ChildItemsChanged subscription.
        /// </summary>
        private IEddManagedMenuItem _rootItem;

        // Constructor --------------------------------------------------------
        public DtmTabbedNavigationAreaLogic(IDtmTabbedNavigationArea control)
        {
            DbC.RequireParameterNotNull(this, control);

            _Control = control;
            // The subscription lasts for the lifetime of this object, so tab switches in the
            // control reach the message bus through OnControlSelectedTabChanged.
            _Control.SelectedTabChanged += OnControlSelectedTabChanged;
        }

        // DtmNavigationAreaLogicBase methods ---------------------------------
        protected override IEddManagedMenuItem RootMenuItem
        {
            get { return _rootItem; }

            set
            {
                // Detaching from the previous root stops its child changes from reaching the
                // control once it is replaced; the first assignment has nothing to detach.
                if (_rootItem != null)
                {
                    _rootItem.ChildItemsChanged -= OnRootItemChildItemsChanged;
                }

                _rootItem = value;
                _rootItem.ChildItemsChanged += OnRootItemChildItemsChanged;

                // Set after subscribing, so the control gets the new root with change notification
                // already in place.
                _Control.RootItem = _rootItem;
            }
        }

        protected override void OnGuiDtmNavigationAreaOpenMenuMessage(GuiDtmNavigationAreaOpenMenuMessage msg)
        {
            DbC.RequireParameterNotNull(this, msg);

            if (msg.Menus.Count > 0)
            {
                // Mark root menu item as selected.
                foreach (IEddManagedItem item in RootMenuItem.ChildItems)
                {
                    IEddManagedMenuItem menuItem = item as IEddManagedMenuItem;
                    if (menuItem != null && menuItem.Entity.EntityName == msg.Menus[0].ToString())
                    {
                        _Control.SelectedItem = menuItem;
                    }
                }
            }

            // The selection is announced first (a tab already selected raises no change), and the
            // display area then receives the path without its first segment, e.g. four segments
            // forward three; a single segment ends at the tab itself.
            if (msg.Menus.Count > 0)
            {
                SendMessage(new GuiDtmTabbedNavigationAreaSelectedItemMessage(InteractionClient, _Control.SelectedItem));
            }
            if (msg.Menus.Count > 1)
            {
                SendMessage(new GuiDtmDisplayAreaOpenMenuMessage(msg.Menus.GetRange(1, msg.Menus.Count - 1)));
            }
        }

        protected override IDtmNavigationAreaBase Control
        {
            get { return _Control; }
        }

        /// <summary>
        /// Returns the control itself, so messages name the control as their source.
        /// </summary>
        protected override IGuiInteractionClient InteractionClient
        {
            get { return Control; }
        }

        /// <summary>
        /// Passes the root's child-list changes on to the control.
        /// </summary>
        private void OnRootItemChildItemsChanged(object sender, EventArgs e)
        {
            _Control.OnRootItemChildItemsChanged();
        }

        private void OnControlSelectedTabChanged(object sender, EventArgs e)
        {
            SendMessage(new GuiDtmTabbedNavigationAreaSelectedItemMessage(InteractionClient, _Control.SelectedItem));
        }

        protected override void OnGuiDtmNavigationAreaSetFocusMessage()
        {
            throw new NotImplementedException("Set Focus on DtmTabbedNavigationAreaLogic?");
        }
    }
}
