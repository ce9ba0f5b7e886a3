/*
 * Carries the set of datasets to compare as the input parameters of a comparison function call,
 * serializable so it can cross the function execution boundary.
 */
#region Using directives

using System;

using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Services.Application.UserInteraction.FunctionExecutionService;

#endregion Using directives

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.Service
{
   [Serializable]
   public class ComparisonParameters : FunctionParameters
   {
      #region Fields
      //==========================================================================

      private DatasetMetaInformation[] _DatasetRecord;

      #endregion Fields

      #region Properties
      //==========================================================================

      public DatasetMetaInformation[] DatasetRecord
      {
         get { return _DatasetRecord; }
      }

      #endregion Properties

      #region Constructors
      //==========================================================================

      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="datasetRecord">Datasets to compare</param> 
      public ComparisonParameters(DatasetMetaInformation[] datasetRecord) : base (false)
      {
         // The array reference is stored as given, without a copy or null check, so later changes
         // to the caller's array show through DatasetRecord.
         _DatasetRecord = datasetRecord;
      }

      #endregion Constructors
   }
}
