/*
 * Two-value enumeration separating a menu-parameter field kind from a plain string field.
 */
namespace ZenbeFen.Components.CoDIABased.DatasetComparison.BO.DatasetReader
{
  public enum DataFieldType
  {
    MenuParameter,
    String
  }
}
