using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using global::CoDIA.BasicDataTypes;
using global::CoDIA.Extension.DataTypes;
using global::CoDIA.Extension.EDDDataTypes.List;
using global::CoDIA.Extension.EDDDataTypes.ListItem;
using global::CoDIA.Extension.Frameworks.DataObjects;
using global::CoDIA.Extension.Frameworks.DataObjects.DataObjects.Framework;
using global::CoDIA.Extension.Frameworks.DataObjects.RulesAndDependencies;
using global::CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects;
using global::CoDIA.Frameworks.DeviceApplicationModules.EDDL.EDDLBuilder;
using global::CoDIA.Infrastructure.AsynchronousExecution;
using global::CoDIA.Infrastructure.Exceptions;
using global::CoDIA.Infrastructure.Logging;
using global::CoDIA.Services.Application.DataAccess;
using global::CoDIA.Services.Application.DataAccess.DataAccessService;
using global::CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService.DataAccessClientData;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes.MenuItems;
using ZenbeFen.Frameworks.GenericUI.Data.EddEntities;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities;
using ZenbeFen.Frameworks.GenericUI.EddEntities.Properties;
using ZenbeFen.Frameworks.GenericUI.Observers;
using ZenbeFen.Frameworks.GenericUI.Observers.Edd;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.CoDIA
{
	/// <summary>
	/// The DTM bridge's observer manager over a CoDIA data access (the device model's data set, as the port
	/// hands it out to this manager as its client). It feeds the EDD entities of every GenericUI user: the
	/// values are read and written through the data access; the items' other attributes (label, help, unit,
	/// enumeration, ranges, handling, menu items and their validity, menu style, images) and the methods come from
	/// the data set's EDD data objects. An observer delivers its value to each new subscriber at once (the
	/// answer of its first read) and again when the data object tells a change.
	/// </summary>
	public class CodiaObserverManager : IObserverManager, IDataAccessClient
	{
		private const string ParametersPrefix = "Parameters.";
		private readonly Dictionary<IEddEntity, MethodObserver> _MethodObservers = new Dictionary<IEddEntity, MethodObserver>();
		private int _RequestId;
		private CoDIAException _LastResult;
		private ReadResponseData[] _LastRead;
		private bool _Reading;

		/// <summary>The data access the observers read and write through (the port's server for this client).</summary>
		public IDataAccessServer DataAccess { get; set; }

		/// <summary>The data objects and methods behind the data access, where it is a data set's.</summary>
		protected EDDModel Model
		{
			get
			{
				DatasetDataAccessServer server = DataAccess as DatasetDataAccessServer;
				return server != null ? server.Model : null;
			}
		}

		/// <summary>Updates are raised in the thread that changed the data.</summary>
		public ISynchronizeInvoke GetObserverUpdatesConsumerSynchronizingObject()
		{
			return null;
		}

		public IObserver CreateObserver(IEddEntity entity, Type observerType)
		{
			if (observerType == typeof(IEddLabelObserver)) return new TextObserver(this, entity, TextKind.Label);
			if (observerType == typeof(IEddHelpObserver)) return new TextObserver(this, entity, TextKind.Help);
			if (observerType == typeof(IEddHelpLinkObserver)) return new TextObserver(this, entity, TextKind.HelpLink);
			if (observerType == typeof(IEddStyleObserver)) return new TextObserver(this, entity, TextKind.Style);
			if (observerType == typeof(IEddValidityObserver)) return new ValidityObserver(this, entity);
			if (observerType == typeof(IEddMenuItemsObserver)) return new MenuItemsObserver(this, entity);
			if (observerType == typeof(IEddVariableObserver)) return new VariableObserver(this, entity);
			if (observerType == typeof(IEddHandlingObserver)) return new HandlingObserver(this, entity);
			if (observerType == typeof(IEddImagePathObserver) || observerType == typeof(IEddImageLinkObserver)
				|| observerType == typeof(IEddImageParameterSelectedForVisibilityObserver)) return new ImageObserver(this, entity);
			if (observerType == typeof(IEddMethodExecutionObserver) || observerType == typeof(IEddMethodResultObserver))
			{
				MethodObserver method;
				if (!_MethodObservers.TryGetValue(entity, out method))
				{
					method = new MethodObserver(this, entity);
					_MethodObservers[entity] = method;
				}
				return method;
			}
			return null;
		}

		internal DataObjectBase DataObject(string name)
		{
			EDDModel model = Model;
			return model != null && name != null ? model[name] : null;
		}

		internal SequenceRule Method(string name)
		{
			EDDModel model = Model;
			return model != null && name != null ? model.GetMethod(name) : null;
		}

		/// <summary>Reads the value of a data object through the data access; null when the read failed.</summary>
		internal CoDIAValue Read(string name, out DataObjectFlagsValue flags)
		{
			flags = null;
			if (DataAccess == null) return null;
			_LastRead = null;
			_Reading = true;
			DataAccess.ReadDataObjectsRequest(++_RequestId, new[] { new DataReference(new DataObjectReferenceValue(ParametersPrefix + name), 1) });
			_Reading = false;
			if (_LastResult == null || !_LastResult.IsSuccess() || _LastRead == null || _LastRead.Length == 0) return null;
			flags = _LastRead[0].Flags as DataObjectFlagsValue;
			return _LastRead[0].Value;
		}

		/// <summary>Writes the value of a data object through the data access; true when it was written.</summary>
		internal bool Write(string name, CoDIAValue value)
		{
			if (DataAccess == null || value == null) return false;
			_LastResult = null;
			DataAccess.WriteDataObjectsRequest(++_RequestId, new[] { new WriteRequestData(new DataObjectReferenceValue(ParametersPrefix + name), 1, value) });
			if (_LastResult != null && !_LastResult.IsSuccess()) Log.Notice(this, "Writing " + name + " failed: " + _LastResult.Message);
			return _LastResult != null && _LastResult.IsSuccess();
		}

		/// <summary>The answer of a read of another user of the bridge's data access (not the observers') resumes its sequence.</summary>
		public void ReadDataObjectsResponse(int requestID, CoDIAException result, ReadResponseData[] dataObjects)
		{
			if (!_Reading)
			{
				CoRoutine.ContinueSequence(requestID, new ReadDataObjectsResponse(requestID, result, dataObjects));
				return;
			}
			_LastResult = result;
			_LastRead = dataObjects;
		}

		public void WriteDataObjectsResponse(int requestID, CoDIAException result, int[] clientReferences)
		{
			_LastResult = result;
		}

		#region observers

		/// <summary>Base of the observers: one entity's data object, change events, first delivery on subscription.</summary>
		private abstract class ObserverBase : IObserver, IDisposable
		{
			protected readonly CodiaObserverManager Manager;
			protected readonly IEddEntity Entity;
			private readonly List<DataObjectBase> _Watched = new List<DataObjectBase>();
			private EventHandler _ValueChanged;
			private bool _IsDisposed;

			protected ObserverBase(CodiaObserverManager manager, IEddEntity entity)
			{
				Manager = manager;
				Entity = entity;
				Watch(DataObject);
			}

			protected DataObjectBase DataObject
			{
				get { return Manager.DataObject(Entity.EntityName); }
			}

			/// <summary>The data object of the menu the entity stands in (null at the root).</summary>
			protected EDDMenuDataObject ParentMenu
			{
				get
				{
					EddEntity entity = Entity as EddEntity;
					IEddEntity parent = entity != null ? entity.FilterParent(typeof(IEddEntity)) : null;
					return parent != null ? Manager.DataObject(parent.EntityName) as EDDMenuDataObject : null;
				}
			}

			protected void Watch(DataObjectBase dataObject)
			{
				if (dataObject != null && !_Watched.Contains(dataObject))
				{
					dataObject.AttributeChanged += OnAttributeChanged;
					dataObject.ValueChanged += OnValueChanged;
					_Watched.Add(dataObject);
				}
			}

			public bool IsDisposed
			{
				get { return _IsDisposed; }
			}

			public event EventHandler ValueChanged
			{
				add
				{
					_ValueChanged += value;
					if (value != null) value(this, EventArgs.Empty);
				}
				remove { _ValueChanged -= value; }
			}

			/// <summary>An attribute has changed: the observer's data is delivered again.</summary>
			private void OnAttributeChanged(DataObjectBase dataObject, string attribute)
			{
				if (!_IsDisposed)
				{
					Refresh();
					RaiseValueChanged();
				}
			}

			private void OnValueChanged(DataObjectBase dataObject)
			{
				if (!_IsDisposed && Refresh()) RaiseValueChanged();
			}

			/// <summary>Reads the data again; true when the value changed.</summary>
			protected virtual bool Refresh()
			{
				return true;
			}

			protected void RaiseValueChanged()
			{
				EventHandler handler = _ValueChanged;
				if (handler != null) handler(this, EventArgs.Empty);
			}

			public void Dispose()
			{
				foreach (DataObjectBase dataObject in _Watched)
				{
					dataObject.AttributeChanged -= OnAttributeChanged;
					dataObject.ValueChanged -= OnValueChanged;
				}
				_Watched.Clear();
				_ValueChanged = null;
				_IsDisposed = true;
			}
		}

		private enum TextKind { Label, Help, HelpLink, Style }

		/// <summary>Label (the description's, else the item's name), help, help link and menu style.</summary>
		private sealed class TextObserver : ObserverBase, IEddLabelObserver, IEddHelpObserver, IEddHelpLinkObserver, IEddStyleObserver
		{
			private readonly TextKind _Kind;

			public TextObserver(CodiaObserverManager manager, IEddEntity entity, TextKind kind)
				: base(manager, entity)
			{
				_Kind = kind;
			}

			public string Value
			{
				get
				{
					DataObjectBase dataObject = DataObject;
					switch (_Kind)
					{
						case TextKind.Label:
							return dataObject != null && !string.IsNullOrEmpty(dataObject.Label) ? dataObject.Label : Entity.EntityName;
						case TextKind.Help:
							return dataObject != null && dataObject.Help != null ? dataObject.Help.ToString() : string.Empty;
						case TextKind.Style:
							EDDMenuDataObject menu = dataObject as EDDMenuDataObject;
							return menu != null && menu.Style != null ? menu.Style : string.Empty;
						default:
							return string.Empty;
					}
				}
			}
		}

		/// <summary>Valid while the data object is visible and its item in the parent menu is valid.</summary>
		private sealed class ValidityObserver : ObserverBase, IEddValidityObserver
		{
			private bool _Value;

			public ValidityObserver(CodiaObserverManager manager, IEddEntity entity)
				: base(manager, entity)
			{
				Watch(ParentMenu);
				_Value = Calculate();
			}

			public bool Value
			{
				get { return _Value; }
			}

			private bool Calculate()
			{
				DataObjectBase dataObject = DataObject;
				if (dataObject != null && !dataObject.IsVisible) return false;
				EDDMenuDataObject parent = ParentMenu;
				int index = parent != null ? parent.Items.IndexOf(Entity.EntityName) : -1;
				return index < 0 || parent.IsItemValid(index);
			}

			protected override bool Refresh()
			{
				bool value = Calculate();
				bool changed = value != _Value;
				_Value = value;
				return changed;
			}
		}

		/// <summary>
		/// The items of a menu in menu order: a menu, a method or a variable of the data set by its name, the
		/// EDD keywords SEPARATOR (a horizontal separator), COLUMNBREAK (a vertical one) and ROWBREAK; a name the data set does not hold is left out.
		/// </summary>
		private sealed class MenuItemsObserver : ObserverBase, IEddMenuItemsObserver
		{
			public MenuItemsObserver(CodiaObserverManager manager, IEddEntity entity)
				: base(manager, entity)
			{
			}

			public IEddMenuItem[] Value
			{
				get
				{
					List<IEddMenuItem> items = new List<IEddMenuItem>();
					EDDMenuDataObject menu = DataObject as EDDMenuDataObject;
					if (menu == null) return items.ToArray();
					foreach (string name in menu.Items)
					{
						IEddMenuItem item = CreateMenuItem(name);
						if (item != null) items.Add(item);
						else Log.Info(Manager, "Menu " + menu.Tag + ": item " + name + " is not in the data set.");
					}
					return items.ToArray();
				}
			}

			private IEddMenuItem CreateMenuItem(string name)
			{
				switch (name)
				{
					case "SEPARATOR": return new EddHorizontalSeparatorMenuItem();
					case "COLUMNBREAK": return new EddVerticalSeparatorMenuItem();
					case "ROWBREAK": return new EddRowBreakMenuItem();
				}
				DataObjectBase dataObject = Manager.DataObject(name);
				if (dataObject is EDDImageDataObject) return new EddImageMenuItem(new EddEntityRef(name, EddEntityType.Var), EddMenuItemQualifiers.None, DisplayOptions.RegularImage);
				if (dataObject is EDDMenuDataObject) return new EddEntityMenuItem(new EddEntityRef(name, EddEntityType.Menu), EddMenuItemQualifiers.None);
				if (dataObject != null) return new EddEntityMenuItem(new EddEntityRef(name, EddEntityType.Var), EddMenuItemQualifiers.None);
				if (Manager.Method(name) != null) return new EddEntityMenuItem(new EddEntityRef(name, EddEntityType.Method), EddMenuItemQualifiers.None);
				return null;
			}
		}

		/// <summary>
		/// An image: its picture (the file beside the description; a blank placeholder where it is missing), the
		/// menu or method it links to, and the parameters it is shown for ("Name" or "Name:min-max:value").
		/// </summary>
		private sealed class ImageObserver : ObserverBase, IEddImagePathObserver, IEddImageLinkObserver, IEddImageParameterSelectedForVisibilityObserver
		{
			public ImageObserver(CodiaObserverManager manager, IEddEntity entity)
				: base(manager, entity)
			{
			}

			private EDDImageDataObject Image
			{
				get { return DataObject as EDDImageDataObject; }
			}

			Image IEddImagePathObserver.Value
			{
				get
				{
					EDDImageDataObject image = Image;
					if (image == null || string.IsNullOrEmpty(image.Path)) return null;
					return System.IO.File.Exists(image.Path) ? System.Drawing.Image.FromFile(image.Path) : new Bitmap(16, 16);
				}
			}

			IEddEntityRef IEddImageLinkObserver.Value
			{
				get
				{
					EDDImageDataObject image = Image;
					if (image == null || string.IsNullOrEmpty(image.Link)) return null;
					return new EddEntityRef(image.Link, Manager.DataObject(image.Link) is EDDMenuDataObject ? EddEntityType.Menu : EddEntityType.Method);
				}
			}

			IEddEntityRef[] IEddImageParameterSelectedForVisibilityObserver.Value
			{
				get
				{
					EDDImageDataObject image = Image;
					List<IEddEntityRef> parameters = new List<IEddEntityRef>();
					if (image != null && image.Parameters != null)
					{
						foreach (string parameter in image.Parameters) parameters.Add(new EddEntityRef(parameter, EddEntityType.Var));
					}
					return parameters.ToArray();
				}
			}
		}

		/// <summary>A method can be run (Writeable) when the data set holds it.</summary>
		private sealed class HandlingObserver : ObserverBase, IEddHandlingObserver
		{
			public HandlingObserver(CodiaObserverManager manager, IEddEntity entity)
				: base(manager, entity)
			{
			}

			public EddHandlingFlags Value
			{
				get { return Manager.Method(Entity.EntityName) != null ? EddHandlingFlags.Writeable : 0; }
			}
		}

		/// <summary>Runs the data set's method (its wizard is shown); the result names the method to open as the DTM function.</summary>
		private sealed class MethodObserver : ObserverBase, IEddMethodExecutionObserver, IEddMethodResultObserver
		{
			private MethodResult _Result;

			public MethodObserver(CodiaObserverManager manager, IEddEntity entity)
				: base(manager, entity)
			{
			}

			MethodResult IEddMethodResultObserver.Value
			{
				get { return _Result; }
			}

			public void Execute()
			{
				SequenceRule method = Manager.Method(Entity.EntityName);
				if (method == null)
				{
					throw new GuiInvalidOperationException("The data set has no method " + Entity.EntityName + ".");
				}
				method.Show();
				_Result = new MethodResult(Entity.EntityName, eMethodPostAction.CreateNew);
				RaiseValueChanged();
			}
		}

		/// <summary>The value (read through the data access) and the attributes of a variable.</summary>
		private sealed class VariableObserver : ObserverBase, IEddVariableObserver
		{
			private IEddVariableValue _Value = EddVariableValue.Empty;

			public VariableObserver(CodiaObserverManager manager, IEddEntity entity)
				: base(manager, entity)
			{
				ReadValue();
			}

			public IEddVariableValue Value
			{
				get { return _Value; }
			}

			public string Unit
			{
				get
				{
					EDDFloatDataObject floatObject = DataObject as EDDFloatDataObject;
					return floatObject != null && floatObject.Unit != null ? floatObject.Unit.ToString() : string.Empty;
				}
			}

			public string DisplayFormat
			{
				get { return string.Empty; }
			}

			public string EditFormat
			{
				get { return string.Empty; }
			}

			public IEddEnumItem[] EnumItems
			{
				get
				{
					List<IEddEnumItem> items = new List<IEddEnumItem>();
					EnumItemsList list = Enumeration(DataObject);
					if (list != null)
					{
						foreach (IEnumListItem item in list)
						{
							EnumListItem listItem = item as EnumListItem;
							string label = listItem != null && listItem.Description != null ? listItem.Description.ToString() : item.Value.ToString();
							items.Add(new EddEnumItem(NativeOf(DataObject, item.Value), label, string.Empty));
						}
					}
					return items.ToArray();
				}
			}

			public IEddRangeInterval[] Ranges
			{
				get
				{
					List<IEddRangeInterval> ranges = new List<IEddRangeInterval>();
					EDDFloatDataObject floatObject = DataObject as EDDFloatDataObject;
					if (floatObject != null && floatObject.Range != null)
					{
						foreach (NumericRange range in floatObject.Range) ranges.Add(new RangeInterval(((CoDIAValue)range.Min).BoxedValue, ((CoDIAValue)range.Max).BoxedValue));
					}
					return ranges.ToArray();
				}
			}

			/// <summary>Virtual for a variable of the DTM only (never on the device, such as a wizard's buttons; a
			/// button only while enabled; a wizard's page pointer also readable while the wizard is not running: its
			/// navigation area is shown), else writable unless the data object is read-only on the device.</summary>
			public EddVariableHandling Handling
			{
				get
				{
					WizardButtonDataObject button = DataObject as WizardButtonDataObject;
					if (button != null) return button.IsEnabled ? EddVariableHandling.Virtual : 0;
					WizardPagePointerDataObject pagePointer = DataObject as WizardPagePointerDataObject;
					if (pagePointer != null) return pagePointer.IsWizardRunning ? EddVariableHandling.Virtual : EddVariableHandling.Virtual | EddVariableHandling.Read;
					return DataObject != null && DataObject.IsLocal ? EddVariableHandling.Virtual : DataObject != null && !DataObject.IsDeviceWritable ? 0 : EddVariableHandling.Write;
				}
			}

			public bool WriteValue(IEddVariableValue value)
			{
				DataObjectBase dataObject = DataObject;
				CoDIAValue codiaValue = dataObject != null && value != null ? ToCoDIAValue(dataObject, value.NativeValue) : null;
				bool written = codiaValue != null && Manager.Write(Entity.EntityName, codiaValue);
				ReadValue();
				RaiseValueChanged();
				return written;
			}

			protected override bool Refresh()
			{
				return ReadValue();
			}

			private bool ReadValue()
			{
				DataObjectFlagsValue flags;
				CoDIAValue value = Manager.Read(Entity.EntityName, out flags);
				DataObjectBase dataObject = DataObject;
				IEddVariableValue newValue = value == null || dataObject == null ? EddVariableValue.Empty
					: new EddVariableValue(value.BoxedValue, new VariableType(TypeCodeOf(dataObject)));
				bool changed = !Equals(newValue.NativeValue, _Value.NativeValue);
				_Value = newValue;
				return changed;
			}
		}

		#endregion

		#region EDD types of the data objects

		private static EnumItemsList Enumeration(DataObjectBase dataObject)
		{
			if (dataObject is EDDEnumerated8DataObject) return ((EDDEnumerated8DataObject)dataObject).Enumeration;
			if (dataObject is EDDEnumerated16DataObject) return ((EDDEnumerated16DataObject)dataObject).Enumeration;
			if (dataObject is EDDEnumerated32DataObject) return ((EDDEnumerated32DataObject)dataObject).Enumeration;
			if (dataObject is EDDBitEnumerated16DataObject) return ((EDDBitEnumerated16DataObject)dataObject).Enumeration;
			return null;
		}

		private static EddVariableTypeCode TypeCodeOf(DataObjectBase dataObject)
		{
			if (dataObject is EDDBitEnumerated16DataObject) return EddVariableTypeCode.BitEnumeration;
			if (Enumeration(dataObject) != null) return EddVariableTypeCode.Enumerated;
			if (dataObject is FloatDataObject) return EddVariableTypeCode.Float32;
			if (dataObject is StringDataObject) return EddVariableTypeCode.String;
			return EddVariableTypeCode.Unsigned32;
		}

		/// <summary>A value in the data object's own type (byte, ushort, uint, float, string).</summary>
		private static object NativeOf(DataObjectBase dataObject, object value)
		{
			if (dataObject is U8DataObject) return System.Convert.ToByte(value);
			if (dataObject is U16DataObject) return System.Convert.ToUInt16(value);
			if (dataObject is U32DataObject) return System.Convert.ToUInt32(value);
			if (dataObject is FloatDataObject) return System.Convert.ToSingle(value);
			return System.Convert.ToString(value);
		}

		/// <summary>The CoDIA value for a data object; null when the value does not fit its type.</summary>
		private static CoDIAValue ToCoDIAValue(DataObjectBase dataObject, object value)
		{
			try
			{
				object native = NativeOf(dataObject, value);
				if (native is byte) return new U8Value((byte)native);
				if (native is ushort) return new U16Value((ushort)native);
				if (native is uint) return new U32Value((uint)native);
				if (native is float) return new FloatValue((float)native);
				return new StringValue((string)native);
			}
			catch (OverflowException)
			{
				return null;
			}
			catch (FormatException)
			{
				return null;
			}
		}

		/// <summary>A data object's type; its range is that of the type (the description declares no string length,
		/// so every text is in range).</summary>
		private sealed class VariableType : IEddVariableType, IEddTypeRange
		{
			public VariableType(EddVariableTypeCode code)
			{
				VariableTypeCode = code;
			}

			public EddVariableTypeCode VariableTypeCode { get; private set; }
			public bool ScalingFactorEnabled { get { return false; } }
			public double ScalingFactor { get { return 1; } }
			public IEddTypeRange TypeRange { get { return this; } }
			object IEddTypeRange.Max { get { return null; } }

			bool IEddTypeRange.IsValueInRange(string value, out bool valueTooLong)
			{
				valueTooLong = false;
				return true;
			}
		}

		private sealed class RangeInterval : IEddRangeInterval
		{
			public RangeInterval(object min, object max)
			{
				Min = min;
				Max = max;
			}

			public object Min { get; private set; }
			public object Max { get; private set; }
		}

		#endregion
	}
}
