using System.Collections;
using ZenbeFen.Frameworks.GenericUI.GenericInterfaces.CustomControl;
using CoDIA.BasicDataTypes;
using ZenbeFen.PrintUtility.DataAquisition.XML.Elements;
using CoDIA.Extension.DataTypes;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;
using CoDIA.Extension.EDDDataTypes.ListItem;
using CoDIA.Extension.EDDDataTypes.List;
using CoDIA.Extension.EDDDataTypes.VariableType;

namespace ZenbeFen.PrintUtility.DataAquisition
{
	/// <summary>
	/// Central datapool for memorizing the result values of reading commands to the presentation
	/// plugin. Each plugin to be read is memorized in the queue _ParametersQueue with its type of
	/// request in the queue _DatatypeQueue. The queue of references _ReferencesQueue is built for
	/// ease of usage to be used as a empty result class before all data is received.
	/// </summary>
	public class DataReaderPluginDataPool
	{
		/// <summary>
		/// The member selects both the AddResult overload and the expected CoDIAValue subtype. A
		/// result that does not cast to that subtype is logged and the object is left unchanged.
		/// </summary>
		public enum eDataType
		{
			/// <summary>
			/// Memorizes a CoDIA menu parameter, the data is of type LocalizedStringValue.
			/// </summary>
			MenuLabel,

			/// <summary>
			/// Memorizes a CoDIA menu parameter, the data is of type LocalizedStringValue.
			/// </summary>
			MenuHelp,

			/// <summary>
			/// Memorizes a CoDIA menu parameter, the data is of type DataObjectFlagsValue.
			/// </summary>
			MenuFlags,
			/// <summary>
			/// Memorizes a CoDIA menu parameter, the data is of type MenuItemsList.
			/// </summary>
			MenuItems,

			/// <summary>
			/// Memorizes a CoDIA variable parameter, the data is a CoDIAValue containing the value
			/// of the CoDIA variable.
			/// </summary>
			ParameterValue,

			/// <summary>
			/// Memorizes a CoDIA variable parameter, the data is of type LocalizedStringValue.
			/// </summary>
			ParameterLabel,

			/// <summary>
			/// Memorizes a CoDIA variable parameter, the data is of type LocalizedStringValue.
			/// </summary>
			ParameterHelp,

			/// <summary>
			/// Memorizes a CoDIA variable parameter, the data is of type LocalizedStringValue.
			/// </summary>
			ParameterUnit,

			/// <summary>
			/// Memorizes a CoDIA variable parameter, the data is of type DataObjectFlagsValue.
			/// </summary>
			ParameterFlags,

			/// <summary>
			/// Memorizes a CoDIA variable parameter, the data is of type EnumItemsList.
			/// </summary>
			ParameterEnumList,

			/// <summary>
			/// Memorizes a CoDIA variable parameter, the data is of type StringValue containing the value
			/// of the Display_Format Notation.
			/// </summary>
			ParameterDisplayFormat,

			/// <summary>
			/// Memorizes a CoDIA variable parameter, the data is of type EDDVariableType.
			/// </summary>
			ParameterType,

			/// <summary>
			/// Memorizes a CoDIA menu item attribute, the data is a CoDIAValue containing the value
			/// of the CoDIA menu item attribute.
			/// </summary>
			AttributeValue,

			/// <summary>
			/// Memorizes a CoDIA menu item image, the data is a CoDIAValue containing the LocalizedImageValue. 
			/// </summary>
			ImageValue,

			/// <summary>
			/// Memorizes a CoDIA menu item image, the data is a CoDIAValue containing the DataObjectFlagsValue. 
			/// </summary>
			ImageFlags
		}

		/// <summary>
		/// This lock guards the three queues in the Add methods and in AddResult, so entries with
		/// the same index in all three stay together.
		/// </summary>
		private object _Lock;
		private Queue _ParametersQueue;
		private Queue _DatatypeQueue;
		private Queue _ReferencesQueue;
		private IPlugin _Server;
		/// <summary>
		/// The INCH8 and INCH16 display units are passed to Parameter.SetValue for every
		/// ParameterValue result.
		/// </summary>
		private string _Inch8DisplayUnit;
		private string _Inch16DisplayUnit;
		
		/// <summary>
		/// Constructor for DataReaderPluginDataPool
		/// </summary>
		/// <param name="server">
		/// Is needed in this context for possible label translation.
		/// </param>
		/// <param name="inch8Unit">
		/// Value of the display unit for INCH8 values, must be stored in the pool, because it is not present at the parameter
		/// object.
		/// </param>
		/// <param name="inch16Unit">
		/// Value of the display unit for INCH16 values, must be stored in the pool, because it is not present at the parameter
		/// object.
		/// </param>
		public DataReaderPluginDataPool(IPlugin server, string inch8Unit, string inch16Unit)
		{
			_Server = server;
			_ParametersQueue = new Queue();
			_DatatypeQueue = new Queue();
			_ReferencesQueue = new Queue();
			
			_Lock = new object();
			_Inch8DisplayUnit = inch8Unit;
			_Inch16DisplayUnit = inch16Unit;
		}
		
		/// <summary>
		/// Adds a menu to the pool for extend the queues.
		/// </summary>
		/// <param name="reference">
		/// Reference which is used as a new entry which can be sent the the plugin server.
		/// </param>
		/// <param name="menu">
		/// Menu object to be stored in the parameter queue
		/// </param>
		/// <param name="dataType">
		/// Type of the plugin data to be read and stored in the DataReaderPluginDataPool.
		/// </param>
		public void Add(string reference, Menu menu, eDataType dataType)
		{
			// All three enqueues happen under one lock, so a concurrent Add cannot interleave and
			// misalign the queues.
			lock (_Lock)
			{
				_ParametersQueue.Enqueue(menu);
				_DatatypeQueue.Enqueue(dataType);
				_ReferencesQueue.Enqueue(reference);
			}
		}
	
		/// <summary>
		/// Adds a parameter to the pool for extend the queues.
		/// </summary>
		/// <param name="reference">
		/// Reference which is used as a new entry which can be sent the the plugin server.
		/// </param>
		/// <param name="parameter">
		/// Parameter object to be stored in the parameter queue
		/// </param>
		/// <param name="dataType">
		/// Type of the plugin data to be read and stored in the DataReaderPluginDataPool.
		/// </param>
		public void Add(string reference, Parameter parameter, eDataType dataType)
		{
			lock (_Lock)
			{
				_ParametersQueue.Enqueue(parameter);
				_DatatypeQueue.Enqueue(dataType);
				_ReferencesQueue.Enqueue(reference);
			}
		}
		
		/// <summary>
		/// Adds a menu item attribute to the pool for extend the queues.
		/// </summary>
		/// <param name="reference">
		/// Reference which is used as a new entry which can be sent the the plugin server.
		/// </param>
		/// <param name="attribute">
		/// Attribute object to be stored in the parameter queue
		/// </param>
		public void Add(string reference, Attribute attribute)
		{
			lock (_Lock)
			{
				_ParametersQueue.Enqueue(attribute);
				// Attributes carry no data type argument because they only ever request the value.
				_DatatypeQueue.Enqueue(eDataType.AttributeValue);
				_ReferencesQueue.Enqueue(reference);
			}
		}
	
		/// <summary>
		/// Adds a menu item image to the pool for extend the queues.
		/// </summary>
		/// <param name="reference">
		/// Reference which is used as a new entry which can be sent the the plugin server.
		/// </param>
		/// <param name="image">
		/// Image object to be stored in the parameter queue
		/// </param>
		/// <param name="dataType">
		/// Type of the plugin data to be read and stored in the DataReaderPluginDataPool.
		/// </param>
		public void Add(string reference, Image image, eDataType dataType)
		{
			lock (_Lock)
			{
				_ParametersQueue.Enqueue(image);
				_DatatypeQueue.Enqueue(dataType);
				_ReferencesQueue.Enqueue(reference);
			}
		}
		
		/// <summary>
		/// Adds a reading result to the pool, how can be an attribute, image, menu or parameter result.
		/// </summary>
		/// <param name="value">
		/// Result value as CoDIAValue object
		/// </param>
		public void AddResult(object value)
		{
			lock (_Lock)
			{
				// Results must arrive in the same order as the Add calls, because the data type
				// and the target object are dequeued in lockstep. One result for each Add is
				// expected, and the reference queue is not consumed here. A missing or extra
				// result shifts every later result onto the wrong object.
				eDataType type = (eDataType)_DatatypeQueue.Dequeue();
				switch (type)
				{
					case eDataType.AttributeValue: 
						// A null value is logged rather than stored. The attribute value is
						// formatted as plain text, with no enum list, inch flag or display format
						// applied.
						AddResult(_ParametersQueue.Dequeue() as Attribute, value as CoDIAValue);
						break;
					case eDataType.ImageValue:
					case eDataType.ImageFlags:
						AddResult(_ParametersQueue.Dequeue() as Image, type, value as CoDIAValue);
						break;
					case eDataType.MenuLabel:
					case eDataType.MenuHelp:
					case eDataType.MenuFlags:
					case eDataType.MenuItems:
						AddResult(_ParametersQueue.Dequeue() as Menu, type, value as CoDIAValue);
						break;
					case eDataType.ParameterValue:
					case eDataType.ParameterLabel:
					case eDataType.ParameterHelp:
					case eDataType.ParameterUnit:
					case eDataType.ParameterFlags:
					case eDataType.ParameterEnumList:
					case eDataType.ParameterDisplayFormat:
					case eDataType.ParameterType:
						AddResult(_ParametersQueue.Dequeue() as Parameter, type, value as CoDIAValue);
						break;
					default:
						// The parameter queue is not dequeued in this branch, so after a failure
						// it would be one entry out of step with the type queue.
						DbC.Fail(this, "Not supported type: " + type);
						break;
				} 
			}
		}
	
		/// <summary>
		/// Returns all references which are stored in the queue, if references were stored in used in the meantime the return value is nevertheless an
		/// array with the read in elements at the time of the calling of the function.
		/// </summary>
		public string[] GetReferences()
		{
			// This runs under _Lock, so an Add running at the same moment on another thread
			// cannot interleave with the copy and the clear.
			lock (_Lock)
			{
				string[] result = new string[_ReferencesQueue.Count];
				_ReferencesQueue.CopyTo(result, 0);
				// Clearing means each reference is handed out only once. The parameter and type queues
				// keep their entries until the matching result arrives.
				_ReferencesQueue.Clear();
				return result;
			}
		}
		
		private void AddResult(Attribute attribute, CoDIAValue value)
		{
			if (value != null)
			{
				// GetValue falls through to ToXmlString, or to a translation when the value is a
				// LocalizedStringValue.
				attribute.Value = HelperMethods.GetValue(value, _Server, null, null, false, false, null, "Attribute " + attribute.ID);
			}
			else
			{
				Log.Error(this, "Result of " + attribute.ID + " is null");
			}
		}
	
		private void AddResult(Image image, eDataType dataType, CoDIAValue value)
		{
			switch (dataType)
			{
				case eDataType.ImageValue:
					// When the value is null, the cast yields null and the error is logged here,
					// so no separate null check is needed for images.
					LocalizedImageValue locImage = value as LocalizedImageValue;
					if (locImage != null)
					{
						ImageReference imageReference = new ImageReference();
						imageReference.ResourceNamespace = locImage.ResourceNamespace;
						imageReference.ID = locImage.Id;
						image.Reference = imageReference;
					}
					else
					{
						Log.Error(this, "Result of " + image.ID + " is null for ImageValue: " + value);
					}
					break; 
				case eDataType.ImageFlags:
					DataObjectFlagsValue dataObjectFlags = value as DataObjectFlagsValue;
					if (dataObjectFlags != null)
					{
						// Only the first flags result sets visibility and printability. A value
						// already marked as specified, for example one read back from XML, is
						// never overwritten.
						if (!image.VisibilitySpecified)
						{
							image.VisibilitySpecified = true;
							image.Visibility = dataObjectFlags.IsVisible;
						}
						if (!image.PrintabilitySpecified)
						{
							image.PrintabilitySpecified = true;
							image.Printability = dataObjectFlags.IsPrintable;
						}
					}
					else
					{
						Log.Error(this, "Result of " + image.ID + " is null for ImageFlags: " + value);
					}
					break; 
				default: 
					DbC.Fail(this, "Unexpected type: " + dataType);
					break;
			}
		}
	
		private void AddResult(Menu menu, eDataType dataType, CoDIAValue value)
		{
			if (value != null)
			{
				switch (dataType)
				{
					case eDataType.MenuHelp:
						LocalizedStringValue locHelp = value as LocalizedStringValue;
						if (locHelp != null)
						{
							menu.Help = HelperMethods.GetTranslation(_Server, locHelp, "Help of " + menu.ID);
						}
						else
						{
							Log.Error(this, "Result of " + menu.ID + " is null for MenuHelp: " + value);
						}
						break;
					case eDataType.MenuLabel:
						LocalizedStringValue locLabel = value as LocalizedStringValue;
						if (locLabel != null)
						{
							menu.Label = HelperMethods.GetTranslation(_Server, locLabel, "Label of " + menu.ID);
						}
						else
						{
							Log.Error(this, "Result of " + menu.ID + " is null for MenuLabel: " + value);
						}
						break;
					case eDataType.MenuFlags:
						DataObjectFlagsValue dataObjectFlags = value as DataObjectFlagsValue;
						if (dataObjectFlags != null)
						{
							// The Specified fields act as a first-wins guard, the same as for
							// images and parameters.
							if (!menu.VisibilitySpecified)
							{
								menu.VisibilitySpecified = true;
								menu.Visibility = dataObjectFlags.IsVisible;
							}
							if (!menu.PrintabilitySpecified)
							{
								menu.PrintabilitySpecified = true;
								menu.Printability = dataObjectFlags.IsPrintable;
							}
						}
						else
						{
							Log.Error(this, "Result of " + menu.ID + " is null for MenuFlags: " + value);
						}
						break;
					case eDataType.MenuItems:
						MenuItemsList items = value as MenuItemsList;
						if (items != null)
						{
							// The raw MenuItemsList is stored as it is. It is not translated here.
							menu.ItemsInternal = items;
						}
						else
						{
							Log.Error(this, "Result of " + menu.ID + " is null for MenuItems: " + value);
						}
						break;
					default:
						DbC.Fail(this, "Unexpected type: " + dataType);
						break;
				}
			}
			else
			{
				Log.Error(this, "Result of " + menu.ID + "/" + dataType + " is null");
			}
		}
	
		private void AddResult(Parameter parameter, eDataType dataType, CoDIAValue value)
		{
			if (value != null)
			{
				switch (dataType)
				{
					case eDataType.ParameterValue:
						// Formatting, including the inch units, is delegated to Parameter. The
						// enum list and display format it uses come from other results, so their
						// arrival order relative to this value may matter inside SetValue.
						parameter.SetValue(value, _Server, _Inch8DisplayUnit, _Inch16DisplayUnit);
						break;
					case eDataType.ParameterLabel:
						LocalizedStringValue locLabel = value as LocalizedStringValue;
						if (locLabel != null)
						{
							parameter.Label = HelperMethods.GetTranslation(_Server, locLabel, "Label of " + parameter.ID);
						}
						else
						{
							Log.Error(this, "Result of " + parameter.ID + " is null for ParameterLabel: " + value);
						}
						break;
					case eDataType.ParameterHelp:
						LocalizedStringValue locHelp = value as LocalizedStringValue;
						if (locHelp != null)
						{
							parameter.Help = HelperMethods.GetTranslation(_Server, locHelp, "Help of " + parameter.ID);
						}
						else
						{
							Log.Error(this, "Result of " + parameter.ID + " is null for ParameterHelp: " + value);
						}
						break;
					case eDataType.ParameterUnit:
						LocalizedStringValue locUnit = value as LocalizedStringValue;
						if (locUnit != null)
						{
							parameter.Unit = HelperMethods.GetTranslation(_Server, locUnit, "Unit of " + parameter.ID);
						}
						else
						{
							Log.Error(this, "Result of " + parameter.ID + " is null for ParameterUnit: " + value);
						}
						break;
					case eDataType.ParameterFlags:
						DataObjectFlagsValue dataObjectFlags = value as DataObjectFlagsValue;
						if (dataObjectFlags != null)
						{
							if (!parameter.VisibilitySpecified)
							{
								parameter.VisibilitySpecified = true;
								parameter.Visibility = dataObjectFlags.IsVisible;
							}
							if (!parameter.PrintabilitySpecified)
							{
								parameter.PrintabilitySpecified = true;
								parameter.Printability = dataObjectFlags.IsPrintable;
							}
						}
						else
						{
							Log.Error(this, "Result of " + parameter.ID + " is null for ParameterFlags: " + value);
						}
						break;
					case eDataType.ParameterDisplayFormat:
						StringValue dispFormat = value as StringValue;
						if (dispFormat != null)
						{
							parameter.DisplayFormat = dispFormat.Value;
						}
						else
						{
							Log.Error(this, "Result of " + parameter.ID + " is null for ParameterDisplayFormat: " + value);
						}
						break;
					case eDataType.ParameterEnumList:
						// The value is passed on without a type check. Parameter.SetList decides
						// how to handle a value that is not an enum list.
						parameter.SetList(value);
						break;
					case eDataType.ParameterType:
						EDDVariableType eddVariableType = value as EDDVariableType;
						if (eddVariableType != null)
						{
							parameter.EDDType = eddVariableType;
						}
						else
						{
							Log.Error(this, "Result of " + parameter.ID + " is null for ParameterType: " + value);
						}
						break;
					default:
						DbC.Fail(this, "Unexpected type: " + dataType);
						break;
				}
			}
			else
			{
				Log.Error(this, "Result of " + parameter.ID + "/" + dataType + " is null");
			}
		}
}
}
