/*
 * Lays out the presentation elements of one EDD menu column in a five-column table: label, status
 * icon, source icon, editor and unit. UpdateContent clears the table, resets the columns to auto
 * size and rebuilds it row by row. It places variables through AddVariable and lets every other
 * element span the whole row, and while doing so it records the widest variable label and editor.
 * A caller can read those maxima from several panels and pass common widths back through
 * IncreaseEddColumnsSize, which fixes the label and editor columns so that the columns line up.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Layout;
using TableLayoutPanel = ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.TableLayoutPanel;
using ColumnStyle = ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.ColumnStyle;
using RowStyle = ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.RowStyle;
using SizeType = ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.SizeType;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls
{
    /// <summary>
    /// One column of an EDD menu: its presentation elements one below the other. A variable takes a
    /// row of five cells (label, status icon, source icon, editor, unit), or with the label over the
    /// editor layout a label row and an editor row; methods, sub-menus, static texts and images take
    /// a whole row. The label and editor columns can be widened to line up with other columns.
    /// </summary>
    public class EddSingleColumnLayoutPanel : TableLayoutPanel, IEddMenuLayout
    {
        /// <summary>
        /// These are column indexes in the five-column grid; the status icon, source icon and unit
        /// sit at 1, 2 and 4.
        /// </summary>
        private const int LabelColumn = 0;
        private const int EditorColumn = 3;
        private const int ColumnCountOfVariable = 5;

        private readonly LayoutController _LayoutController;
        private IEddMenuLayout _ParentLayoutContainer;
        /// <summary>
        /// Both maxima are recomputed on each UpdateContent. They stay 0 before the first call, or
        /// when no variable has that part.
        /// </summary>
        private int _MaxVariableLabelWidth;
        private int _MaxVariableEditorWidth;

        public EddSingleColumnLayoutPanel()
        {
            Text = "EddSingleColumnLayoutPanel";
            // Every column starts auto-sized; IncreaseEddColumnsSize later switches the label and
            // editor columns to absolute widths.
            ColumnCount = ColumnCountOfVariable;
            for (int i = 0; i < ColumnCountOfVariable; i++)
            {
                ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            }
            _LayoutController = new LayoutController(this);
            _LayoutController.IsEmbedded = true;
        }

        public LayoutController LayoutController
        {
            get { return _LayoutController; }
        }

        public bool UseLabelOverEditorLayout { get; set; }

        /// <summary>The widest variable label of this column.</summary>
        public int MaxVariableLabelWidth
        {
            get { return _MaxVariableLabelWidth; }
        }

        /// <summary>The widest variable editor of this column.</summary>
        public int MaxVariableEditorWidth
        {
            get { return _MaxVariableEditorWidth; }
        }

        int IEddMenuLayout.ColumnCount
        {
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

        /// <summary>Widens the label and editor columns to at least the given widths.</summary>
        public void IncreaseEddColumnsSize(int labelWidth, int editorWidth)
        {
            ArrangedElementImpl.SuspendLayout();
            try
            {
                SetMinimumColumnWidth(LabelColumn, labelWidth);
                // With the label over the editor, the editor sits in the label column. Widening
                // the label column therefore covers both, and the editor column is left alone.
                if (!UseLabelOverEditorLayout)
                {
                    SetMinimumColumnWidth(EditorColumn, editorWidth);
                }
            }
            finally
            {
                ArrangedElementImpl.ResumeLayout();
            }
        }

        private void SetMinimumColumnWidth(int column, int width)
        {
            ColumnStyle style = ColumnStyles[column];
            // An auto-sized column counts as width 0, so any positive width switches it to
            // Absolute. For example, at an absolute width of 120, a width of 150 makes it 150 and
            // a width of 100 leaves it at 120. A zero or negative width never changes the style.
            int current = style.SizeType == SizeType.Absolute ? (int)style.Width : 0;
            if (width > current && width > 0)
            {
                style.Width = width;
                style.SizeType = SizeType.Absolute;
            }
        }

        /// <summary>Shows the given presentation elements, one (or two) rows each.</summary>
        public void UpdateContent(ArrayList elements)
        {
            ArrangedElementImpl.SuspendLayout();
            try
            {
                // The loop runs over a copy because removing controls from the live collection
                // while enumerating it would break the enumeration.
                foreach (Control child in new ArrayList(base.Controls))
                {
                    base.Controls.Remove((Control)child);
                }
                for (int i = 0; i < ColumnCountOfVariable; i++)
                {
                    // This drops any widths set by an earlier IncreaseEddColumnsSize, so after new
                    // content the widths must be applied again to stay aligned.
                    ColumnStyles[i].SizeType = SizeType.AutoSize;
                }
                _MaxVariableLabelWidth = 0;
                _MaxVariableEditorWidth = 0;
                int row = 0;
                foreach (object element in elements)
                {
                    IEddVariablePresentationComponent variable = element as IEddVariablePresentationComponent;
                    if (variable != null)
                    {
                        row = AddVariable(variable, row);
                        continue;
                    }
                    Control control = GetElementControl(element);
                    // Elements that yield no control are skipped and take no row.
                    if (control != null)
                    {
                        AddRow(control, 0, row, ColumnCountOfVariable);
                        row++;
                    }
                }
                // An empty element list still leaves one row. Row styles are then added or removed
                // until there is exactly one auto-size style per row.
                RowCount = Math.Max(1, row);
                while (RowStyles.Count < RowCount)
                {
                    RowStyles.Add(new RowStyle(SizeType.AutoSize));
                }
                while (RowStyles.Count > RowCount)
                {
                    RowStyles.RemoveAt(RowStyles.Count - 1);
                }
            }
            finally
            {
                ArrangedElementImpl.ResumeLayout();
            }
        }

        private int AddVariable(IEddVariablePresentationComponent variable, int row)
        {
            Control label = variable.Label as Control;
            Control editor = variable.Editor as Control;
            if (UseLabelOverEditorLayout)
            {
                // In the label-over-editor layout, the label spans all five columns of its own row
                // and the editor goes into column 0 of the next row, beside the icons. For
                // example, starting at row 2 the label takes row 2, the editor takes row 3, and 4
                // is returned.
                AddRow(label, LabelColumn, row++, ColumnCountOfVariable);
                AddRow(variable.StatusIcon as Control, 1, row, 1);
                AddRow(variable.SourceIcon as Control, 2, row, 1);
                AddRow(editor, LabelColumn, row, 1);
            }
            else
            {
                // Side by side, all five parts share one row, so one row is used and row + 1 is
                // returned.
                AddRow(label, LabelColumn, row, 1);
                AddRow(variable.StatusIcon as Control, 1, row, 1);
                AddRow(variable.SourceIcon as Control, 2, row, 1);
                AddRow(editor, EditorColumn, row, 1);
            }
            // In both layouts the unit goes into the same row as the editor.
            AddRow(variable.Unit as Control, 4, row, 1);
            if (label != null)
            {
                // Parts that are missing are skipped by AddRow and do not count toward the maxima.
                _MaxVariableLabelWidth = Math.Max(_MaxVariableLabelWidth, PreferredWidth(label));
            }
            if (editor != null)
            {
                _MaxVariableEditorWidth = Math.Max(_MaxVariableEditorWidth, PreferredWidth(editor));
            }
            return row + 1;
        }

        private static int PreferredWidth(Control control)
        {
            ArrangedElement element = ArrangedElement.FromControl(control);
            // The width includes the arranged element's horizontal margin. A control without an
            // arranged element is measured by PreferredSize with no margin.
            Size size = element != null ? element.GetPreferredSize(Size.Empty) : control.PreferredSize;
            GuiPadding margin = element != null ? element.Margin : GuiPadding.Empty;
            return size.Width + margin.Horizontal;
        }

        private void AddRow(Control control, int column, int row, int columnSpan)
        {
            // A missing part leaves its cell empty instead of failing.
            if (control == null)
            {
                return;
            }
            Controls.Add(control, column, row);
            if (columnSpan > 1)
            {
                SetColumnSpan(control, columnSpan);
            }
        }

        /// <summary>The control a (non-variable) presentation element shows.</summary>
        private static Control GetElementControl(object element)
        {
            if (element is IEddMenuPresentationComponent)
            {
                return ((IEddMenuPresentationComponent)element).MenuControl as Control;
            }
            if (element is IEddMethodPresentationComponent)
            {
                return ((IEddMethodPresentationComponent)element).Button as Control;
            }
            if (element is IEddStaticTextPresentationComponent)
            {
                return ((IEddStaticTextPresentationComponent)element).StaticText as Control;
            }
            if (element is IEddImagePresentationComponent)
            {
                return ((IEddImagePresentationComponent)element).Image as Control;
            }
            if (element is IEddChartPresentationComponent)
            {
                return ((IEddChartPresentationComponent)element).Chart as Control;
            }
            // Anything else is placed as it is if it is itself a Control; otherwise null is
            // returned and the caller skips it.
            return element as Control;
        }
    }
}
