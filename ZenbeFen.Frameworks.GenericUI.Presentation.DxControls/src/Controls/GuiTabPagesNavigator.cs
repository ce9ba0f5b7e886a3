/*
 * A bottom-docked, auto-sizing strip whose "<" and ">" buttons move the selection of a bound tab
 * control one page back or forward. Bind hooks the tab control's selection-changed and page added
 * and removed events. Each of these events, and each Bind, recomputes which buttons are enabled.
 * Everything works only when the bound object is a TabControl; otherwise the buttons stay disabled
 * and clicks do nothing. Dispose binds null, which unhooks the handlers.
 */
using System;
using System.Windows.Forms;
using TableLayoutPanel = ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.TableLayoutPanel;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls
{
    /// <summary>
    /// Steps through the pages of a tab control: a previous and a next button below it, each enabled
    /// while there is a page in its direction.
    /// </summary>
    public sealed class GuiTabPagesNavigator : TableLayoutPanel, IGuiTabControlPagesNavigator
    {
        private readonly GuiButton _Previous = new GuiButton();
        private readonly GuiButton _Next = new GuiButton();
        /// <summary>
        /// The bound tab control, null until Bind and again after Dispose.
        /// </summary>
        private IGuiTabControl _TabControl;

        public GuiTabPagesNavigator()
        {
            // Layout is suspended so the style and child settings below are not laid out one by
            // one.
            ArrangedElementImpl.SuspendLayout();
            Dock = DockStyle.Bottom;
            ArrangedElementImpl.AutoSize = true;
            AutoSizeMode = GuiAutoSizeMode.GrowAndShrink;
            ColumnCount = 3;
            RowCount = 1;
            // Column 0 takes all spare width at 100 percent, which pushes the two auto-sized
            // button columns to the right edge.
            ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            RowStyles.Add(new RowStyle(SizeType.AutoSize));
            _Previous.Text = "<";
            _Next.Text = ">";
            _Previous.Click += delegate { Step(-1); };
            _Next.Click += delegate { Step(1); };
            Controls.Add(_Previous, 1, 0);
            Controls.Add(_Next, 2, 0);
            // No tab control is bound yet, so both buttons start disabled.
            UpdateButtons();
            ArrangedElementImpl.ResumeLayout();
        }

        public void Initialize(IDtmBridge dtmBridge)
        {
        }

        public void Bind(IGuiTabControl tabControl)
        {
            // Handlers come off the previous tab control first, so rebinding never leaves the
            // navigator subscribed twice or still listening to an old control.
            TabControl current = _TabControl as TabControl;
            if (current != null)
            {
                current.SelectedIndexChanged -= OnSelectedPageChanged;
                current.ControlAdded -= OnPagesChanged;
                current.ControlRemoved -= OnPagesChanged;
            }
            _TabControl = tabControl;
            // A tab control that is not a TabControl is stored but gets no handlers.
            TabControl bound = tabControl as TabControl;
            if (bound != null)
            {
                bound.SelectedIndexChanged += OnSelectedPageChanged;
                bound.ControlAdded += OnPagesChanged;
                bound.ControlRemoved += OnPagesChanged;
            }
            // Recomputed right away because the newly bound control may already have a selection.
            UpdateButtons();
        }

        public void JumpToFirstPage()
        {
            TabControl tabControl = _TabControl as TabControl;
            // With no pages there is nothing to select; otherwise the button states follow through
            // the SelectedIndexChanged handler.
            if (tabControl != null && tabControl.TabCount > 0)
            {
                tabControl.SelectedIndex = 0;
            }
        }

        private void Step(int direction)
        {
            TabControl tabControl = _TabControl as TabControl;
            if (tabControl == null)
            {
                return;
            }
            // Example: SelectedIndex 0 with direction -1 gives -1, which is outside the range, so
            // nothing changes; stepping past the last page is ignored the same way.
            int index = tabControl.SelectedIndex + direction;
            if (index >= 0 && index < tabControl.TabCount)
            {
                tabControl.SelectedIndex = index;
            }
        }

        private void OnSelectedPageChanged(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        private void OnPagesChanged(object sender, ControlEventArgs e)
        {
            // Adding or removing a page changes TabCount, and with it whether ">" can be enabled.
            UpdateButtons();
        }

        private void UpdateButtons()
        {
            TabControl tabControl = _TabControl as TabControl;
            // -1 stands for "no tab control"; the tab control's own -1 for "no selection" is
            // handled the same way.
            int index = tabControl != null ? tabControl.SelectedIndex : -1;
            _Previous.Enabled = tabControl != null && index > 0;
            // Example: TabCount 3 and SelectedIndex 2 enable "<" because 2 > 0, and disable ">"
            // because 2 is not below 2. A single page at index 0 disables both buttons.
            _Next.Enabled = tabControl != null && index >= 0 && index < tabControl.TabCount - 1;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unhooks this navigator from the tab control's events, so the tab control no
                // longer calls into disposed buttons or keeps the navigator reachable.
                Bind(null);
            }
            base.Dispose(disposing);
        }
    }
}
