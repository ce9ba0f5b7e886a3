/*
 * A tab page that mirrors one managed menu item. Assigning RepresentedMenuItem subscribes to the
 * label, validity and help events of the item's menu entity, and copies the menu's current label
 * and help into the tab text and tooltip. The handlers then keep text, tooltip and visibility in
 * step with the menu. Reassigning or disposing removes the handlers from the previous menu, so
 * that entity stops calling into this page. The interface-specific TextChanged, Click, Name and
 * IsDisposed members forward to the base control.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.Logic.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls
{
    public class DtmTabbedNavigationAreaTabPage : EddMenuTabPage, IDtmTabbedNavigationAreaTabPage, IDisposedProperty
    {
        /// <summary>
        /// Menu item currently shown. While this field is non-null, this page is subscribed to the
        /// events of its Entity, which is read as an EddMenu.
        /// </summary>
        private IEddManagedMenuItem _representedMenuItem;
        public IEddManagedMenuItem RepresentedMenuItem
        {
            get { return _representedMenuItem; }
            set
            {
                // Detach from the old menu first; otherwise the old entity would keep updating
                // this page after a different item is assigned.
                if (_representedMenuItem != null)
                {
                    // Current Represented Item is not null, unsubscribe to events on the Menu object.
                    EddMenu menu = _representedMenuItem.Entity as EddMenu;

                    menu.LabelChanged -= OnMenuItemLabelChanged;
                    menu.ValidityChanged -= OnMenuItemValidityChanged;
                    menu.HelpChanged -= OnMenuItemHelpChanged;
                }

                // Assigning null leaves the page detached, with its last text and tooltip
                // unchanged.
                _representedMenuItem = value;

                if (_representedMenuItem != null)
                {
                    // Setting a Represented Item different than null, subscribe to some relevant events in the Menu.
                    EddMenu menu = _representedMenuItem.Entity as EddMenu;

                    // The initial text and tooltip are copied once below; later changes arrive
                    // only through these three handlers.
                    menu.LabelChanged += OnMenuItemLabelChanged;
                    menu.ValidityChanged += OnMenuItemValidityChanged;
                    menu.HelpChanged += OnMenuItemHelpChanged;

                    // Update displayed text.
                    ((IEddMenuControl)this).Text = (menu.Label != String.Empty) ? menu.Label : String.Empty;

                    // Update Tooltip text.
                    ToolTip = (menu.Help != String.Empty) ? menu.Help : String.Empty;
                }
            }
        }

        /// <summary>
        /// On explicit disposal, detaches from the menu entity and clears the reference before base
        /// disposal. An Entity that is not an EddMenu is tolerated here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_representedMenuItem != null)
                {
                    // Current Represented Item is not null, unsubscribe to events on the Menu object.
                    EddMenu menu = _representedMenuItem.Entity as EddMenu;

                    if (menu != null)
                    {
                        menu.LabelChanged -= OnMenuItemLabelChanged;
                        menu.ValidityChanged -= OnMenuItemValidityChanged;
                        menu.HelpChanged -= OnMenuItemHelpChanged;
                    }

                    _representedMenuItem = null;
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Copies the sender's label into the tab text; senders that are not an EddMenu are
        /// ignored.
        /// </summary>
        private void OnMenuItemLabelChanged(object sender, EventArgs e)
        {
            EddMenu menu = sender as EddMenu;

            if (menu != null)
            {
                ((IEddMenuControl)this).Text = menu.Label;
            }
        }

        /// <summary>
        /// Visibility follows the menu's validity, e.g. Validity false calls Hide() and Validity
        /// true calls Show().
        /// </summary>
        private void OnMenuItemValidityChanged(object sender, EventArgs e)
        {
            EddMenu menu = sender as EddMenu;

            if (menu != null)
            {
                if (menu.Validity)
                {
                    Show();
                }
                else
                {
                    Hide();
                }
            }
        }

        /// <summary>
        /// Goes through the base ToolTip setter, which raises ToolTipChanged only when the help
        /// text differs from the current tooltip.
        /// </summary>
        private void OnMenuItemHelpChanged(object sender, EventArgs e)
        {
            EddMenu menu = sender as EddMenu;

            if (menu != null)
            {
                ToolTip = menu.Help;
            }
        }

        public DtmTabbedNavigationAreaTabPage()
            : base()
        {}


        #region IEddMenuControl Members

        /// <summary>
        /// Both interface TextChanged events map to the single base TextChanged, so handlers added
        /// through either interface see the same notifications.
        /// </summary>
        event EventHandler IEddMenuControl.TextChanged
        {
            add { base.TextChanged += value; }
            remove { base.TextChanged -= value; }
        }

        #endregion

        #region IGuiTabPage Members

        event EventHandler IGuiTabPage.TextChanged
        {
            add { base.TextChanged += value; }
            remove { base.TextChanged -= value; }
        }

        #endregion

        #region IGuiControl Members

        string IGuiControl.Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }

        event EventHandler IGuiControl.Click
        {
            add { base.Click += value; }
            remove { base.Click -= value; }
        }

        #endregion

        #region IDisposedProperty Members

        /// <summary>
        /// Reports the base control's disposed state through the framework interface.
        /// </summary>
        bool IDisposedProperty.IsDisposed
        {
            get
            {
                return base.IsDisposed;
            }
        }

        #endregion
    }
}
