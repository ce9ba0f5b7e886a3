/*
 * Makes each comparison handle distinct by giving it a sequential id from a static counter and
 * adding that id to the hash data the base handle class gathers.
 */
#region using

using System;
using System.Collections;

using CoDIA.Services.Application.UserInteraction.FunctionExecutionService;

#endregion

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.Service
{
	/// <summary>
	/// Description of ComparisonHandle.
	/// </summary>
   [Serializable]  
   public sealed class ComparisonHandle : FunctionInstanceHandle
	{
      #region Fields
      //=======================================================================

      private readonly int _Id;

      #endregion

      #region Infrastructure
      //=======================================================================

      protected override void OnGetHashData(ArrayList customHashFields)
      {
         // The id goes in ahead of the base class's fields, which makes handles created one after
         // another distinct.
         customHashFields.Add(_Id);

         base.OnGetHashData(customHashFields);
      }

      #endregion

      #region Constructors
      //=======================================================================

      public ComparisonHandle() : base(false)
      {         
         // The first handle created in the process gets id 0, the next 1, and so on. Static fields
         // are not serialized, so the counter starts again at 0 in each process.
         _Id     = _NextHandleId;
         _NextHandleId++;
      }

      #endregion

      #region Definitions
      //=======================================================================

      private static int _NextHandleId = 0;

      #endregion
	}
}
