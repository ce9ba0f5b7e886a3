/*
 * Holds the single show-only-differences switch, which is false after construction and can only be
 * changed through SetShowOnlyDifferences, since the property has no setter.
 */
#region Using directives

#endregion Using directives

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.Service
{
   /// <summary>
   /// Filter settings container
   /// </summary>
   public sealed class ComparisonConfiguration
   {
      #region Private data
      //=====================================================================

      private bool _ShowOnlyDifferences;

      #endregion

      #region Properties
      //===================================================================

      public bool ShowOnlyDifferences
      {
         get { return _ShowOnlyDifferences; }
      }

      #endregion

      #region Methods
      //===================================================================

      public void SetShowOnlyDifferences(bool value)
      {
         // This is the only way to change the flag after construction.
         _ShowOnlyDifferences = value;
      }

      #endregion
      #region Constructors
      //=====================================================================

      public ComparisonConfiguration()
      {
         _ShowOnlyDifferences = false;
      }

      #endregion
   }
}
