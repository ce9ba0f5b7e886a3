/*
 * Holds the state of one EDD variable while it is read field by field and turns the read values
 * into a display string. The constructor queues only the Flags field. ParseInformation handles
 * each read result, with the enum fields as the state machine. A variable that is not applicable
 * or not visible becomes Ready straight after Flags. Otherwise the remaining fields are queued,
 * and the item becomes Ready once every bit of the field mask is set. In readLater mode reading
 * stops after Flags, and GetAllInformationReferences and SetAllInformation supply the other fields
 * later in a fixed array order. When Ready, createStringValue builds StringValue.
 */
using System;
using CoDIA.BasicDataTypes;
using CoDIA.Extension.BasicDataTypes;
using CoDIA.Extension.DataTypes;
using CoDIA.Extension.EDDDataTypes;
using CoDIA.Extension.EDDDataTypes.List;
using CoDIA.Extension.EDDDataTypes.ListItem;
using CoDIA.Infrastructure;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Infrastructure.Localization;
using CoDIA.Infrastructure.Logging;
using CoDIA.Infrastructure.RequestIdentifiers;
using CoDIA.Frameworks.DataObjects;
using CoDIA.Extension.Frameworks.DataObjects;
using CoDIA.Services.Application.DataAccess;
using DataAccessService = CoDIA.Services.Application.DataAccess.DataAccessService;
using CoDIA.Services.Application.DataAccess.Backbone;
using CoDIA.Services.Application.EDDDataAccess.Backbone;
using System.Text;
using EDDLRLComparisonService.DatasetComparison;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.BO.DatasetReader
{
	public class EDDVariableDataItem : DataItemInformation
	{
		#region Consts
		/// <summary>
		/// Set once in the constructor from the variable's label reference, and used in trace
		/// messages.
		/// </summary>
		public readonly string Name;
		#endregion Consts

		#region Nested Types

		/// <summary>
		/// The read result for Flags is accepted only in Nothing, and the read results for other
		/// fields only in IsPrintableEvaluationCompleted. ParseInformation enforces both rules with
		/// DbC.Require.
		/// </summary>
		enum EDDVariableReadingState 
		{
			Nothing,
			IsPrintableEvaluationCompleted,
			Ready
		}

		/// <summary>
		/// Each field owns one bit, and the int value of a field is also the index passed to
		/// AddFieldForReading. 0xFD is every bit except Flags (0x02), and 0xFF is every bit, which
		/// is the mask that makes a non-readLater item Ready.
		/// </summary>
		[Flags]
		enum EDDVariableDataFields
		{
			None = 0x00,
			Label = 0x01,
			Flags = 0x02,
			Value = 0x04,
			ScalingFactor = 0x08,
			DisplayFormat = 0x10,
			EnumerationList = 0x20,
			Validity = 0x80,
			Unit = 0x40,
			AllDataFieldsWithoutFlags = 0xFD,
			AllDataFields = 0xFF,
			AllDataFieldsPBDT = Flags,
	
		}

		#endregion Nested Types

		#region Formatting

		/// <summary>
		/// Put in front of a display format that lacks it, so StringFormatter.FormatAsPrintf gets a
		/// printf-style placeholder.
		/// </summary>
		private string FormatPlaceHolderPrefix = "%";
        /// <summary>
        /// Joins the items of an enumeration value and is trimmed from the end of the result.
        /// </summary>
        private string BitEnumValueSeparator = ", ";
		/// <summary>
		/// Shown when an enumeration value matches no list item.
		/// </summary>
		private string EnumMissingValue = "---";

		#endregion Formatting

		#region Fields

		/// <summary>
		/// Null until a Flags read returns a DataObjectFlagsValue, in which case IsDynamic reports
		/// false.
		/// </summary>
		private BooleanValue _IsDynamic;
		private string _Label;
		private string _Unit;
		private EDDVariableReadingState _ReadingState;
		/// <summary>
		/// Collects the bits of the fields already handled, either through removeFieldForReading or
		/// by presetting bits for fields this variable type lacks.
		/// </summary>
		private EDDVariableDataFields _DataFieldsReadyStatus;

		private EDDVariable _EDDVariableObject;
		private CoDIAValue _Value;
		private BooleanValue _Validity;
		private EDDScalingFactor _ScalingFactor;
		private StringValue _DisplayFormat;
		private EDDListType _EnumerationList;

		private string _StringValue;
		private bool _readLater;
		/// <summary>
		/// Compared by string equality with the localized unit to choose inch formatting in
		/// createStringValue.
		/// </summary>
		private string _unit_inch8, _unit_inch16;
		#endregion Fields
	
		#region Constructors

		public EDDVariableDataItem(IResourceManager resourceManager,
			RequestIdentifierFactory clientReferenceFactory, 
			EDDVariable variableObject, 
			bool readLater, 
			string unit_inch8, 
			string unit_inch16) : base (resourceManager, clientReferenceFactory, true)
		{
			// Every later step dereferences the variable object, so it must not be null.
			DbC.RequireParameterNotNull(this, variableObject);

			_Label = null;
			_Value = null;			
			_Validity = null;
			// Starts empty rather than null, so StringValue is empty until createStringValue runs.
			_StringValue = string.Empty;
			_Unit = null;
			_ScalingFactor = null;
			_DisplayFormat = null;
			_EnumerationList = null;
			_unit_inch8 = unit_inch8;
			_unit_inch16 = unit_inch16;
			_ReadingState = EDDVariableReadingState.Nothing;
			_EDDVariableObject = variableObject;
			_DataFieldsReadyStatus = EDDVariableDataFields.None;
			_readLater = readLater;
			// it is important, because from statuses of this field depend the IsReadingFinishedWithErrors method
            addFieldForReading(EDDVariableDataFields.Flags, variableObject.Flags);

			// Runs after the fields are set, and reads only variableObject, not the read results.
			Name = ExtractName(variableObject);
		}

        /// <summary>
        /// Joins the label reference's name parts with dots and drops the last part. For example,
        /// ["A","B","C"] gives "A.B", ["A","B"] gives "A", and a single part or none gives an empty
        /// string.
        /// </summary>
        string ExtractName(EDDVariable variableObject)
        {
            StringBuilder returnString = new StringBuilder(string.Empty);
            string[] nameParts = variableObject.Label.Value;

            if (nameParts.Length >= 2)
            {
                returnString.AppendFormat("{0}", nameParts[0]);
                // Stops before the final index, so the last name part is never included.
                for (int i = 1; i < nameParts.Length - 1; i++)
                {
                    returnString.AppendFormat(".{0}", nameParts[i]);
                }
            }
            return returnString.ToString();
        }
		#endregion Constructors

		#region Private Members

		/// <summary>
		/// Casts the field to its int bit value, which serves as the index under which the base
		/// class records the pending read.
		/// </summary>
		private void addFieldForReading(EDDVariableDataFields dataField, DataObjectReferenceValue dataRefValue)
		{
			AddFieldForReading((int)dataField, dataRefValue);
		}

		private void removeFieldForReading(EDDVariableDataFields dataField, int clientReference)
		{
			// The bit is OR-ed in before the readiness check, so the check already counts the
			// field that just arrived.
			_DataFieldsReadyStatus |= dataField;
			// Without readLater, all eight bits are needed. With readLater, the Flags bit alone is
			// enough, because the Flags read leaves the mask at exactly 0x02. The state is only
			// ever raised to Ready here and never lowered.
			if (((_DataFieldsReadyStatus == EDDVariableDataFields.AllDataFields) && !_readLater) ||
				((_DataFieldsReadyStatus == EDDVariableDataFields.Flags) && _readLater))
			{
				_ReadingState = EDDVariableReadingState.Ready;
			}

			RemoveFieldForReading((int)dataField, clientReference);
		}

		/// <summary>
		/// Builds _StringValue from the fields read so far. An enumeration list takes priority.
		/// Next comes inch formatting for float or double values with an inch unit. Then comes the
		/// display format, and last the plain ToString. With no list and no value, the result is
		/// empty.
		/// </summary>
		private void createStringValue()
		{
			string temp = string.Empty;
			
			// When a list is present, formatEnumerationValue handles a null _Value itself and
			// returns an empty string.
			if (_EnumerationList != null)
			{
				temp = formatEnumerationValue(_Value);
			}
			else if (_Value != null)
			{
				object value = _Value.BoxedValue;
				// The factor is applied only when UseScalingFactor is set. For example, a factor
				// of 0.1 and a stored value of 25 give 2.5, which is then formatted.
				if ((_ScalingFactor != null) && _ScalingFactor.UseScalingFactor)
				{
					try
					{
						value = _ScalingFactor.Value * Convert.ToDouble(value);
					}
					catch (Exception e)
					{
						DbC.Fail(this, "Cannot apply scaling factor for specified value type. Original exception: " + e.Message);
					}
				}

				// Records whether inch formatting produced the text, so the later format branches
				// do not overwrite it.
				bool inchValuePrinted = false;
                if (_Unit != null)
                {
                    if (_Unit == _unit_inch8 || _Unit == _unit_inch16)
                    {
                        // Inch formatting applies only to FloatValue and DoubleValue, and it reads
                        // the number from _Value itself.
                        if ((_Value is FloatValue) || (_Value is DoubleValue))
                        {
                            double d = 0;
                            if (_Value is FloatValue)
                            {
                                d = ((FloatValue)_Value).Value;
                            }
                            else if (_Value is DoubleValue)
                            {
                                d = ((DoubleValue)_Value).Value;
                            }

                            if (_Unit == _unit_inch8)
                            {
                                temp = ValueHelper.PrintInch8(d);
                            }
                            else
                            {
								temp = ValueHelper.PrintInch16(d);
                            }
                            inchValuePrinted = true;
                        }
                    }
                }


				// A display format is used only when inch formatting did not already produce the
				// text.
				if (!inchValuePrinted && _DisplayFormat != null)
				{
					string format = _DisplayFormat.Value;
                    // A stored format without a leading percent sign gets one; for example
                    // ".2f" becomes "%.2f". An empty format is passed through unchanged.
                    if (format != string.Empty && !format.StartsWith(FormatPlaceHolderPrefix))
                    {
						format = FormatPlaceHolderPrefix + format;
					}

				
					// Formats value, which is the scaled value when a scaling factor applied.
					temp = StringFormatter.FormatAsPrintf(format, value);
				}
				else if (!inchValuePrinted)
				{
					// Used when there is neither an inch unit nor a display format.
					temp = value.ToString();
				}
			}
			_StringValue = temp;
		}

		#endregion Private Members
		#region Public Members

        /// <summary>
        /// Converts the value to a uint and uses it as the index to look up items in the
        /// enumeration list. A bit enumeration list uses each item's Description text. A plain
        /// enumeration list looks each Description up through the resource manager. A null value
        /// returns an empty string.
        /// </summary>
        public string formatEnumerationValue(CoDIAValue value)
        {
			string stringValue = string.Empty;
            bool enumListFormattingDone = false;

            // Read the value to be formatted
			uint index = 0;
            if (value != null)
            {
                // Get index, which we use to extract item from the enumeration list
                try
                {
                    // A value that cannot be converted to uint, such as a negative number, goes to
                    // DbC.Fail, and index keeps its default of 0.
                    index = Convert.ToUInt32(value.BoxedValue);
                }
                catch (Exception e)
                {
                    DbC.Fail(this, "Cannot convert variable value to specified enumeration list item. Index is invalid. Original exception: " + e.Message);
                }

                stringValue = string.Empty;
                if (_EnumerationList is BitEnumItemsList) // check for type of enumeration list
                {
                    BitEnumItemsList bitenum = _EnumerationList as BitEnumItemsList;
                    // GetItems can return several items for one index, and each one is appended
                    // followed by the separator.
                    IBitEnumListItem[] items = bitenum.GetItems(index);
                    foreach (IBitEnumListItem item in items)
                    {
                        stringValue += item.Description.ToString();
                        stringValue += BitEnumValueSeparator;
                    }
                    enumListFormattingDone = true;
                }
                // Checked only when no bit enumeration was handled, so at most one of the two
                // branches runs.
                if (!enumListFormattingDone && _EnumerationList is EnumItemsList) // check for type of enumeration list
                {
                    EnumItemsList enumen = _EnumerationList as EnumItemsList;
                    IEnumListItem[] items = enumen.GetItems(index);
                    foreach (IEnumListItem item in items)
                    {
                        stringValue += _ResourceManager.GetString(item.Description);
                        stringValue += BitEnumValueSeparator;
                    }
                    enumListFormattingDone = true;
                }

                // Removes the trailing separator. For example, "Open, Closed, " becomes "Open,
                // Closed". When no item matched, the result is "---".
                if (stringValue != string.Empty)
                {
                    stringValue = stringValue.Remove(stringValue.Length - BitEnumValueSeparator.Length, BitEnumValueSeparator.Length);
                }
                else
                {
                    stringValue = EnumMissingValue;
                }

                // Reached when the list is of neither supported type, or is null. In that case
                // stringValue has already been set to "---".
                if (!enumListFormattingDone) DbC.Fail(this, "Unsupported enumeration type is found. It is not possible to format value as enumeration member.");

            }
			return stringValue;
        }

		/// <summary>
		/// Handles one read result. The client reference is mapped back to its field bit, and the
		/// order of reads is checked against the state machine. The value is stored in the matching
		/// field, and the field is marked as done. Once the item is Ready, the display string is
		/// built and the base ready state is set.
		/// </summary>
		public override void ParseInformation(int clientReference, DataAccessService.ReadResponseData readResponseData)
		{
			CoDIAValue readValue = readResponseData.Value;
			EDDVariableDataFields clientReferenceDescriptor = (EDDVariableDataFields)GetIndexByClientReference(clientReference);

			// Accepts Flags only in the Nothing state, and any other field only in
			// IsPrintableEvaluationCompleted. The other-field test is a mask check against 0xFD.
			bool goodInitialState = ((clientReferenceDescriptor == EDDVariableDataFields.Flags) && (_ReadingState == EDDVariableReadingState.Nothing)) || ((((int)clientReferenceDescriptor & (int)EDDVariableDataFields.AllDataFieldsWithoutFlags) > 0) && (_ReadingState == EDDVariableReadingState.IsPrintableEvaluationCompleted));
			DbC.Require(this, goodInitialState, "Invalid reading state. Check internal state machine");

			bool skipCheck = false;
			// When ProcessReadingResult returns false, nothing is stored and the field's bit stays
			// unset in this call.
			if (ProcessReadingResult(clientReference, readValue))
			{
				// When the read finished with errors, the type assertions below are skipped, and
				// each `as` cast then stores null.
				if (IsReadingFinishedWithErrors(clientReference))
				{
					skipCheck = true;	
				}

				switch (clientReferenceDescriptor)
				{					
					case EDDVariableDataFields.Flags:
						// Applicability, printability and visibility come from
						// readResponseData.Flags, while IsDynamic below comes from the read value
						// itself.
						DataObjectFlagsValue objectFlags = readResponseData.Flags as DataObjectFlagsValue;

						if (objectFlags != null)
						{

							_IsNotApplicable = objectFlags.IsNotApplicable;
							_IsPrintable = objectFlags.IsPrintable;
							_IsVisible = objectFlags.IsVisible;

							// A variable that is not applicable is never printable, whatever its
							// own flag says.
							if (objectFlags.IsNotApplicable)
								_IsPrintable = false;
						}

						
                        if (readValue is DataObjectFlagsValue)
                        {
                            _IsDynamic = new BooleanValue(((DataObjectFlagsValue)readValue).IsDynamic);
                        }

                        // Variables that are not applicable or not visible become Ready without
                        // reading any other field, so their string value is empty.
                        if (_IsNotApplicable || !_IsVisible)
						{
							_ReadingState = EDDVariableReadingState.Ready;
							Log.Trace(this, string.Format("Omit not applicable variable \"{0}\"", Name));
						}
						else
						{
							_ReadingState = EDDVariableReadingState.IsPrintableEvaluationCompleted;
							// Now read other fields, because they are visible
							if (!_readLater)
							{
								addFieldForReading(EDDVariableDataFields.Unit, _EDDVariableObject.Unit);
								addFieldForReading(EDDVariableDataFields.Label, _EDDVariableObject.Label);
								addFieldForReading(EDDVariableDataFields.Value, _EDDVariableObject.Value);
								addFieldForReading(EDDVariableDataFields.Validity, _EDDVariableObject.Validity);
								
								if (_EDDVariableObject is ArithmeticEDDVariable)
								{
									ArithmeticEDDVariable arithVar = _EDDVariableObject as ArithmeticEDDVariable;
									addFieldForReading(EDDVariableDataFields.DisplayFormat, arithVar.DISPLAY_FORMAT);
									addFieldForReading(EDDVariableDataFields.ScalingFactor, arithVar.SCALING_FACTOR);
								}
								else
								{
									// A non-arithmetic variable has no display format or scaling
									// factor, so their bits are preset to let the mask still reach
									// 0xFF.
									_DataFieldsReadyStatus |= EDDVariableDataFields.DisplayFormat;
									_DataFieldsReadyStatus |= EDDVariableDataFields.ScalingFactor;
								}

								if (_EDDVariableObject is EnumerationEDDVariable)
								{
									EnumerationEDDVariable enumVar = _EDDVariableObject as EnumerationEDDVariable;
									addFieldForReading(EDDVariableDataFields.EnumerationList, enumVar.EnumList);
								}
								else
								{
									// Preset for the same reason, so that variables without an
									// enumeration list can still reach 0xFF.
									_DataFieldsReadyStatus |= EDDVariableDataFields.EnumerationList;
								}
								
							}
						}

						break;
					case EDDVariableDataFields.Validity:
						if (!skipCheck)
							DbC.Assert(this, readValue is BooleanValue, "It is expected that received Validity field must be of the BooleanValue type.");
						_Validity = readValue as BooleanValue;
						break;
					case EDDVariableDataFields.Unit:
						if (!skipCheck)
							DbC.Assert(this, readValue is LocalizedStringValue, "It is expected that received Unit field must be of the LocalizedStringValue type.");
						LocalizedStringValue localizedUnit = readValue as LocalizedStringValue;
						// The unit is stored as resolved text, which is what the inch comparison
						// in createStringValue uses.
						_Unit = (localizedUnit != null) ? _ResourceManager.GetString(localizedUnit.Value) : null;
						break;
					case EDDVariableDataFields.Label:
						if (!skipCheck)
							DbC.Assert(this, readValue is LocalizedStringValue, "It is expected that received Label field must be of the LocalizedStringValue type.");
						LocalizedStringValue localizedLabel = readValue as LocalizedStringValue;
						_Label = (localizedLabel != null) ? _ResourceManager.GetString(localizedLabel.Value) : null;
						break;
					case EDDVariableDataFields.Value:
						if (!skipCheck)
                            DbC.Assert(this, readValue != null, "It is expected that received Value field must be not null.");
						_Value = readValue;
						break;
					case EDDVariableDataFields.DisplayFormat:
						if (!skipCheck)
                            DbC.Assert(this, readValue is StringValue, "It is expected that received DisplayFormat field must be of the StringValue type.");
						_DisplayFormat = readValue as StringValue;
						break;
					case EDDVariableDataFields.ScalingFactor:
						if (!skipCheck)
							DbC.Assert(this, readValue is EDDScalingFactor, "It is expected that received ScalingFactor field must be of the EDDScalingFactor type.");
						_ScalingFactor = readValue as EDDScalingFactor;
						break;
					case EDDVariableDataFields.EnumerationList:
						if (!skipCheck)
							DbC.Assert(this, (readValue is EnumItemsList) || (readValue is BitEnumItemsList), "It is expected that received EnumerationList field must be of the BitEnumItemsList or EnumItemsList type.");
						_EnumerationList = readValue as EDDListType;
						break;
					default:
						DbC.Fail(this, "Unknown data field found.");
						break;
				}
				
				// Runs after the switch, so that in the Flags case the newly queued fields and
				// preset bits exist before the mask is compared.
				removeFieldForReading(clientReferenceDescriptor, clientReference);
			}

			// Also reached when ProcessReadingResult returned false, if the item was already
			// Ready.
			if (_ReadingState == EDDVariableReadingState.Ready)
			{
				createStringValue();
				// Don't need anything more
				SetReadyState();
			}
		}

		/// <summary>
		/// False until a Flags read supplies a dynamic flag.
		/// </summary>
		public bool IsDynamic
		{
			get
			{
				bool track = false;
				if (_IsDynamic != null)
				{
					track = (bool)_IsDynamic.BoxedValue;
				}
				return track;
			}
		}

		public string Label
		{
			get
			{
				string label = string.Empty;
				if (_Label != null)
				{
					label = _Label;
				}
				return label;
			}
		}

		/// <summary>
		/// False when Validity was never read, or was stored as null after a failed read.
		/// </summary>
		public bool IsValid
		{
			get
			{
				bool isValid = false;
				if (_Validity != null)
				{
					isValid = (bool)_Validity.BoxedValue;
				}
				return isValid;
			}
		}

		public string Unit
		{
			get
			{
				string unit = string.Empty;
				if (_Unit != null)
				{
					unit = _Unit;
				}
				return unit;
			}
		}

		public CoDIAValue Value
		{
			get
			{
				CoDIAValue returnValue = null;
				if (_Value != null)
				{
					returnValue = _Value;
				}
				return returnValue;
			}
		}

		/// <summary>
		/// Empty until createStringValue runs, either at Ready in ParseInformation or from
		/// SetAllInformation.
		/// </summary>
		public string StringValue
		{
			get
			{
				string stringValue = string.Empty;
				if (_StringValue != null)
				{
					stringValue = _StringValue.ToString();
				}
				return stringValue;
			}
		}

		public bool IsEnumType
		{
			get
			{
				return _EnumerationList != null;
			}
		}

        /// <summary>
        /// Returns the references as strings in the fixed order that SetAllInformation expects. The
        /// order is Value, Label, Unit, Validity, then DisplayFormat and ScalingFactor for
        /// arithmetic variables, or the enumeration list for enumeration variables. The array
        /// length is 6, 5 or 4 to match.
        /// </summary>
        public string[] GetAllInformationReferences()
        {
            DbC.RequireParameterNotNull(this, _EDDVariableObject);

            string[] returnValue;
            if (_EDDVariableObject is ArithmeticEDDVariable)
                returnValue = new string[6];
            else if (_EDDVariableObject is EnumerationEDDVariable)
                returnValue = new string[5];
            else
                returnValue = new string[4];

            returnValue[0] = _EDDVariableObject.Value.ToString();
            returnValue[1] = _EDDVariableObject.Label.ToString();
            returnValue[2] = _EDDVariableObject.Unit.ToString();
            returnValue[3] = _EDDVariableObject.Validity.ToString();

            if (_EDDVariableObject is ArithmeticEDDVariable)
            {
                returnValue[4] = ((ArithmeticEDDVariable)_EDDVariableObject).DISPLAY_FORMAT.ToString();
                returnValue[5] = ((ArithmeticEDDVariable)_EDDVariableObject).SCALING_FACTOR.ToString();
            }
            if (_EDDVariableObject is EnumerationEDDVariable)
            {
                returnValue[4] = ((EnumerationEDDVariable)_EDDVariableObject).EnumList.ToString();
            }

            return returnValue;
        }

		/// <summary>
		/// Fills all fields at once from values in the order of GetAllInformationReferences, and
		/// asserts the count and the type at each position. Unlike ParseInformation, it does not
		/// change the reading state or the field mask.
		/// </summary>
		public void SetAllInformation(CoDIAValue[] values)
		{
			DbC.RequireParameterNotNull(this, values);

            if (_EDDVariableObject is ArithmeticEDDVariable)
                DbC.Require(this, values.Length == 6, "6 values expected but got " + values.Length);
            else if (_EDDVariableObject is EnumerationEDDVariable)
                DbC.Require(this, values.Length == 5, "5 values expected but got " + values.Length);
            else
                DbC.Require(this, values.Length == 4, "4 values expected but got " + values.Length);

			_Value = values[0];

			// Label and Unit are dereferenced without a null check, so the values at positions 1
			// and 2 must be LocalizedStringValue.
			DbC.Assert(this, values[1] is LocalizedStringValue, "It is expected that received Label field must be of the LocalizedStringValue type.");
			LocalizedStringValue localizedLabel = values[1] as LocalizedStringValue;
			_Label = _ResourceManager.GetString(localizedLabel.Value);
			
			DbC.Assert(this, values[2] is LocalizedStringValue, "It is expected that received Unit field must be of the LocalizedStringValue type.");
			LocalizedStringValue localizedUnit = values[2] as LocalizedStringValue;
			_Unit = _ResourceManager.GetString(localizedUnit.Value);

			DbC.Assert(this, values[3] is BooleanValue, "It is expected that received Validity field must be of the BooleanValue type.");
			_Validity = values[3] as BooleanValue;
			
			if (_EDDVariableObject is ArithmeticEDDVariable)
			{
				DbC.Assert(this, values[4] is StringValue, "It is expected that received DisplayFormat field must be of the StringValue type.");
				_DisplayFormat = values[4] as StringValue;

				DbC.Assert(this, values[5] is EDDScalingFactor, "It is expected that received ScalingFactor field must be of the EDDScalingFactor type.");
				_ScalingFactor = values[5] as EDDScalingFactor;
			}

			if (_EDDVariableObject is EnumerationEDDVariable)
			{
				DbC.Assert(this, (values[4] is EnumItemsList) || (values[4] is BitEnumItemsList), "It is expected that received EnumerationList field must be of the BitEnumItemsList or EnumItemsList type.");
				_EnumerationList = values[4] as EDDListType;
			}

			// The string is built only for printable items, so IsPrintable must already be set,
			// which happens when Flags is read.
			if (IsPrintable)
				createStringValue();
		}
		#endregion Public Members
	}
}
