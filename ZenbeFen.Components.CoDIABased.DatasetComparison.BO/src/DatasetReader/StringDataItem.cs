/*
 * A data item that holds fixed text and a position instead of values read from a device. It
 * becomes ready in its constructor, and its printability comes from the caller.
 */
using CoDIA.BasicDataTypes;
using CoDIA.Frameworks.DeviceApplicationModules;
using CoDIA.Frameworks.DeviceApplicationModules.DataItems.StandardBaseModule;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Services.Application.DataAccess;
using DataAccessService = CoDIA.Services.Application.DataAccess.DataAccessService;
using CoDIA.Services.ManufacturingDefinitions.DataTypes;


namespace ZenbeFen.Components.CoDIABased.DatasetComparison.BO.DatasetReader
{
	public class StringDataItem : DataItemInformation
	{
		#region Public Fields
		public readonly string Text;
		public readonly int Position;
		#endregion Public Fields

		#region Constructors
		/// <summary>
		/// Requires non-null text. SetReadyState is called immediately, because there is nothing to
		/// read.
		/// </summary>
		public StringDataItem(string text, int position, bool printable)
		{
			DbC.RequireParameterNotNull(this, text);
			Text = text;
			Position = position;
			_IsPrintable = printable;
            SetReadyState();
		}
		#endregion Constructors

		#region Public Methods

		/// <summary>
		/// Read results are not expected for this item, so any call goes to DbC.Fail.
		/// </summary>
		public override void ParseInformation(int clientReference, DataAccessService.ReadResponseData readResponseData)
		{
			DbC.Fail(this, "ParseInformation is not used for StringDataItem");
		}
		#endregion
	}
}
