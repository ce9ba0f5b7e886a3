/*
 * Maps a BoDatasetMemberId to its member name string through a switch; any value without a case
 * throws.
 */
using System;

#region Using directives

#endregion Using directives

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.Service
{
   /// <summary> Datasets Names</summary>
   public struct BoDatasetNames
   {
      #region Fields
      //==========================================================================================

      public static string FromMemberId(BoDatasetMemberId memberId)
      {
         // Enum aliases share their values, so ShowDifferencesOnly and MO_COMPARE_ONLY_DIFFERENCES
         // reach the first case, and DisplayChanged and LatestFinishedDate reach the second.
         switch (memberId)
         {
            case BoDatasetMemberId.ShowOnlyDifferences:
            {
               return ShowOnlyDifferences;
            }
            case BoDatasetMemberId.DisplayDataChanged:
            {
               return DisplayDataChanged;
            }
         }
            // None (-1), or any value cast from another integer, ends here.
            throw new ArgumentOutOfRangeException("memberId", "Unhandled case for " + memberId);
      }

      #endregion

      #region Definitions
      //==========================================================================================

      public static readonly string ShowOnlyDifferences = "ShowOnlyDifferences";
      public static readonly string DisplayDataChanged = "DisplayDataChanged";

      #endregion

   }
}
