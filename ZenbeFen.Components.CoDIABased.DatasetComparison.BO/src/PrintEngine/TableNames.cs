/*
 * String constants that name the tables and columns of a DataSet with RootMenu, Menu and Parameter
 * tables, plus one table of labels. Code that builds or reads that DataSet must use these exact
 * strings.
 */
namespace ZenbeFen.Components.CoDIABased.DatasetComparison.BO.PrintEngine
{
  struct TableNames
  {
    // Table names
    public const string TableRootMenu = "RootMenu";
    public const string ColumnRootMenuId = "Id";
    public const string ColumnRootMenuText = "Text";

    public const string TableMenu = "Menu";
    public const string ColumnMenuId = "Id";
    public const string ColumnMenuParentId = "ParentId";
    public const string ColumnMenuParity = "Parity";
    public const string ColumnMenuLabel = "Label";
    public const string ColumnMenuFullPath = "FullPath";

    public const string TableParameter = "Parameter";
    /// <summary>
    /// Several tables reuse the column name "Id", so a column constant identifies a column only
    /// together with its table's name.
    /// </summary>
    public const string ColumnParameterId = "Id";
    public const string ColumnParameterMenuId = "MenuId";
    public const string ColumnParameterParity = "Parity";
    public const string ColumnParameterLabel = "Label";
    public const string ColumnParameter1stValueUnit = "1stValueUnit";
    public const string ColumnParameter2ndValueUnit = "2ndValueUnit";

    /// <summary>
    /// The labels table's name is the literal "crystal". The three constants after it are meant for
    /// that table.
    /// </summary>
    public const string TableLabels = "crystal";
    public const string Dataset1Label = "dataset1label";
    public const string Dataset2Label = "dataset2label";
    public const string Legend = "legend";
  }
}
