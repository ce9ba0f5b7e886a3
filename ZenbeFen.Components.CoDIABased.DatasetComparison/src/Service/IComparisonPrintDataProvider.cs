using System;

using ZenbeFen.Components.CoDIABased.DatasetComparison.Service.ComparisonTree;

#region Using directives

#endregion Using directives

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.Service
{
    public enum BoDatasetMemberId
    {
        ShowOnlyDifferences,
        DisplayDataChanged,
        // The same members under the names the comparison screen (004) uses; None: no member; NoSet:
        // the member the screen shows from the stored configuration when it starts.
        ShowDifferencesOnly = ShowOnlyDifferences,
        MO_COMPARE_ONLY_DIFFERENCES = ShowOnlyDifferences,
        DisplayChanged = DisplayDataChanged,
        LatestFinishedDate = DisplayDataChanged,
        None = -1,
        NoSet = ShowOnlyDifferences
    }

   public interface IComparisonPrintDataProvider
   {
      #region Event handlers
      //====================================================================

      event PublishDisplayDataEventHandler DisplayDataChanged;

      #endregion
   }

   #region Events and event handlers

   //==========================================================================

   /// <summary>
   /// Delegate for the DisplayDataChanged event
   /// </summary>
   public delegate void PublishDisplayDataEventHandler(ComparisonTreeContainer displayData, bool showOnlyDifferences);

   #endregion
}
