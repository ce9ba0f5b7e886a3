#region Using directives

#endregion Using directives

namespace ZenbeFen.Components.CoDIABased.DatasetComparison
{
   /// <summary>
   /// This class only exists to provide the version number for this assembly.
   /// This makes it easier to automatically update the version number, since we
   /// just need to regenerate this file.
   /// </summary>
   public sealed class DatasetComparisonVersion
   {
      #region Constructors
      //=========================================================================

      /// <summary>
      /// Constructor.
      /// </summary>
      public DatasetComparisonVersion()
      {
      }

      #endregion

      #region Fields
      //=========================================================================

      /// <summary>
      /// This is the version. Obviously.
      /// </summary>
      public const string Version = "1.2.77.13136";

      #endregion
   }
}
