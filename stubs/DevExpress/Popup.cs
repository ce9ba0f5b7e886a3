// Stand-in for the DevExpress popup windows: a borderless top-most form below its editor, the item list of
// the combo boxes and the text window of the memo-ex editor.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Popup
{
    /// <summary>The drop-down window of a popup editor: sized by CalcFormSize, shown below the editor, closed
    /// when it loses the focus.</summary>
    public class PopupBaseForm : Form
    {
        private readonly PopupBaseEdit _OwnerEdit;
        public PopupBaseForm(PopupBaseEdit ownerEdit)
        {
            _OwnerEdit = ownerEdit;
            FormBorderStyle = FormBorderStyle.None; ShowInTaskbar = false; TopMost = true; StartPosition = FormStartPosition.Manual;
            KeyPreview = true;
        }
        public PopupBaseEdit OwnerEdit { get { return _OwnerEdit; } }
        public RepositoryItemPopupBase Properties { get { return _OwnerEdit.Properties; } }
        public Size CalcFormSize() { return CalcFormSizeCore(); }
        /// <summary>
        /// The height is fixed at 100 pixels in this stub, whatever the content. DevExpress sizes a
        /// popup form from what it shows.
        /// </summary>
        protected virtual Size CalcFormSizeCore() { return new Size(Math.Max(OwnerEdit.Width, Properties.PopupFormWidth), 100); }
        /// <summary>Hands the value chosen in the popup to the editor.</summary>
        protected internal virtual void AcceptValue() { }
        /// <summary>A key the popup handles while open (arrows in a list).</summary>
        protected internal virtual bool ProcessPopupKey(Keys keyData) { return false; }

        protected internal virtual void ShowPopupForm()
        {
            Size size = CalcFormSize();
            Point location = OwnerEdit.PointToScreen(new Point(0, OwnerEdit.Height));
            Rectangle screen = Screen.FromControl(OwnerEdit).WorkingArea;
            if (location.Y + size.Height > screen.Bottom) location.Y = OwnerEdit.PointToScreen(Point.Empty).Y - size.Height;
            Bounds = new Rectangle(location, size);
            Show(OwnerEdit.FindForm());
        }

        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            if (Visible) OwnerEdit.DoClosePopup(PopupCloseMode.Cancel);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape) { OwnerEdit.DoClosePopup(PopupCloseMode.Cancel); return true; }
            if (keyData == Keys.Enter) { OwnerEdit.DoClosePopup(PopupCloseMode.Normal); return true; }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.WindowFrame, ButtonBorderStyle.Solid);
        }
    }

    /// <summary>The popup of the memo-ex editor: the whole text in a multi-line box, taken over on Ctrl+Enter
    /// or OK, dropped on Esc or Cancel.</summary>
    public class PopupMemoExEditForm : PopupBaseForm
    {
        private readonly TextBox _Memo = new TextBox { Multiline = true, AcceptsReturn = true, ScrollBars = ScrollBars.Both };
        public PopupMemoExEditForm(MemoExEdit ownerEdit) : base(ownerEdit)
        {
            Button ok = new Button { Text = "OK", Dock = DockStyle.Right, Width = 60 };
            Button cancel = new Button { Text = "Cancel", Dock = DockStyle.Right, Width = 60 };
            ok.Click += delegate { OwnerEdit.DoClosePopup(PopupCloseMode.Normal); };
            cancel.Click += delegate { OwnerEdit.DoClosePopup(PopupCloseMode.Cancel); };
            Panel bar = new Panel { Dock = DockStyle.Bottom, Height = 26, Padding = new Padding(2) };
            bar.Controls.Add(ok); bar.Controls.Add(cancel);
            _Memo.Dock = DockStyle.Fill;
            Controls.Add(_Memo); Controls.Add(bar);
            Padding = new Padding(1);
        }
        public new RepositoryItemMemoExEdit Properties { get { return (RepositoryItemMemoExEdit)base.Properties; } }
        public TextBox Memo { get { return _Memo; } }
        protected override Size CalcFormSizeCore() { return new Size(Math.Max(OwnerEdit.Width, Properties.PopupFormWidth > 0 ? Properties.PopupFormWidth : 250), 150); }
        protected internal override void ShowPopupForm()
        {
            _Memo.Text = OwnerEdit.Text;
            _Memo.WordWrap = Properties.WordWrap;
            _Memo.ReadOnly = Properties.ReadOnly || Properties.TextEditStyle != TextEditStyles.Standard && Properties.TextEditStyle != TextEditStyles.HideTextEditor;
            base.ShowPopupForm();
            _Memo.Focus();
        }
        protected internal override void AcceptValue() { if (!_Memo.ReadOnly) OwnerEdit.EditValue = _Memo.Text; }
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Enter) return false;
            if (keyData == (Keys.Control | Keys.Enter)) { OwnerEdit.DoClosePopup(PopupCloseMode.Normal); return true; }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }

    /// <summary>The popup of a combo box: the item list.</summary>
    public class PopupListBoxForm : PopupBaseForm
    {
        private PopupListBox _ListBox;
        public PopupListBoxForm(ComboBoxEdit ownerEdit) : base(ownerEdit) { }
        public new ComboBoxEdit OwnerEdit { get { return (ComboBoxEdit)base.OwnerEdit; } }
        public PopupListBox ListBox
        {
            get
            {
                if (_ListBox == null)
                {
                    _ListBox = CreateListBox();
                    _ListBox.Dock = DockStyle.Fill;
                    Controls.Add(_ListBox);
                }
                return _ListBox;
            }
        }
        protected virtual PopupListBox CreateListBox() { return new PopupListBox(this); }

        /// <summary>The widest item (with its image and a scroll bar) and up to DropDownRows rows; a
        /// PopupFormWidth set gives the width.</summary>
        protected override Size CalcFormSizeCore()
        {
            PopupListBox list = ListBox;
            int width = 0;
            for (int i = 0; i < OwnerEdit.Properties.Items.Count; i++) width = Math.Max(width, list.MeasureItemWidth(i));
            width += 2 + SystemInformation.VerticalScrollBarWidth;
            if (Properties.PopupFormWidth > 0) width = Properties.PopupFormWidth;
            int rows = Math.Max(1, Math.Min(Properties.DropDownRows, OwnerEdit.Properties.Items.Count));
            return new Size(width, rows * list.ItemHeight + 2);
        }

        protected internal override void ShowPopupForm()
        {
            ListBox.SelectedIndex = OwnerEdit.SelectedIndex;
            base.ShowPopupForm();
            ListBox.Focus();
        }

        protected internal override void AcceptValue()
        {
            if (_ListBox != null && _ListBox.SelectedIndex >= 0) OwnerEdit.SelectedIndex = _ListBox.SelectedIndex;
        }

        protected internal override bool ProcessPopupKey(Keys keyData)
        {
            return ListBox.MoveSelection(keyData);
        }
    }

    public class PopupImageComboBoxEditListBoxForm : PopupListBoxForm
    {
        public PopupImageComboBoxEditListBoxForm(ImageComboBoxEdit ownerEdit) : base(ownerEdit) { }
        public new ImageComboBoxEdit OwnerEdit { get { return (ImageComboBoxEdit)base.OwnerEdit; } }
        protected override PopupListBox CreateListBox() { return new PopupImageComboBoxEditListBox(this); }
    }

    /// <summary>The item list of a combo popup: draws the items (with their images), follows the mouse and the
    /// arrow keys, and a click takes the item and closes the popup.</summary>
    public class PopupListBox : Control
    {
        private readonly PopupListBoxForm _OwnerForm;
        private readonly VScrollBar _ScrollBar = new VScrollBar { Dock = DockStyle.Right };
        private int _SelectedIndex = -1;
        public PopupListBox(PopupListBoxForm ownerForm)
        {
            _OwnerForm = ownerForm;
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.Selectable, true);
            BackColor = SystemColors.Window;
            _ScrollBar.Scroll += delegate { Invalidate(); };
            Controls.Add(_ScrollBar);
        }
        public ComboBoxEdit OwnerEdit { get { return _OwnerForm.OwnerEdit; } }
        public int ItemHeight { get { return Math.Max(Font.Height + 4, ImageSize.Height + 2); } }
        protected int Count { get { return OwnerEdit.Properties.Items.Count; } }
        protected int TopIndex { get { return _ScrollBar.Visible ? _ScrollBar.Value : 0; } }
        private Size ImageSize
        {
            get { ImageComboBoxEdit edit = OwnerEdit as ImageComboBoxEdit; return edit != null && edit.Properties.SmallImages != null ? edit.Properties.SmallImages.ImageSize : Size.Empty; }
        }

        public int SelectedIndex
        {
            get { return _SelectedIndex; }
            set
            {
                if (_SelectedIndex == value) return;
                _SelectedIndex = value;
                EnsureVisible(value);
                Invalidate();
                OwnerEdit.RaisePopupSelectedIndexChanged();
            }
        }

        internal int MeasureItemWidth(int index)
        {
            Size image = ImageSize;
            return TextRenderer.MeasureText(OwnerEdit.ItemText(OwnerEdit.Properties.Items[index]), Font).Width + (image.Width > 0 ? image.Width + 4 : 0) + 6;
        }

        public int IndexFromPoint(Point p)
        {
            if (!ClientRectangle.Contains(p)) return -1;
            int index = TopIndex + p.Y / ItemHeight;
            return index < Count ? index : -1;
        }

        public Rectangle GetItemRectangle(int index)
        {
            int width = ClientSize.Width - (_ScrollBar.Visible ? _ScrollBar.Width : 0);
            return new Rectangle(0, (index - TopIndex) * ItemHeight, width, ItemHeight);
        }

        private void EnsureVisible(int index)
        {
            if (index < 0 || !_ScrollBar.Visible) return;
            int rows = Math.Max(1, ClientSize.Height / ItemHeight);
            if (index < _ScrollBar.Value) _ScrollBar.Value = index;
            else if (index >= _ScrollBar.Value + rows) _ScrollBar.Value = Math.Min(_ScrollBar.Maximum, index - rows + 1);
        }

        internal bool MoveSelection(Keys key)
        {
            int rows = Math.Max(1, ClientSize.Height / ItemHeight);
            int index = _SelectedIndex;
            switch (key)
            {
                case Keys.Down: index++; break;
                case Keys.Up: index--; break;
                case Keys.PageDown: index += rows; break;
                case Keys.PageUp: index -= rows; break;
                case Keys.Home: index = 0; break;
                case Keys.End: index = Count - 1; break;
                default: return false;
            }
            SelectedIndex = Math.Max(0, Math.Min(Count - 1, index));
            return true;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            int rows = Math.Max(1, ClientSize.Height / ItemHeight);
            _ScrollBar.Visible = Count > rows;
            _ScrollBar.Maximum = Math.Max(0, Count - 1);
            _ScrollBar.LargeChange = rows;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (MoveSelection(e.KeyCode)) e.Handled = true;
            base.OnKeyDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            int index = IndexFromPoint(e.Location);
            if (index >= 0 && e.Button == MouseButtons.None && index != _SelectedIndex) { _SelectedIndex = index; Invalidate(); }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            int index = IndexFromPoint(e.Location);
            if (index < 0 || e.Button != MouseButtons.Left) return;
            SelectedIndex = index;
            OwnerEdit.DoClosePopup(PopupCloseMode.Normal);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (_ScrollBar.Visible) { _ScrollBar.Value = Math.Max(0, Math.Min(_ScrollBar.Maximum - _ScrollBar.LargeChange + 1, _ScrollBar.Value - Math.Sign(e.Delta) * 3)); Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            for (int i = TopIndex; i < Count; i++)
            {
                Rectangle r = GetItemRectangle(i);
                if (r.Top > ClientSize.Height) break;
                DrawItem(e.Graphics, i, r, i == _SelectedIndex);
            }
        }

        /// <summary>Draws one item: its image, then its text.</summary>
        protected virtual void DrawItem(Graphics g, int index, Rectangle bounds, bool selected)
        {
            if (selected) g.FillRectangle(SystemBrushes.Highlight, bounds);
            int x = bounds.X + 3;
            Image image = OwnerEdit.ItemImage(index);
            if (image != null)
            {
                Size s = ImageSize;
                g.DrawImage(image, new Rectangle(x, bounds.Y + (bounds.Height - s.Height) / 2, s.Width, s.Height));
                x += s.Width + 4;
            }
            TextRenderer.DrawText(g, OwnerEdit.ItemText(OwnerEdit.Properties.Items[index]), Font, new Rectangle(x, bounds.Y, bounds.Right - x, bounds.Height),
                selected ? SystemColors.HighlightText : SystemColors.WindowText, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
        }
    }

    public class PopupImageComboBoxEditListBox : PopupListBox
    {
        public PopupImageComboBoxEditListBox(PopupImageComboBoxEditListBoxForm ownerForm) : base(ownerForm) { }
    }
}
