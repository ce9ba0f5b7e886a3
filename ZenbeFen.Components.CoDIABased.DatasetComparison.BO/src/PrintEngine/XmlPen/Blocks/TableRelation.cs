/*
 * Three strings naming a table, its foreign key and a parent reference.
 */
namespace ZenbeFen.Components.CoDIABased.DatasetComparison.BO.PrintEngine.XmlPen.Blocks
{
  struct TableRelation
  {
    public string ParentRef;
    public string ForeignKey;
    public string TableName;
  }
}
