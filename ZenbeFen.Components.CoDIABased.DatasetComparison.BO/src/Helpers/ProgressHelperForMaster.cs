using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;

using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Services.Infrastructure.Base;
using CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules;

using ZenbeFen.Components.CoDIABased.DatasetComparison.BO.DatasetReader;
using CoDIA.Services.Application.UserInteraction.FunctionExecutionService;
using CoDIA.Infrastructure.Logging;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.BO.Helpers
{
    /// <summary>
    /// This class provides progress bar functionality for Master datasets.<br/> 
    /// For getting better progress for datasets with 
    /// big arrays where sometimes not all array items are read.
    /// 
    /// Progress calculation differs from simple <see cref="ProgressHelperForSlave"/> 
    /// because NOT all EDD PARAMETERS are read: some of them (like arrays) can be skipped by devices. 
    /// </summary>
    internal sealed class ProgressHelperForMaster : ProgressHelper
    {
        private static readonly TimeSpan s_SimulatedProgressDelay;

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="useMultipleProgressInfo">see comments in <see cref="ProgressHelper.ProgressHelper"/></param>
        /// <param name="currentProgressMessageString">see comments in <see cref="ProgressHelper.ProgressHelper"/></param>
        public ProgressHelperForMaster(MainPortBase mainPort, int maxParametersCount, 
            bool useMultipleProgressInfo, string currentProgressMessageString,
            IFunctionExecutionClient client, FunctionInstanceHandle comparisonHandle, int datasetNumber)
            : base(mainPort, maxParametersCount, useMultipleProgressInfo, currentProgressMessageString, 
            client, comparisonHandle, datasetNumber)
        {
            this._ParametersAsSingle = new Hashtable();
            this._Arrays = new Hashtable();
            this._ParametersAsArrayItem = new Hashtable();
            this._NotPrintable = new Hashtable();
            this._CurrentlyReadParameters = 0;
            this._DuplicateReads = 0;
        }

        /// <summary>
        /// If number of parameters described in EDD(metadata, such as _MaxParametersCount property in this class)  is greater than parameters
        /// really read from device, it is necessary to simulate progress bar movement for remaining progress bar percents!
        /// "Simulate" means that progress is moved using some time delay without real work done. 
        /// 
        /// This method calculate from current value on progress bar to 100 percents and move progress bar
        /// with outputting remaining parameters read progress messages.
        /// </summary>
        /// <param name="context"></param>
        [SynchronousExecutionAllowed]
        public void Sequence_SimulateProgressRest(SequenceContext context)
        {
            int expectedParameters = 0;
            float restParameters = 0.0F;
            int restProgress = 0;
            float parametersPerTick = 0.0F;
            int simulationTicks = 0;
            int simulatedParameters = 0;
            int calulatedProgress;

            // Each array in the model is counted once in _MaxParametersCount. Here that one slot
            // is swapped for the items actually read. Example: 50 model parameters including 2
            // arrays with 30 items read gives 50 - 2 + 30 = 78 expected.
            expectedParameters = _MaxParametersCount - _Arrays.Count + _ParametersAsArrayItem.Count;
            // This is a float so the per-tick share below keeps its fraction. For example, 10
            // parameters spread over 4 percent gives 2.5 per tick, not 2.
            restParameters = expectedParameters - _CurrentlyReadParameters;
            // This is the percentage still to be covered. It is zero or negative once the bar
            // reached 100, and then no simulation runs.
            restProgress = 100 - (int)this._LastProgressValue;

            if (Log.IsEnabledFor.Debug(this))
            {
                Log.Debug(this, string.Format("Sequence_SimulateProgressRest expected ({0}-{1}+{2})={3}, restParameters {4}, _LastProgressValue {5}, restProgress {6}",
                    _MaxParametersCount, _Arrays.Count, _ParametersAsArrayItem.Count,
                    expectedParameters, restParameters, LastProgressValue, restProgress));
            }

            if (restProgress > 0)
            {
                // This is the number of parameters one percent of progress stands for. It can be
                // negative if more parameters were read than expected.
                parametersPerTick = restParameters / restProgress;

                // The loop starts at 1 and stops before restProgress, so it makes restProgress - 1
                // steps. Example: at 96 percent it runs ticks 1 to 3 and never posts the last
                // percent itself.
                for (simulationTicks = 1; simulationTicks < restProgress; simulationTicks++)
                {
                    // Cancellation is checked before each delay, so a cancel stops the simulation
                    // within one tick.
                    if (this._IsCanceled)
                    {
                        break;
                    }

                    // Wait a lot of time for emulating progress... after each % of progress!

                    _MainPort.ApplicationServer.DelayRequest(context.RequestIdentifier, _MainPort.ModuleName,
                        s_SimulatedProgressDelay);

                    // Yield previously initiated asynchronous communication. Resume it after response obtained
                    context.Yield();

                    // This returns when no response has arrived yet; the sequence is re-entered
                    // later and the loop starts again from its initial values.
                    if (context.WaitForResponse(1)) return;

                    // This is set only after a response has arrived, just before the progress step
                    // that follows the wait.
                    context.BreakAfterYield = true;

                    // after wait emulating progress...
                    simulatedParameters = Convert.ToInt32(simulationTicks * parametersPerTick);

                    if (Log.IsEnabledFor.Debug(this))
                    {
                        Log.Debug(this, string.Format("Sequence_SimulateProgressRest i={0}, simulatedParameters {1}, _CurrentlyReadParameters {2}, expected {3}",
                            simulationTicks, simulatedParameters, _CurrentlyReadParameters, expectedParameters));
                    }

                    // Progress is recomputed against the same expected total each tick, so the bar
                    // climbs from the real read count toward 100. If expectedParameters is 0, the
                    // float division gives Infinity or NaN and Convert.ToInt32 throws.
                    calulatedProgress = Convert.ToInt32(100.0F * (_CurrentlyReadParameters + simulatedParameters) / Convert.ToSingle(expectedParameters));

                    UpdateProgress(calulatedProgress);
                }
            }
        }


        /// <summary>
        /// Accumulate parameters as read
        /// This method is intended to be called for each final EDD item read.
        /// </summary>
        /// <param name="item">calculate progress taking into account item.IsPrintable flag. </param>
        /// <param name="incrementProgress">
        /// true if the item was not counted before (i.e. new parameter, new array item) and progress must be incremented,
        /// false otherwise</param>
        public void CalculateProgressParameters(DataItemInformation item, out bool incrementProgress)
        {
            // This stays false for items that do not change progress, for non-variable items, for
            // not-printable items and for duplicates.
            incrementProgress = false;

            bool isDebugEnabled = Log.IsEnabledFor.Debug(this);
            if (item.ChangesProgress)
            {
                EDDVariableDataItem var = item as EDDVariableDataItem;
                if (var != null)
                {
                    string name = var.Name;
                    string arrayName = name;
                    // Everything before the first '[' is the array name. A name with no '[' is its
                    // own array name, which marks it as a single parameter.
                    int iBracket = arrayName.IndexOf("[");
                    if (iBracket >= 0) arrayName = arrayName.Substring(0, iBracket);

                    // Not-printable reads never move progress. They are only counted per name for
                    // the dump.
                    if (!var.IsPrintable)
                    {
                        if (isDebugEnabled)
                        {
                            Log.Debug(this, string.Format("CalculateProgressParameters: Parameter '{0}' is not printable", name));
                        }
                        if (_NotPrintable.ContainsKey(name))
                        {
                            // The Hashtable value is boxed, so the count is read, removed and
                            // re-added with the incremented value.
                            int t = (int)_NotPrintable[name];
                            _NotPrintable.Remove(name);
                            _NotPrintable.Add(name, t + 1);
                        }
                        else
                        {
                            _NotPrintable.Add(name, 1);
                        }
                    }
                    else if (name == arrayName)
                    {
                        // This is parameter
                        if (!_ParametersAsSingle.ContainsKey(name))
                        {
                            // Only the key matters here; the value is always null, so the table
                            // works as a set.
                            _ParametersAsSingle.Add(name, null);
                            this._CurrentlyReadParameters++;
                            incrementProgress = true;
                        }
                        else
                        {
                            // A repeated name is counted as a duplicate read and does not add
                            // progress again.
                            _DuplicateReads++;
                            if (isDebugEnabled)
                            {
                                Log.Debug(this, string.Format("CalculateProgressParameters: Duplicated reading of single parameter {0}", var.Name));
                            }
                        }
                    }
                    else
                    {
                        // This is array
                        if (!_Arrays.ContainsKey(arrayName))
                        {
                            // The first item of an array registers the array. Later items of the
                            // same array leave this set unchanged, so each array adds one to
                            // _Arrays.Count.
                            _Arrays.Add(arrayName, null);
                        }

                        if (!_ParametersAsArrayItem.ContainsKey(name))
                        {
                            // Each distinct indexed name, such as A[0] or A[1], counts as one read
                            // parameter and raises the expected total by one.
                            _ParametersAsArrayItem.Add(name, null);
                            this._CurrentlyReadParameters++;
                            incrementProgress = true;
                        }
                        else
                        {
                            _DuplicateReads++;
                            if (isDebugEnabled)
                            {
                                Log.Debug(this, string.Format("CalculateProgressParameters: Duplicated reading of array parameter {0}", var.Name));
                            }
                        }
                    }
                }
            }

            if (isDebugEnabled)
            {
                Log.Debug(this, string.Format("CalculateProgressParameters: incrementProgress {0}", incrementProgress));
            }
        }

        /// <summary>
        /// Increment progress scaled to range. Start range
        /// should be equal to final value previous range, final scaling value should be equal to '100'  
        /// </summary>
        /// <param name="start">Start range</param>
        /// <param name="end">End range</param>
        public void UpdateProgressScaled(float start, float end)
        {
            // total parameters we expect to be read in case of maximum archives (ie all archive items included)
            int total = _MaxParametersCount - this._Arrays.Count + _ParametersAsArrayItem.Count;

            // progress value scaled into the given range
            float scaledProgressValue = start +
                (float)this._CurrentlyReadParameters / (float)(total) * (end - start);

            // final progress result takes into account scaling
            int progressValue = Convert.ToInt32(100.0F * scaledProgressValue);
            // If total is 0 the division gives NaN or Infinity, and Convert.ToInt32 above throws
            // before this point.
            if (Log.IsEnabledFor.Debug(this))
            {
                Log.Debug(this,
                    string.Format("UpdateProgressScaled: Progress value {0} ({1}), _CurrentlyReadParameters {2}, total Items {3}-{4}+{5}={6}",
                    scaledProgressValue, progressValue, _CurrentlyReadParameters,
                    _MaxParametersCount, _Arrays.Count, _ParametersAsArrayItem.Count, total));
            }

            {
                int ajustedProgressValue = progressValue;
                // More parameters than the model declares can be read, so the value is capped at
                // 100. The warning carries the full dump to show which names caused it.
                if (ajustedProgressValue > 100)
                {
                    ajustedProgressValue = 100;

                    if (Log.IsEnabledFor.Warn(this))
                    {
                        var sb = new StringBuilder();
                        sb.AppendFormat("UpdateProgressScaled: Progress overflow. Device model specifies count of parameters, that is less than really read from device model. Progress value cannot be more than 100%. ProgressValue reduced {0}->{1}", progressValue, ajustedProgressValue);
                        sb.Append(Environment.NewLine);
                        sb.Append(BuildDumpContent());
                        Log.Warn(this, sb.ToString());
                    }
                }

                // Progress only moves forward; equal or lower values are dropped, so the bar never
                // steps back.
                if (this._LastProgressValue < ajustedProgressValue)
                {
                    UpdateProgress(ajustedProgressValue);
                }
            }
        }

        /// <summary>
        /// Outputting dump info about parameters collected by 
        /// <see cref="ProgressHelperForMaster.CalculateProgressParameters(DataItemInformation, out bool)"/>
        /// </summary>
        public void Dump()
        {
            if (Log.IsEnabledFor.Debug(this))
            {
                string outInfo = this.BuildDumpContent();
                Log.Debug(this, outInfo);
            }
        }

        //
        // private area
        //
        #region ===  private members  ===

        private string BuildDumpContent()
        {
            // SortedList keeps the keys in order so the dump lists names alphabetically. Adding a
            // key that is already there would throw, but each source is a Hashtable, so its keys
            // are unique.
            var sortedSingle = new SortedList();
            var sortedArray = new SortedList();
            var sortedArrayE = new SortedList();
            var sortedNotPrintable = new SortedList();

            int totalNotPrintableReads = 0;

            foreach (string s in _ParametersAsSingle.Keys)
            {
                sortedSingle.Add(s, null);
            }

            foreach (string s in _Arrays.Keys)
            {
                sortedArray.Add(s, null);
            }

            foreach (string s in _ParametersAsArrayItem.Keys)
            {
                sortedArrayE.Add(s, null);
            }

            foreach (string s in _NotPrintable.Keys)
            {
                sortedNotPrintable.Add(s, (int)_NotPrintable[s]);
                totalNotPrintableReads += (int)_NotPrintable[s];
            }

            var sb = new StringBuilder();
            // The "total read" figure equals _CurrentlyReadParameters, because both count only
            // first reads of single parameters and array items.
            sb.AppendFormat("_MaxParametersCount {0}, Parameters as single {1}, arras {2}, array items {3}, total read ({1}+{3})={4}, total expected ({0}-{2}+{3})={5},  duplicate reads {6}",
                _MaxParametersCount, _ParametersAsSingle.Count, _Arrays.Count, _ParametersAsArrayItem.Count, _ParametersAsSingle.Count + _ParametersAsArrayItem.Count, _MaxParametersCount - _Arrays.Count + _ParametersAsArrayItem.Count, _DuplicateReads);

            {
                {
                    int i = 0;
                    foreach (string s in sortedSingle.Keys)
                    {
                        i++;
                        sb.Append(Environment.NewLine);
                        sb.Append(i.ToString().PadLeft(4));
                        sb.Append("  ");
                        sb.Append(s);
                    }
                }

                sb.Append(Environment.NewLine);
                sb.AppendFormat("======== arrays {0} ======== ", _Arrays.Count);
                {
                    int i = 0;
                    foreach (string s in sortedArray.Keys)
                    {
                        i++;
                        sb.Append(Environment.NewLine);
                        sb.Append(i.ToString().PadLeft(4));
                        sb.Append("  ");
                        sb.Append(s);
                    }
                }

                sb.Append(Environment.NewLine);
                sb.AppendFormat("========  array items {0} ======== ", _ParametersAsArrayItem.Count);
                {
                    int i = 0;
                    foreach (string s in sortedArrayE.Keys)
                    {
                        i++;
                        sb.Append(Environment.NewLine);
                        sb.Append(i.ToString().PadLeft(4));
                        sb.Append("  ");
                        sb.Append(s);
                    }
                }


                sb.Append(Environment.NewLine);
                sb.AppendFormat("========  not printable items {0}, reads {1} ======== ", sortedNotPrintable.Count, totalNotPrintableReads);
                {
                    int i = 0;
                    foreach (string s in sortedNotPrintable.Keys)
                    {
                        i++;
                        sb.Append(Environment.NewLine);
                        sb.Append(i.ToString().PadLeft(4));
                        sb.Append("  ");
                        sb.Append(((int)sortedNotPrintable[s]).ToString().PadLeft(4));
                        sb.Append(" reads ");
                        sb.Append(s);
                    }
                }

                return sb.ToString();
            }
        }

        #endregion ===  private members  ===

        //
        // fields
        //
        #region ===  fields  ===

        // single parameters, key is the full parameter name
        private readonly Hashtable _ParametersAsSingle;

        // arrays, key is the array name without index
        private readonly Hashtable _Arrays;

        // array items, array item name IS full item name in print format, including array index
        private readonly Hashtable _ParametersAsArrayItem;

        /// <summary>
        /// The key is the full parameter name and the value is a boxed int holding how many times
        /// that not-printable name was read.
        /// </summary>
        private readonly Hashtable _NotPrintable;

        /// <summary>
        /// This counts reads of single parameters or array items already seen. It is reported only
        /// in the dump and does not affect progress.
        /// </summary>
        private int _DuplicateReads;
        #endregion ===  fields  ===
    }
}
