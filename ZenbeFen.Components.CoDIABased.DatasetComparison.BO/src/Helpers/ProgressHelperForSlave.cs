using System;

using CoDIA.Services.Infrastructure.Base;
using CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules;
using CoDIA.Services.Application.UserInteraction.FunctionExecutionService;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.BO.Helpers
{
    /// <summary>
    /// This class provides progress bar functionality for Slave datasets,<br/> 
    /// which usually doesn't have big arrays and simple enough for having less than 65535 progress bar steps
    ///
    /// Progress calculation differs from advanced <see cref="ProgressHelperForMaster"/> 
    /// because all EDD PARAMETERS are read: there are no skipped parameters. 
    /// </summary>
    internal sealed class ProgressHelperForSlave : ProgressHelper
    {
        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="useMultipleProgressInfo">see comments in <see cref="ProgressHelper.ProgressHelper"/></param>
        /// <param name="currentProgressMessageString">see comments in <see cref="ProgressHelper.ProgressHelper"/></param>
        public ProgressHelperForSlave(MainPortBase mainPort, int maxParametersCount,
            bool useMultipleProgressInfo, string currentProgressMessageString,
            IFunctionExecutionClient client, FunctionInstanceHandle comparisonHandle, int datasetNumber)
            : base(mainPort, maxParametersCount, useMultipleProgressInfo, currentProgressMessageString, 
            client, comparisonHandle, datasetNumber)
        {
        }

        /// <summary>
        /// Incrementing ReadParameters counter and update parameters counter (message)
        /// </summary>
        /// <param name="count"></param>
        public void Increment(int count)
        {
            // increment param count read so far
            this._CurrentlyReadParameters += count;

            // update progress bar  
            float ratio = (float)this._CurrentlyReadParameters / (float)this._MaxParametersCount;

            // calculate progress ratio relative to progress bar
            int progressValue = Convert.ToInt32(Math.Floor(100.0F * ratio));

            // done 
            if (this.LastProgressValue < progressValue)
            {
                // This is reached only when the floored percentage grows, so repeated calls within
                // one percent post nothing. Floor keeps the bar from showing 100 until every
                // parameter has been counted. If _MaxParametersCount is 0 the ratio is Infinity or
                // NaN and Convert.ToInt32 throws.
                UpdateProgress(progressValue);
            }
        }
    }
}
