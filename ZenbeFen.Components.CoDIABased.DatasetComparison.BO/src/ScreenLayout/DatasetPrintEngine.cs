/*
 * Turns a comparison tree into printable pages in two stages. StartPrint first copies the tree
 * into a DataSet of four tables (root menu, menus, parameters, labels), linked by integer ids. It
 * then flattens those tables into rows of one cell (bold headings) or four cells (parameter rows).
 * PrintNextPage draws as many rows as fit within the page margins and remembers where it stopped,
 * so the printing framework calls it repeatedly until hasNextPage is false. The fonts and the
 * DataSet are created by StartPrint and held until Dispose.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Localization;
using ZenbeFen.Components.CoDIABased.DatasetComparison.BO.PrintEngine;
using ZenbeFen.Components.CoDIABased.DatasetComparison.Filter;
using ZenbeFen.Components.CoDIABased.DatasetComparison.Service;
using ZenbeFen.Components.CoDIABased.DatasetComparison.Service.ComparisonTree;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.BO.ScreenLayout
{
    /// <summary>
    /// Prints a comparison result as a table, page by page: a title with the two data sets (each with
    /// its device tag where it has one), then per menu its path and, per parameter, its label, both
    /// values and whether they are equal. The result is first put into the print data set (the tables
    /// of TableNames: root menu, menus, parameters and the labels), which the pages are drawn from.
    /// With "only differences" the parameters whose values are equal are left out, as on screen.
    /// </summary>
    internal class DatasetPrintEngine : IDisposable
    {
        private const float LineHeightFactor = 1.4f;

        private readonly IResourceManager _ResourceManager;
        /// <summary>
        /// Built by StartPrint and also exposed through PrintData; it is released by Dispose.
        /// </summary>
        private DataSet _PrintData;
        /// <summary>
        /// Each entry is one printed line: one cell for a heading, four cells for a parameter row.
        /// </summary>
        private List<string[]> _Lines;
        /// <summary>
        /// Index of the first line not yet printed; it carries over from one PrintNextPage call to
        /// the next.
        /// </summary>
        private int _NextLine;
        private Font _Font;
        private Font _BoldFont;

        internal DatasetPrintEngine(IResourceManager resourceManager)
        {
            _ResourceManager = resourceManager;
        }

        internal DataSet PrintData
        {
            get { return _PrintData; }
        }

        /// <summary>
        /// Must be called before PrintNextPage. It builds the data, flattens it into lines, rewinds
        /// to the first line and creates the fonts used by every page.
        /// </summary>
        internal void StartPrint(bool landscape, ComparisonTreeContainer comparisonTree, bool onlyDifferences)
        {
            DbC.RequireParameterNotNull(this, comparisonTree);
            _PrintData = CreatePrintData(comparisonTree, onlyDifferences);
            _Lines = CreateLines(_PrintData);
            _NextLine = 0;
            _Font = new Font(FontFamily.GenericSansSerif, 9f);
            _BoldFont = new Font(_Font, FontStyle.Bold);
        }

        /// <summary>Draws the next page into the page's graphics, within its margins.</summary>
        internal void PrintNextPage(PrintPageEventArgs printContext, out bool hasNextPage)
        {
            DbC.RequireParameterNotNull(this, printContext);
            DbC.RequireMemberNotNull(this, _Lines);
            Graphics graphics = printContext.Graphics;
            Rectangle bounds = printContext.MarginBounds;
            // Line height is computed per page from the page's own Graphics, so it follows that
            // device's resolution.
            float lineHeight = _Font.GetHeight(graphics) * LineHeightFactor;
            // Column start positions as fractions of the margin width: label 0–45%, first value
            // 45–65%, second value 65–85%, parity 85–100%.
            float[] columns = { 0f, 0.45f, 0.65f, 0.85f };
            float y = bounds.Top;
            // A line is drawn only if it fits completely. With a top of 100, a bottom of 1000 and
            // a line height of 16.8, the page takes 53 lines, because a 54th would end at 1007.2.
            while (_NextLine < _Lines.Count && y + lineHeight <= bounds.Bottom)
            {
                string[] line = _Lines[_NextLine++];
                // Single-cell lines are the headings (the root label, the legend and the menu
                // paths), so they are drawn bold.
                Font font = line.Length == 1 ? _BoldFont : _Font;
                for (int column = 0; column < line.Length; column++)
                {
                    float left = bounds.Left + columns[column] * bounds.Width;
                    // Each cell reaches to the start of the next column, and the last cell reaches
                    // the right margin. With a width of 600, cell 1 starts at 270 and is 120 wide.
                    float width = (column + 1 < columns.Length ? columns[column + 1] * bounds.Width : bounds.Width) - columns[column] * bounds.Width;
                    // Headings use the whole margin width instead of the first column's 45%.
                    if (line.Length == 1) width = bounds.Width;
                    graphics.DrawString(line[column], font, Brushes.Black, new RectangleF(left, y, width, lineHeight));
                }
                y += lineHeight;
            }
            // Both the out value and HasMorePages tell the caller whether lines remain for another
            // page.
            hasNextPage = _NextLine < _Lines.Count;
            printContext.HasMorePages = hasNextPage;
        }

        public void Dispose()
        {
            // After Dispose the fields are null, so PrintNextPage fails its contract check until
            // StartPrint is called again.
            if (_Font != null) _Font.Dispose();
            if (_BoldFont != null) _BoldFont.Dispose();
            if (_PrintData != null) _PrintData.Dispose();
            _Font = null;
            _BoldFont = null;
            _PrintData = null;
            _Lines = null;
        }

        /// <summary>
        /// Root menu id is 0. Menus and parameters draw ids from one counter starting at 1, in
        /// depth-first tree order, so ids are unique across both tables and each menu's id is
        /// smaller than those of its descendants.
        /// </summary>
        private static DataSet CreatePrintData(ComparisonTreeContainer comparisonTree, bool onlyDifferences)
        {
            DataSet data = new DataSet("DatasetComparison");
            DataTable rootMenu = data.Tables.Add(TableNames.TableRootMenu);
            rootMenu.Columns.Add(TableNames.ColumnRootMenuId, typeof(int));
            rootMenu.Columns.Add(TableNames.ColumnRootMenuText, typeof(string));
            DataTable menus = data.Tables.Add(TableNames.TableMenu);
            menus.Columns.Add(TableNames.ColumnMenuId, typeof(int));
            menus.Columns.Add(TableNames.ColumnMenuParentId, typeof(int));
            menus.Columns.Add(TableNames.ColumnMenuParity, typeof(string));
            menus.Columns.Add(TableNames.ColumnMenuLabel, typeof(string));
            menus.Columns.Add(TableNames.ColumnMenuFullPath, typeof(string));
            DataTable parameters = data.Tables.Add(TableNames.TableParameter);
            parameters.Columns.Add(TableNames.ColumnParameterId, typeof(int));
            parameters.Columns.Add(TableNames.ColumnParameterMenuId, typeof(int));
            parameters.Columns.Add(TableNames.ColumnParameterParity, typeof(string));
            parameters.Columns.Add(TableNames.ColumnParameterLabel, typeof(string));
            parameters.Columns.Add(TableNames.ColumnParameter1stValueUnit, typeof(string));
            parameters.Columns.Add(TableNames.ColumnParameter2ndValueUnit, typeof(string));
            DataTable labels = data.Tables.Add(TableNames.TableLabels);
            labels.Columns.Add(TableNames.Dataset1Label, typeof(string));
            labels.Columns.Add(TableNames.Dataset2Label, typeof(string));
            labels.Columns.Add(TableNames.Legend, typeof(string));

            // A null dataset list is treated as empty, which gives empty labels.
            DatasetMetaInformation[] datasets = comparisonTree.Datasets ?? new DatasetMetaInformation[0];
            // The labels table holds exactly one row, which CreateLines reads as row 0.
            labels.Rows.Add(DatasetLabel(datasets, 0), DatasetLabel(datasets, 1), "= equal, <> different, ? not comparable, ~ dynamic");

            ComparisonTreeNodeMenu root = comparisonTree.TreeRootNode;
            // Id 0 is the parent menu id of all top-level nodes.
            rootMenu.Rows.Add(0, root.ItemLabel);
            ComparisonTreeNode[] children = root.Children;
            if (onlyDifferences)
            {
                // Filtering happens before ids are assigned, so nodes that are left out get no id
                // and leave no gaps.
                children = new ComparisonTreeFilter().Filter(children, false, true, false, false);
            }
            int nextId = 1;
            AddNodes(menus, parameters, children, 0, root.ItemLabel, ref nextId);
            return data;
        }

        /// <summary>
        /// A menu's row is added before its children, and each child's path extends the parent's.
        /// For example, root "Device", then "Setup", then "Display" gives "Device / Setup /
        /// Display"; an empty path gives just the label.
        /// </summary>
        private static void AddNodes(DataTable menus, DataTable parameters, ComparisonTreeNode[] nodes, int menuId, string path, ref int nextId)
        {
            foreach (ComparisonTreeNode node in nodes)
            {
                ComparisonTreeNodeMenu menu = node as ComparisonTreeNodeMenu;
                if (menu != null)
                {
                    int id = nextId++;
                    string fullPath = string.IsNullOrEmpty(path) ? menu.ItemLabel : path + " / " + menu.ItemLabel;
                    menus.Rows.Add(id, menuId, ParityText(menu.Parity), menu.ItemLabel, fullPath);
                    AddNodes(menus, parameters, menu.Children, id, fullPath, ref nextId);
                    continue;
                }
                // Any node that is not a menu is cast to a parameter; another node type would
                // throw InvalidCastException.
                ComparisonTreeNodeParameter parameter = (ComparisonTreeNodeParameter)node;
                ComparisonDataValue[] values = parameter.ComparisonDataValues;
                // A dynamic parameter shows "~" whatever its parity. Only the first two values are
                // printed, and a missing value becomes an empty cell.
                parameters.Rows.Add(nextId++, menuId, parameter.IsDynamic ? "~" : ParityText(parameter.Parity), parameter.ItemLabel,
                    values.Length > 0 ? values[0].ToString() : string.Empty, values.Length > 1 ? values[1].ToString() : string.Empty);
            }
        }

        /// <summary>The lines to print: a heading per menu (one column), a row per parameter (four columns).</summary>
        private static List<string[]> CreateLines(DataSet data)
        {
            // Order of lines: the root label, the legend, the dataset names, then the tree
            // contents.
            List<string[]> lines = new List<string[]>();
            DataRow labels = data.Tables[TableNames.TableLabels].Rows[0];
            lines.Add(new[] { (string)data.Tables[TableNames.TableRootMenu].Rows[0][TableNames.ColumnRootMenuText] });
            lines.Add(new[] { (string)labels[TableNames.Legend] });
            // Splitting on newlines puts a device tag on its own row. For example, "A.xml\nDevice
            // tag: T1" and "Online" give the rows ("", "A.xml", "Online", "") and ("", "Device
            // tag: T1", "", ""), aligned under the two value columns.
            string[] first = ((string)labels[TableNames.Dataset1Label]).Split('\n'), second = ((string)labels[TableNames.Dataset2Label]).Split('\n');
            for (int i = 0; i < Math.Max(first.Length, second.Length); i++)
            {
                lines.Add(new[] { string.Empty, i < first.Length ? first[i] : string.Empty, i < second.Length ? second[i] : string.Empty, string.Empty });
            }
            AddLines(lines, data, 0);
            return lines;
        }

        /// <summary>
        /// Within a menu, its parameters come first, then each submenu's heading followed by that
        /// submenu's contents; both are sorted by id, which keeps tree order.
        /// </summary>
        private static void AddLines(List<string[]> lines, DataSet data, int menuId)
        {
            foreach (DataRow parameter in data.Tables[TableNames.TableParameter].Select(TableNames.ColumnParameterMenuId + " = " + menuId, TableNames.ColumnParameterId))
            {
                lines.Add(new[] { (string)parameter[TableNames.ColumnParameterLabel], (string)parameter[TableNames.ColumnParameter1stValueUnit],
                    (string)parameter[TableNames.ColumnParameter2ndValueUnit], (string)parameter[TableNames.ColumnParameterParity] });
            }
            foreach (DataRow menu in data.Tables[TableNames.TableMenu].Select(TableNames.ColumnMenuParentId + " = " + menuId, TableNames.ColumnMenuId))
            {
                lines.Add(new[] { (string)menu[TableNames.ColumnMenuFullPath] });
                AddLines(lines, data, (int)menu[TableNames.ColumnMenuId]);
            }
        }

        /// <summary>
        /// Returns an empty string when there is no dataset at that index. File datasets show their
        /// name, other datasets their type, and a device tag follows on a new line.
        /// </summary>
        private static string DatasetLabel(DatasetMetaInformation[] datasets, int index)
        {
            if (index >= datasets.Length || datasets[index] == null) return string.Empty;
            FileDatasetMetaInformation file = datasets[index] as FileDatasetMetaInformation;
            string label = file != null ? file.Name : datasets[index].DatasetType.ToString();
            return string.IsNullOrEmpty(datasets[index].DeviceTag) ? label : label + "\nDevice tag: " + datasets[index].DeviceTag;
        }

        /// <summary>
        /// Any parity state not listed here prints as "?".
        /// </summary>
        private static string ParityText(ComparisonTreeNode.ParityState parity)
        {
            switch (parity)
            {
                case ComparisonTreeNode.ParityState.parity: return "=";
                case ComparisonTreeNode.ParityState.nonParity: return "<>";
                case ComparisonTreeNode.ParityState.dynamic: return "~";
                default: return "?";
            }
        }
    }
}
