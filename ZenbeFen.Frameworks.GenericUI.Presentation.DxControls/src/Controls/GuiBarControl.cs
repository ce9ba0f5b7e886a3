/*
 * Shows a collection of bar items as a ToolStrip filling a control docked at the top. The item
 * collection is bound to the bar, so each Add, Insert or Remove rebuilds every strip button from
 * scratch. Each button mirrors its item through an update delegate that runs again whenever a
 * button item raises Changed. Pressing an enabled button calls the item's OnClick; the special
 * area toggle and help items also need the bridge from GetDtmBridge to send their message or run
 * the help command.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.Logic.Messages;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls
{
    /// <summary>
    /// A bar of button items (a tool bar) docked at the top: each item is shown as a tool strip
    /// button (glyph, and its text when it has no glyph or TextVisible is set), a group starts with a
    /// separator, and pressing a button calls the item's OnClick.
    /// </summary>
    public class GuiBarControl : Control, IGuiBarControl
    {
        private readonly GuiBarBehaviour _BarBehaviour;
        private readonly ToolStrip _Strip = new ToolStrip();
        private readonly BarItemCollection _Items;

        public GuiBarControl(GuiBarBehaviour barBehaviour)
        {
            _BarBehaviour = barBehaviour;
            _Items = new BarItemCollection(this);
            _Strip.Dock = DockStyle.Fill;
            _Strip.GripStyle = ToolStripGripStyle.Hidden;
            _Strip.CanOverflow = true;
            Controls.Add(_Strip);
            Dock = DockStyle.Top;
            // The bar takes the strip's preferred height at creation, before any item is shown.
            Height = _Strip.PreferredSize.Height;
        }

        public GuiBarBehaviour BarBehaviour
        {
            get { return _BarBehaviour; }
        }

        public GuiBarItemCollection Items
        {
            get { return _Items; }
        }

        /// <summary>The bridge the items that need one are created with.</summary>
        protected internal virtual IDtmBridge GetDtmBridge()
        {
            // Returns null here, in which case the special items send nothing and only raise
            // Click; derived bars can override it.
            return null;
        }

        /// <summary>Shows the items again.</summary>
        public override void Refresh()
        {
            Rebuild();
            base.Refresh();
        }

        private void Rebuild()
        {
            // Layout is suspended while the strip items are cleared and re-added, and is resumed
            // in finally so that an exception from an item does not leave it suspended.
            _Strip.SuspendLayout();
            try
            {
                _Strip.Items.Clear();
                foreach (IGuiBarItem item in _Items)
                {
                    // A separator goes only between items, so a BeginGroup on the first item draws
                    // none.
                    if (item.BeginGroup && _Strip.Items.Count > 0)
                    {
                        _Strip.Items.Add(new ToolStripSeparator());
                    }
                    _Strip.Items.Add(CreateStripItem(item));
                }
            }
            finally
            {
                _Strip.ResumeLayout();
            }
            // Either branch of the Max yields the strip's preferred height, so the bar height
            // follows the items.
            Height = Math.Max(_Strip.PreferredSize.Height, Height > 0 ? _Strip.PreferredSize.Height : 0);
        }

        private static ToolStripItem CreateStripItem(IGuiBarItem item)
        {
            ToolStripButton button = new ToolStripButton();
            GuiBarButtonItem buttonItem = item as GuiBarButtonItem;
            // Captured by the handlers below, so each later Changed of the item refreshes this
            // same button.
            Action update = delegate
            {
                button.Image = item.Glyph;
                button.Enabled = item.Enabled;
                button.Visible = item.Visible;
                if (buttonItem != null)
                {
                    button.Text = buttonItem.Text;
                    button.ToolTipText = buttonItem.Tooltip;
                    // No glyph means text only; with a glyph, the text shows only when TextVisible
                    // is set.
                    button.DisplayStyle = item.Glyph == null ? ToolStripItemDisplayStyle.Text
                        : buttonItem.TextVisible ? ToolStripItemDisplayStyle.ImageAndText : ToolStripItemDisplayStyle.Image;
                    // A Checked item shows as pressed only when its style is Check.
                    button.Checked = buttonItem.ButtonStyle == GuiBarButtonStyle.Check && buttonItem.Checked;
                    // Only a non-null Font, that is an own font in use, is copied to the button.
                    if (buttonItem.Font != null)
                    {
                        button.Font = buttonItem.Font;
                    }
                }
            };
            update();
            // Items that are not a GuiBarButtonItem are shown once with their glyph, enabled and
            // visible state, and get no click handling.
            if (buttonItem != null)
            {
                buttonItem.Changed += delegate { update(); };
                // A click on a disabled item is ignored, even if the button itself is enabled.
                button.Click += delegate { if (buttonItem.Enabled) buttonItem.OnClick(); };
            }
            return button;
        }

        /// <summary>The items of a bar: adding, inserting or removing one shows the change at once.</summary>
        private class BarItemCollection : GuiBarItemCollection
        {
            private readonly GuiBarControl _Bar;
            /// <summary>
            /// An unbound collection holds items without touching the bar.
            /// </summary>
            private readonly bool _Bound;

            public BarItemCollection(GuiBarControl bar)
                : this(bar, true)
            {
            }

            private BarItemCollection(GuiBarControl bar, bool bound)
            {
                _Bar = bar;
                _Bound = bound;
            }

            public override void Add(IGuiBarItem item)
            {
                base.Add(item);
                Changed();
            }

            public override void Insert(int index, IGuiBarItem item)
            {
                base.Insert(index, item);
                Changed();
            }

            public override void Remove(IGuiBarItem item)
            {
                base.Remove(item);
                Changed();
            }

            private void Changed()
            {
                if (_Bound)
                {
                    _Bar.Rebuild();
                }
            }

            /// <summary>
            /// The copy is unbound, so filling it now or changing it later never rebuilds the bar.
            /// </summary>
            public override GuiBarItemCollection CloneUnbound()
            {
                BarItemCollection clone = new BarItemCollection(_Bar, false);
                foreach (IGuiBarItem item in this)
                {
                    clone.Add(item);
                }
                return clone;
            }

            public override IDtmToolBarGotoHomeItem CreateDtmToolBarGotoHomeItem(IGuiInteractionClient source, string onlineFunctionId, string offlineFunctionId)
            {
                return new DtmToolBarGotoHomeItem(_Bar.GetDtmBridge(), source, onlineFunctionId, offlineFunctionId);
            }

            public override IDtmToolBarToggleNavigationAreaVisibilityItem CreateDtmToolBarToggleNavigationAreaVisibilityItem()
            {
                // Each toggle item is given a factory that builds its message from the new checked
                // state; the bar goes in as the message source only if it is an
                // IGuiInteractionClient, and null goes in otherwise.
                return new DtmToolBarSpecialItem(_Bar, "ToggleNavigationArea", visible => new GuiDtmNavigationAreaToggleVisibilityMessage(eReason.SwitchedOn, _Bar as IGuiInteractionClient, visible));
            }

            public override IDtmToolBarToggleIdentificationAreaVisibilityItem CreateDtmToolBarToggleIdentificationAreaVisibilityItem()
            {
                return new DtmToolBarSpecialItem(_Bar, "ToggleIdentificationArea", visible => new GuiDtmIdentificationAreaToggleVisibilityMessage(_Bar as IGuiInteractionClient, visible));
            }

            public override IDtmToolBarToggleDisplayAreaImagesVisibilityItem CreateDtmToolBarToggleDisplayAreaImagesVisibilityItem()
            {
                return new DtmToolBarSpecialItem(_Bar, "ToggleDisplayAreaImages", visible => new GuiDtmDisplayAreaToggleImagesVisibilityMessage(_Bar as IGuiInteractionClient, visible));
            }

            public override IDtmToolBarShowHelpItem CreateDtmToolBarShowHelpItem(HelpOrigin helpOrigin)
            {
                // A null toggle marks the item as the help button, and its name carries the help
                // origin.
                return new DtmToolBarSpecialItem(_Bar, "ShowHelp" + helpOrigin, null) { HelpOrigin = helpOrigin };
            }

            public override IGuiBarComboBoxItem CreateEddComboBoxItem(string name, string parameterName)
            {
                // Combo box items always fail with a NotSupportedException naming the item.
                throw new NotSupportedException("Combo box items are not supported by this tool bar: " + name);
            }

            public override IGuiBarButtonItem CreateButtonItem(string name)
            {
                // The name doubles as the text, but TextVisible stays false, so the text shows
                // only when there is no glyph.
                return new GuiBarButtonItem { Name = name, Text = name };
            }

            public override IGuiBarButtonItem CreateButtonItemWithText(string name, string text)
            {
                return new GuiBarButtonItem { Name = name, Text = text, TextVisible = true };
            }
        }

        /// <summary>
        /// A special tool bar button: an area toggle, checked while its area (or the display area's images) is
        /// shown, whose click sends the message that hides or shows it; else the help button, whose click shows
        /// the help as F1 does.
        /// </summary>
        private class DtmToolBarSpecialItem : GuiBarButtonItem, IDtmToolBarToggleNavigationAreaVisibilityItem,
            IDtmToolBarToggleIdentificationAreaVisibilityItem, IDtmToolBarToggleDisplayAreaImagesVisibilityItem, IDtmToolBarShowHelpItem
        {
            private readonly GuiBarControl _Bar;
            private readonly Func<bool, IGuiMessage> _Toggle;

            public DtmToolBarSpecialItem(GuiBarControl bar, string name, Func<bool, IGuiMessage> toggle)
            {
                _Bar = bar;
                _Toggle = toggle;
                Name = name;
                Text = name;
                if (toggle != null)
                {
                    ButtonStyle = GuiBarButtonStyle.Check;
                    // Toggle items start checked, taking their area to be shown.
                    Checked = true;
                }
            }

            public HelpOrigin HelpOrigin { get; set; }

            protected internal override void OnClick()
            {
                IDtmBridge bridge = _Bar.GetDtmBridge();
                // Without a live bridge nothing is sent, but Click is still raised below.
                if (bridge != null && !bridge.IsDisposed)
                {
                    if (_Toggle == null)
                    {
                        bridge.DtmCommandFactory.CreateDtmShowHelpCommand(HelpOrigin, string.Empty).Execute();
                    }
                    else
                    {
                        // The flip comes first, so the message carries the new state: a click on a
                        // checked toggle unchecks it and sends false. The Checked setter also
                        // raises Changed, which refreshes the button.
                        Checked = !Checked;
                        bridge.DtmUserInterface.SendMessage(_Toggle(Checked));
                    }
                }
                base.OnClick();
            }
        }
    }
}
