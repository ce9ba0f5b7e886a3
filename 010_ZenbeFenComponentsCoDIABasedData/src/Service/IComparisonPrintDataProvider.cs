using System;

using ZenbeFen.Components.CoDIABased.DatasetComparison.Service.ComparisonTree;

#region Using directives

#endregion Using directives

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.Service
{
    public enum BoDatasetMemberId
    {
        ShowOnlyDifferences,
        DisplayDataChanged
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
