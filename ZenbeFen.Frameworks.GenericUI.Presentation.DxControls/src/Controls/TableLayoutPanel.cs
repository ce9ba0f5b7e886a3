/*
 * Implements a grid layout for a panel. Row and column styles, and each child's cell and spans,
 * are stored on the TableLayoutPanel. Any change to them calls LayoutTransaction.DoLayout on the
 * panel's arranged element. TableLayout, the panel's layout engine, then works in three steps. It
 * assigns unplaced visible children to free cells. It sizes the columns, then the rows, from fixed
 * sizes, the children's preferred sizes and percentages. Finally it places each child in its cell
 * by dock and anchor, or sums the track sizes to report a preferred size.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Internal;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Layout;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls
{
    public enum SizeType
    {
        AutoSize,
        Absolute,
        Percent,
    }

    /// <summary>How a row or column of a table is sized.</summary>
    public class TableLayoutStyle
    {
        /// <summary>
        /// Kept apart from Width/Height so that ColumnStyle and RowStyle share one storage and one
        /// change notification.
        /// </summary>
        private SizeType _SizeType;
        private float _Size;
        /// <summary>
        /// Set by TableLayoutStyleCollection.Add and cleared by RemoveAt; while it is null,
        /// changing the style triggers no layout.
        /// </summary>
        internal TableLayoutPanel Owner;

        protected TableLayoutStyle(SizeType sizeType, float size)
        {
            _SizeType = sizeType;
            _Size = size;
        }

        public SizeType SizeType
        {
            get { return _SizeType; }
            set { _SizeType = value; OnChanged(); }
        }

        /// <summary>
        /// Internal so that callers use Width or Height; for an Absolute style it is the pixel
        /// size, for Percent it is the share weighed against the other percent tracks.
        /// </summary>
        internal float Size
        {
            get { return _Size; }
            set { _Size = value; OnChanged(); }
        }

        /// <summary>
        /// Lays out the owning panel again so that a changed style takes effect at once; a style
        /// not in any collection changes silently.
        /// </summary>
        private void OnChanged()
        {
            if (Owner != null)
            {
                LayoutTransaction.DoLayout(Owner.ArrangedElementImpl, Owner.ArrangedElementImpl, PropertyNames.Style);
            }
        }
    }

    public class ColumnStyle : TableLayoutStyle
    {
        public ColumnStyle() : base(SizeType.AutoSize, 0) { }
        public ColumnStyle(SizeType sizeType) : base(sizeType, 0) { }
        public ColumnStyle(SizeType sizeType, float width) : base(sizeType, width) { }

        public float Width
        {
            get { return Size; }
            set { Size = value; }
        }
    }

    public class RowStyle : TableLayoutStyle
    {
        public RowStyle() : base(SizeType.AutoSize, 0) { }
        public RowStyle(SizeType sizeType) : base(sizeType, 0) { }
        public RowStyle(SizeType sizeType, float height) : base(sizeType, height) { }

        public float Height
        {
            get { return Size; }
            set { Size = value; }
        }
    }

    /// <summary>The row or column styles of a table.</summary>
    public class TableLayoutStyleCollection<T> : IEnumerable where T : TableLayoutStyle
    {
        /// <summary>
        /// The index in this list is the column or row index; tracks beyond Count are treated as
        /// AutoSize with size 0.
        /// </summary>
        private readonly List<T> _Styles = new List<T>();
        private readonly TableLayoutPanel _Owner;

        internal TableLayoutStyleCollection(TableLayoutPanel owner)
        {
            _Owner = owner;
        }

        public int Count { get { return _Styles.Count; } }
        public T this[int index] { get { return _Styles[index]; } }

        /// <summary>
        /// Attaches the style to the panel before storing it, so later changes to the style
        /// relayout that panel; returns the new style's index.
        /// </summary>
        public int Add(T style)
        {
            style.Owner = _Owner;
            _Styles.Add(style);
            _Owner.OnStylesChanged();
            return _Styles.Count - 1;
        }

        public void RemoveAt(int index)
        {
            _Styles[index].Owner = null;
            _Styles.RemoveAt(index);
            _Owner.OnStylesChanged();
        }

        public void Clear()
        {
            _Styles.Clear();
            _Owner.OnStylesChanged();
        }

        public IEnumerator GetEnumerator() { return _Styles.GetEnumerator(); }
    }

    /// <summary>
    /// A panel arranging its children in a grid of rows and columns (sized by their styles: auto
    /// sized to their content, absolute, or a percentage of the space left); a child takes a cell
    /// and may span several columns and rows.
    /// </summary>
    public class TableLayoutPanel : GuiPanel
    {
        private int _ColumnCount;
        private int _RowCount;
        private readonly TableLayoutStyleCollection<ColumnStyle> _ColumnStyles;
        private readonly TableLayoutStyleCollection<RowStyle> _RowStyles;
        /// <summary>
        /// Maps a child to its cell as a Rectangle: X is the column, Y the row, Width the column
        /// span and Height the row span; children without an entry are placed automatically.
        /// </summary>
        private readonly Dictionary<Control, Rectangle> _Cells = new Dictionary<Control, Rectangle>();

        /// <summary>
        /// The style collections are assigned here, after the base constructor has run, so layout
        /// requests made during base construction find them null and are ignored (see
        /// OnStylesChanged and TableLayout.Layout).
        /// </summary>
        public TableLayoutPanel()
        {
            _ColumnStyles = new TableLayoutStyleCollection<ColumnStyle>(this);
            _RowStyles = new TableLayoutStyleCollection<RowStyle>(this);
        }

        /// <summary>Layout element of a table: its engine is the table layout.</summary>
        public class GuiTableLayoutPanelArrangedElement : GuiPanelArrangedElement
        {
            public GuiTableLayoutPanelArrangedElement(TableLayoutPanel control)
                : base(control)
            {
            }

            public override LayoutEngine LayoutEngine
            {
                get { return TableLayout.Instance; }
            }
        }

        /// <summary>The child collection of a table: a child may be added into a given cell.</summary>
        public class TableLayoutControlCollection : Control.ControlCollection
        {
            private readonly TableLayoutPanel _Owner;

            public TableLayoutControlCollection(TableLayoutPanel owner)
                : base(owner)
            {
                _Owner = owner;
            }

            /// <summary>
            /// Stores the cell before the child joins the collection, so the child already has its
            /// position when it is added.
            /// </summary>
            public virtual void Add(Control control, int column, int row)
            {
                _Owner.SetCell(control, column, row);
                Add(control);
            }

            /// <summary>
            /// Drops the stored cell as well, so a control added again later starts without a
            /// position and is placed automatically.
            /// </summary>
            public override void Remove(Control value)
            {
                _Owner._Cells.Remove(value);
                base.Remove(value);
            }
        }

        protected override ArrangedElement CreateArrangedElement()
        {
            return new GuiTableLayoutPanelArrangedElement(this);
        }

        /// <summary>
        /// Makes base.Controls a TableLayoutControlCollection, which is what lets the Controls
        /// property below cast it.
        /// </summary>
        protected override Control.ControlCollection CreateControlsInstance()
        {
            return new TableLayoutControlCollection(this);
        }

        public new TableLayoutControlCollection Controls
        {
            get { return (TableLayoutControlCollection)base.Controls; }
        }

        /// <summary>
        /// Setting the count only requests a layout; the grid used for layout is never smaller than
        /// the number of styles or than the cells the children reach.
        /// </summary>
        public int ColumnCount
        {
            get { return _ColumnCount; }
            set { _ColumnCount = value; OnStylesChanged(); }
        }

        public int RowCount
        {
            get { return _RowCount; }
            set { _RowCount = value; OnStylesChanged(); }
        }

        public TableLayoutStyleCollection<ColumnStyle> ColumnStyles { get { return _ColumnStyles; } }
        public TableLayoutStyleCollection<RowStyle> RowStyles { get { return _RowStyles; } }

        public GuiAutoSizeMode AutoSizeMode
        {
            get { return ArrangedElementImpl.AutoSizeMode; }
            set { ArrangedElementImpl.AutoSizeMode = value; }
        }

        protected override Size DefaultSize
        {
            get { return new Size(200, 100); }
        }

        /// <summary>
        /// During base construction the style collections are still null; returning then keeps the
        /// first layout from running on a half-built panel.
        /// </summary>
        internal void OnStylesChanged()
        {
            if (_ColumnStyles == null || _RowStyles == null)
            {
                return;
            }
            LayoutTransaction.DoLayout(ArrangedElementImpl, ArrangedElementImpl, PropertyNames.Style);
        }

        /// <summary>
        /// Keeps any spans already set for the control and only moves it; a new control gets span 1
        /// by 1.
        /// </summary>
        private void SetCell(Control control, int column, int row)
        {
            Rectangle cell;
            int columnSpan = 1, rowSpan = 1;
            if (_Cells.TryGetValue(control, out cell))
            {
                columnSpan = cell.Width;
                rowSpan = cell.Height;
            }
            _Cells[control] = new Rectangle(column, row, columnSpan, rowSpan);
        }

        /// <summary>The cell of a child: column, row, column span and row span.</summary>
        internal Rectangle GetCell(Control control)
        {
            Rectangle cell;
            // For a control with no stored cell, the result (-1,-1,1,1) marks it for automatic
            // placement by TableLayout.Assign.
            return _Cells.TryGetValue(control, out cell) ? cell : new Rectangle(-1, -1, 1, 1);
        }

        public int GetColumn(Control control) { return GetCell(control).X; }
        public int GetRow(Control control) { return GetCell(control).Y; }
        public int GetColumnSpan(Control control) { return GetCell(control).Width; }
        public int GetRowSpan(Control control) { return GetCell(control).Height; }

        /// <summary>
        /// Spans below 1 are raised to 1. For a child with no cell yet this stores (-1,-1,value,1),
        /// so the child keeps automatic placement but now spans columns.
        /// </summary>
        public void SetColumnSpan(Control control, int value)
        {
            Rectangle cell = GetCell(control);
            _Cells[control] = new Rectangle(cell.X, cell.Y, Math.Max(1, value), cell.Height);
            OnStylesChanged();
        }

        public void SetRowSpan(Control control, int value)
        {
            Rectangle cell = GetCell(control);
            _Cells[control] = new Rectangle(cell.X, cell.Y, cell.Width, Math.Max(1, value));
            OnStylesChanged();
        }

        public void SetCellPosition(Control control, int column, int row)
        {
            SetCell(control, column, row);
            OnStylesChanged();
        }

        /// <summary>
        /// Compares only each child's stored starting cell, so a child reached through a span, or
        /// one placed automatically, is not returned.
        /// </summary>
        public Control GetControlFromPosition(int column, int row)
        {
            foreach (Control child in base.Controls)
            {
                Rectangle cell = GetCell(child);
                if (cell.X == column && cell.Y == row)
                {
                    return child;
                }
            }
            return null;
        }

        /// <summary>
        /// Columns past the defined styles default to AutoSize with size 0, so ColumnCount may
        /// exceed ColumnStyles.Count.
        /// </summary>
        internal SizeType GetColumnSizeType(int column, out float size)
        {
            size = column < _ColumnStyles.Count ? _ColumnStyles[column].Width : 0;
            return column < _ColumnStyles.Count ? _ColumnStyles[column].SizeType : SizeType.AutoSize;
        }

        internal SizeType GetRowSizeType(int row, out float size)
        {
            size = row < _RowStyles.Count ? _RowStyles[row].Height : 0;
            return row < _RowStyles.Count ? _RowStyles[row].SizeType : SizeType.AutoSize;
        }
    }

    /// <summary>
    /// The layout of a TableLayoutPanel: absolute columns (rows) take their size, auto sized ones
    /// the largest preferred size (with margins) of the children they hold, spanning children
    /// widening the last one they span, and percent ones share the space left. A child fills its
    /// cell when it is docked Fill or anchored to both opposite edges, is centred when not anchored
    /// on an axis, and else sits at the anchored edges.
    /// </summary>
    internal class TableLayout : LayoutEngine
    {
        public static readonly TableLayout Instance = new TableLayout();

        /// <summary>
        /// Columns and Rows hold the pixel size of each track; Cells holds the final cell of each
        /// visible child, including the children placed automatically.
        /// </summary>
        private class Grid
        {
            public int[] Columns;
            public int[] Rows;
            public List<KeyValuePair<Control, Rectangle>> Cells = new List<KeyValuePair<Control, Rectangle>>();
        }

        /// <summary>Places children without a cell into the first free cells, row by row.</summary>
        private static Grid Assign(TableLayoutPanel table)
        {
            Grid grid = new Grid();
            // The grid has at least one column and one row, and at least as many as
            // ColumnCount/RowCount or the defined styles; children placed beyond these widen it
            // below.
            int columns = Math.Max(1, Math.Max(table.ColumnCount, table.ColumnStyles.Count));
            int rows = Math.Max(1, Math.Max(table.RowCount, table.RowStyles.Count));
            HashSet<Point> used = new HashSet<Point>();
            List<Control> free = new List<Control>();
            foreach (Control child in table.Controls)
            {
                if (!child.Visible)
                {
                    continue;
                }
                Rectangle cell = table.GetCell(child);
                // A negative column or row means no cell was stored, so the child waits for the
                // automatic placement below.
                if (cell.X < 0 || cell.Y < 0)
                {
                    free.Add(child);
                    continue;
                }
                grid.Cells.Add(new KeyValuePair<Control, Rectangle>(child, cell));
                // Marks every cell the child covers, spans included, so that no automatically
                // placed child lands inside it.
                for (int c = cell.X; c < cell.Right; c++)
                    for (int r = cell.Y; r < cell.Bottom; r++)
                        used.Add(new Point(c, r));
                columns = Math.Max(columns, cell.Right);
                rows = Math.Max(rows, cell.Bottom);
            }
            int next = 0;
            // Walks the cells row by row with a running index, so each unplaced child takes the
            // next free cell after the previous one; with 3 columns, index 4 is column 1, row 1.
            foreach (Control child in free)
            {
                while (used.Contains(new Point(next % columns, next / columns)))
                {
                    next++;
                }
                Rectangle cell = table.GetCell(child);
                // The span is cut to the column count so the child fits in one row; only its
                // top-left cell is marked as used.
                Rectangle placed = new Rectangle(next % columns, next / columns, Math.Min(cell.Width, columns), cell.Height);
                used.Add(placed.Location);
                grid.Cells.Add(new KeyValuePair<Control, Rectangle>(child, placed));
                rows = Math.Max(rows, placed.Bottom);
            }
            grid.Columns = new int[columns];
            grid.Rows = new int[rows];
            return grid;
        }

        /// <summary>
        /// Measures a child's preferred size through its arranged element, falling back to its
        /// current Size, and adds its margin so the result is the space the child needs in a cell.
        /// </summary>
        private static Size ChildSize(Control child, Size proposed)
        {
            ArrangedElement element = ArrangedElement.FromControl(child);
            Size size = element != null ? DefaultLayout.GetElementSize(element, proposed) : child.Size;
            GuiPadding margin = element != null ? element.Margin : GuiPadding.Empty;
            return size + margin.Size;
        }

        /// <summary>Sizes the columns (horizontal) or rows: fixed and auto first, then spans, then percent
        /// ones sharing what is left of the available length (none when measuring).</summary>
        private static void SizeTracks(TableLayoutPanel table, Grid grid, bool horizontal, int available)
        {
            int[] tracks = horizontal ? grid.Columns : grid.Rows;
            float totalPercent = 0;
            // Absolute tracks start at their fixed size (the fraction truncated); all others start
            // at 0 and grow from their content.
            bool[] percent = new bool[tracks.Length];
            for (int i = 0; i < tracks.Length; i++)
            {
                float size;
                SizeType type = horizontal ? table.GetColumnSizeType(i, out size) : table.GetRowSizeType(i, out size);
                tracks[i] = type == SizeType.Absolute ? (int)size : 0;
                if (type == SizeType.Percent)
                {
                    percent[i] = true;
                    totalPercent += size;
                }
            }
            // Pass 1 sizes tracks from children spanning one track; pass 2 handles spanning
            // children, so that they only add what the single-track children have not already
            // provided.
            foreach (int pass in new[] { 1, 2 })
            {
                foreach (KeyValuePair<Control, Rectangle> entry in grid.Cells)
                {
                    Rectangle cell = entry.Value;
                    int start = horizontal ? cell.X : cell.Y;
                    // Spans past the last track are cut off, so a child near the edge is measured
                    // against the tracks it can actually reach.
                    int span = Math.Min(horizontal ? cell.Width : cell.Height, tracks.Length - start);
                    if ((pass == 1) != (span == 1))
                    {
                        continue;
                    }
                    // Measured with an empty proposed size, giving the child's unconstrained
                    // preferred size.
                    Size childSize = ChildSize(entry.Key, Size.Empty);
                    int need = horizontal ? childSize.Width : childSize.Height;
                    int have = 0;
                    int last = -1;
                    for (int i = start; i < start + span; i++)
                    {
                        have += tracks[i];
                        float size;
                        SizeType type = horizontal ? table.GetColumnSizeType(i, out size) : table.GetRowSizeType(i, out size);
                        if (type != SizeType.Absolute)
                        {
                            last = i;
                        }
                    }
                    // Only the shortfall is added, and only to the last non-Absolute track in the
                    // span. Example: a child needing 150 across tracks of 40 (Absolute) and 60
                    // (AutoSize) makes the second track 110. If every spanned track is Absolute,
                    // nothing grows.
                    if (need > have && last >= 0)
                    {
                        tracks[last] += need - have;
                    }
                }
            }
            // When measuring, available is 0, so percent tracks keep only the size their content
            // needs.
            if (available > 0 && totalPercent > 0)
            {
                int used = 0;
                for (int i = 0; i < tracks.Length; i++)
                {
                    if (!percent[i]) used += tracks[i];
                }
                // Left is what the non-percent tracks leave over. Example: 300 available, an
                // Absolute 100 track, and percent tracks of 25 and 75 give left = 200, so the
                // percent tracks get 50 and 150, unless their content already needs more.
                int left = Math.Max(0, available - used);
                for (int i = 0; i < tracks.Length; i++)
                {
                    if (percent[i])
                    {
                        float size;
                        if (horizontal) table.GetColumnSizeType(i, out size); else table.GetRowSizeType(i, out size);
                        tracks[i] = Math.Max(tracks[i], (int)(left * size / totalPercent));
                    }
                }
            }
        }

        public override bool Layout(object container, LayoutEventArgs layoutEventArgs)
        {
            ArrangedElement element = (ArrangedElement)container;
            TableLayoutPanel table = (TableLayoutPanel)element.Control;
            // A layout requested while the panel is still being constructed does nothing.
            if (table.ColumnStyles == null)
            {
                // Still in construction.
                return false;
            }
            Rectangle area = LayoutUtils.DeflateRect(table.DisplayRectangle, element.Padding);
            Grid grid = Assign(table);
            SizeTracks(table, grid, true, area.Width);
            SizeTracks(table, grid, false, area.Height);
            foreach (KeyValuePair<Control, Rectangle> entry in grid.Cells)
            {
                Control child = entry.Key;
                Rectangle cell = entry.Value;
                int x = area.X, y = area.Y, width = 0, height = 0;
                // A cell's origin is the sum of the track sizes before it, counted from the padded
                // display area.
                for (int i = 0; i < cell.X; i++) x += grid.Columns[i];
                for (int i = 0; i < cell.Y; i++) y += grid.Rows[i];
                // The width of a spanning cell is the sum of the tracks it covers, stopping at the
                // last track.
                for (int i = cell.X; i < Math.Min(cell.Right, grid.Columns.Length); i++) width += grid.Columns[i];
                for (int i = cell.Y; i < Math.Min(cell.Bottom, grid.Rows.Length); i++) height += grid.Rows[i];
                ArrangedElement childElement = ArrangedElement.FromControl(child);
                GuiPadding margin = childElement != null ? childElement.Margin : GuiPadding.Empty;
                Rectangle space = LayoutUtils.DeflateRect(new Rectangle(x, y, width, height), margin);
                // The child's preferred size within the space left after its margin, with the
                // margin removed again and the result clipped to that space.
                Size size = LayoutUtils.IntersectSizes(ChildSize(child, space.Size) - margin.Size, space.Size);
                AnchorStyles anchor = childElement != null ? DefaultLayout.GetAnchor(childElement) : child.Anchor;
                // Dock Fill, Top and Bottom, or anchoring to both Left and Right, stretch the
                // child across its cell's width; the check below does the same for height.
                if (child.Dock == DockStyle.Fill || child.Dock == DockStyle.Top || child.Dock == DockStyle.Bottom
                    || (anchor & (AnchorStyles.Left | AnchorStyles.Right)) == (AnchorStyles.Left | AnchorStyles.Right))
                {
                    size.Width = space.Width;
                }
                if (child.Dock == DockStyle.Fill || child.Dock == DockStyle.Left || child.Dock == DockStyle.Right
                    || (anchor & (AnchorStyles.Top | AnchorStyles.Bottom)) == (AnchorStyles.Top | AnchorStyles.Bottom))
                {
                    size.Height = space.Height;
                }
                // A docked child, or one anchored Left, starts at the cell's left edge; one
                // anchored only Right is aligned to the right; one with no horizontal anchor is
                // centred. Example: a 40-pixel child in a 100-pixel space starts 30 pixels in.
                int left = (anchor & AnchorStyles.Left) != 0 || child.Dock != DockStyle.None ? space.X
                    : (anchor & AnchorStyles.Right) != 0 ? space.Right - size.Width : space.X + (space.Width - size.Width) / 2;
                int top = (anchor & AnchorStyles.Top) != 0 || child.Dock != DockStyle.None ? space.Y
                    : (anchor & AnchorStyles.Bottom) != 0 ? space.Bottom - size.Height : space.Y + (space.Height - size.Height) / 2;
                Rectangle bounds = new Rectangle(left, top, size.Width, size.Height);
                // SetBounds is skipped when the child already has these bounds.
                if (child.Bounds != bounds)
                {
                    if (childElement != null)
                    {
                        childElement.SetBounds(bounds, BoundsSpecified.None);
                    }
                    else
                    {
                        child.Bounds = bounds;
                    }
                }
            }
            return element.AutoSize;
        }

        /// <summary>
        /// Measures with no available length, so percent tracks contribute only their content
        /// sizes. To the summed track sizes it adds the panel's padding, its border (Size minus
        /// ClientSize) and any client area outside the display rectangle.
        /// </summary>
        public override Size GetPreferredSize(IArrangedElement container, Size proposedConstraints)
        {
            ArrangedElement element = (ArrangedElement)container;
            TableLayoutPanel table = (TableLayoutPanel)element.Control;
            if (table.ColumnStyles == null)
            {
                return Size.Empty;
            }
            Grid grid = Assign(table);
            SizeTracks(table, grid, true, 0);
            SizeTracks(table, grid, false, 0);
            int width = 0, height = 0;
            foreach (int w in grid.Columns) width += w;
            foreach (int h in grid.Rows) height += h;
            Size border = table.Size - table.ClientSize;
            Size nonDisplay = table.ClientSize - table.DisplayRectangle.Size;
            return new Size(width, height) + element.Padding.Size + border + new Size(Math.Max(0, nonDisplay.Width), Math.Max(0, nonDisplay.Height));
        }
    }
}
