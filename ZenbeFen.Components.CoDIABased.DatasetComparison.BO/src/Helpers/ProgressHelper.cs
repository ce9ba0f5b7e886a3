using System.Text;
using ZenbeFen.Components.CoDIABased.DatasetComparison.BO.Resources;
using CoDIA.BasicDataTypes;
using CoDIA.BasicDataTypes.Strings;
using CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Localization;
using CoDIA.Infrastructure.Logging;
using CoDIA.Infrastructure.Tracing;
using CoDIA.Services.Application.DataAccess;
using CoDIA.Services.Application.UserInteraction.FunctionExecutionService;
using System;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.BO.Helpers
{
	/// <summary>
	/// Used to update the Dataset comparison function progress.
	/// Instance is per dataset comparison, and contains information about all data reading for this comparison.
	/// </summary>
	internal class ProgressHelper
	{
		private const int _CompareProgressAmountInPercent = 10;

		private readonly int _Id;
		protected readonly int _MaxParametersCount;
		protected readonly MainPortBase _MainPort;
		private readonly bool _UseMultipleProgressInfo;
		private readonly int _DatasetCount;
		private readonly int _DatasetNumber;

		private readonly IFunctionExecutionClient _Client;
		private readonly FunctionInstanceHandle _CurrentComparisonHandle;

		/// <summary>
		/// Parameters read till now, for single dataset
		/// </summary>
		protected int _CurrentlyReadParameters;
		private string _CurrentProgressMessageString;

		/// <summary>
		/// LastProgressValue used for calculating overall progress of the comparison operation
		/// </summary>
		protected UInt32 _LastProgressValue;

		protected bool _IsCanceled;

		private static int _NextId = 0;

		/// <summary>
		/// Writes one line per reference with its index padded to five columns and each element
		/// followed by a dot; a null array adds nothing.
		/// </summary>
		public static void DumpDataReferences(StringBuilder builder, DataReference[] dataReferences)
		{
			if (dataReferences == null)
			{
				return;
			}
			builder.AppendFormat("Total {0} data references{1}", dataReferences.Length, Environment.NewLine);
			for (int i = 0; i < dataReferences.Length; i++)
			{
				builder.Append(i.ToString().PadLeft(5));
				builder.Append(": ");
				DataObjectReferenceValue reference = dataReferences[i].DataObjectReference;
				for (int j = 0; j < reference.Length; j++)
				{
					builder.Append(reference[j]);
					builder.Append('.');
				}
				builder.Append(Environment.NewLine);
			}
		}

		public UInt32 LastProgressValue
		{
			get { return _LastProgressValue; }
		}

		public bool IsCanceled
		{
			set
			{
				if (Log.IsEnabledFor.Debug(this))
				{
					Log.Debug(this, string.Format("IsCanceled: _IsCanceled '{0}'->'{1}'", this._IsCanceled,value));
				}
				this._IsCanceled = value;
			}
		}

		/// <param name="maxParametersCount">count of parameter to be read</param>
		/// <param name="useMultipleProgressInfo"><code>true</code> (default) is if called from compare ports (where progress for multiple datasets can be displayed),
		/// <code>false</code> if called from Comparer (where only progress from created dataset can be displayed) </param>
		/// <param name="currentProgressMessageString">Label for the progress for the dataset </param>
		/// <param name="datasetNumber">Progress message is created as &lt;CurrentProgressMessageString>, while compare only, other case
		///									"<i>[Step <code>datasetNumber</code> of <code>_DatasetCount</code> : ]</i>&lt;CurrentProgressMessageString>"</param>
		public ProgressHelper(MainPortBase mainPort, int maxParametersCount, bool useMultipleProgressInfo,
			string currentProgressMessageString,
			IFunctionExecutionClient client, FunctionInstanceHandle comparisonHandle, int datasetNumber)
		{
			// _NextId is static and is incremented without locking; the id only tags debug log
			// lines.
			_Id = _NextId;
			_NextId++;
			if (Log.IsEnabledFor.Debug(this))
			{
				Log.Debug(this, string.Format("new ProgressHelper {0}", _Id));
			}
			if (maxParametersCount <= 0)
			{
				DbC.Fail(this, string.Format("maxParametersCount = {0}, expected value grater than 0", maxParametersCount));
			}
			_MainPort = mainPort;
			_MaxParametersCount = maxParametersCount;
			_UseMultipleProgressInfo = useMultipleProgressInfo;
			_CurrentProgressMessageString = currentProgressMessageString;

			this._Client = client;
			this._CurrentComparisonHandle = comparisonHandle;
			this._DatasetNumber = datasetNumber;
			// Two datasets are always read; the comparison counts as a further step, so messages
			// read "Step n of 3".
			this._DatasetCount = 2;
			_LastProgressValue = 0;
		}

		public string CreateInfo()
		{
			return _MaxParametersCount + " parameters are expected for reading.";
		}

		/// <param name="progressValue">
		/// amount of dataset that have already been read
		/// while verbose is used, where <i>CompareProgressAmount </i> percent of progress is reserved for comparison
		/// </param>
		public void UpdateProgress(int progressValue)
		{
			DbC.Require(this, progressValue >= 0, "Progress is negative");
			DbC.Require(this, (progressValue <= Int32.MaxValue), "Progress is too big");

			if (Log.IsEnabledFor.Debug(this))
			{
				Log.Debug(this, string.Format("UpdateProgress: progressValue {0},_UseMultipleProgressInfo = {1}, _CurrentProgressMessageString '{2}'", progressValue, _UseMultipleProgressInfo, _CurrentProgressMessageString));
			}

			UInt32 progress;
			string progressMessageString;

			if (_UseMultipleProgressInfo)
			{
				StringBuilder stringBuilder = new StringBuilder();
				stringBuilder.Append(LocalizableStrings.GetString(_MainPort.ResourceManager, LocalizableStrings.Id.LabelProgressStep));
				// _DatasetNumber is zero-based, so it is shown plus one.
				stringBuilder.AppendFormat(" {0} ", _DatasetNumber + 1);
				stringBuilder.Append(LocalizableStrings.GetString(_MainPort.ResourceManager, LocalizableStrings.Id.LabelProgressOf));
				stringBuilder.AppendFormat(" {0}: ", _DatasetCount + 1); // + Compare
				stringBuilder.Append(_CurrentProgressMessageString);
				progressMessageString = stringBuilder.ToString();
				// In the multiple-progress mode progressValue is passed on as the percentage
				// unchanged.
				progress = (UInt32)progressValue;
			}
			else
			{
				progressMessageString = _CurrentProgressMessageString;
				if (_DatasetNumber < _DatasetCount)
				{
					if (Log.IsEnabledFor.Debug(this))
					{
						Log.Debug(this, string.Format("UpdateProgress: _DatasetsAlreadyRead < _DatasetCount", new object[0]));
					}
					// Reading fills the first 90 percent shared equally by both datasets. Example:
					// dataset 1 at 50 percent gives 0.9 * (100 + 50) / 2 = 67.
					progress = (UInt32)((0.9 * (100.0 * _DatasetNumber + progressValue)) / _DatasetCount);
				}
				else
				{
					// A dataset number at or past the count means the comparison step; 90 plus 0.9
					// times the value can exceed 100, so the result is clamped below.
					progress = (UInt32)(90 + progressValue * 0.9);
				}
				if (Log.IsEnabledFor.Debug(this))
				{
					Log.Debug(this, string.Format("progress {0}, _CompareProgressAmountInPercent {1}", progress, DatasetComparison.BO.Helpers.ProgressHelper._CompareProgressAmountInPercent));
				}
			}

			// The bar never exceeds 100 percent, whatever value arrives.
			UInt32 correctedProgress = (UInt32)Math.Min(progress, 100);

			//update the last progress value
			_LastProgressValue = correctedProgress;
			
			if (Log.IsEnabledFor.Debug(this))
			{
				Log.Debug(this, string.Format("UpdateProgress: progress {0}, progressCorrected {1}", progress, correctedProgress));
			}

			//try to update the progress
			_Client.ProgressNotification(_CurrentComparisonHandle,
				new LocalizedStringValue(new UnlocalizedString(progressMessageString)),
				correctedProgress);
		}
	}
}
