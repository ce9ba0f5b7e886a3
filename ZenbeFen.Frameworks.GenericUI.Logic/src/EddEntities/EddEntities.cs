/*
 * Entities for menus, variables, methods, images, charts, graphs and edit displays. Each entity
 * keeps its values in property objects (label, help, validity and others), attaches their
 * observers in OnInitialize and detaches them in OnDeinitialize. Every change of validity is
 * copied into the entity's item state machine proxy. The menu and the variable are observable
 * properties themselves: setting their observer subscribes to ValueChanged and reads the value at
 * once. The variable also drives an edit state machine. BeginEdit keeps the current value, EndEdit
 * writes through the variable observer, and a completed cancel or escape transition puts the kept
 * value back.
 */
using System;
using System.Drawing;
using CoDIA.Infrastructure.DesignByContract;
using ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Data.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Data.EddEntities.Properties;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities;
using ZenbeFen.Frameworks.GenericUI.EddEntities.Properties;
using ZenbeFen.Frameworks.GenericUI.Observers;

// The entity layer of the user interface (missing from the folder; the doc comments name the classes
// ZenbeFen.Frameworks.GenericUI.Logic.EddEntities.*). Each entity takes its data from observers that the DTM
// bridge's observer manager creates on Initialize (see EddEntity), and shows its validity in its state
// machine's parallel states.
namespace ZenbeFen.Frameworks.GenericUI.Logic.EddEntities
{
	/// <summary>An EDD menu: label, help, items and validity.</summary>
	public class EddMenu : EddMenuableEntity, IEddLabelProperty, IEddHelpProperty, IEddMenuItemsProperty,
		IEddValidityProperty, IEddEntityStateMachineSupport, IEddMenuQualifiersProperty, IObservableProperty
	{
		/// <summary>
		/// Set only through the explicit IObservableProperty.Observer below; its value becomes
		/// Style.
		/// </summary>
		private IEddStyleObserver _StyleObserver;

		private readonly EddLabelProperty _LabelProperty;
		private readonly EddHelpProperty _HelpProperty;
		private readonly EddMenuItemsProperty _MenuItemsProperty;
		private readonly EddValidityProperty _ValidityProperty;
		/// <summary>
		/// Receives the menu's validity from the handler the constructor attaches to the validity
		/// property.
		/// </summary>
		private readonly EddItemStateMachineProxy _StateMachine = new EddItemStateMachineProxy();
		private EddAccessType _Access;

		public EddMenu(IEddEntityRef entityRef, EddMenuItemQualifiers menuQualifiers, EddMenu parentEntity)
			: base(entityRef, menuQualifiers, parentEntity)
		{
			// Only menu references are accepted; any other entity type fails the contract.
			DbC.Require(this, entityRef.EntityType == EddEntityType.Menu, "The 'entityRef' argument must refer to a Menu.");
			_LabelProperty = new EddLabelProperty(this);
			// The label is not forced to end with a colon.
			_LabelProperty.EnsureLabelEndsWithColon = false;
			_HelpProperty = new EddHelpProperty(this);
			_MenuItemsProperty = new EddMenuItemsProperty(this);
			_ValidityProperty = new EddValidityProperty(this);
			// Every validity change is copied into the state machine proxy, so the proxy's state
			// follows the observer's validity.
			_ValidityProperty.ValidityChanged += delegate { _StateMachine.SetValidity(Validity); };
			// A child menu takes its parent's access once, at construction, and a menu without a
			// parent starts with Read. A later change of the parent's Access does not reach
			// children already built.
			_Access = parentEntity != null ? parentEntity.Access : EddAccessType.Read;
		}

		/// <summary>The access the menu's data is read with (the root's is set by the menu manager).</summary>
		public EddAccessType Access
		{
			get { return _Access; }
			set { _Access = value; }
		}

		public override EddAccessType GetAccessType()
		{
			return _Access;
		}

		private string _Style;

		/// <summary>The menu's EDD style (WINDOW, DIALOG, PAGE, GROUP, MENU, TABLE ...); empty: none given.</summary>
		public string Style
		{
			get { return _Style ?? string.Empty; }
			set
			{
				// Null and empty compare equal here, so going from null to empty raises nothing.
				// The field keeps the value as given, possibly null, while the getter maps null to
				// empty.
				if (Style != (value ?? string.Empty))
				{
					_Style = value;
					EventHandler handler = StyleChanged;
					if (handler != null) handler(this, EventArgs.Empty);
				}
			}
		}

		public event EventHandler StyleChanged;

		public EddItemStateMachineProxy StateMachine
		{
			get { return _StateMachine; }
		}

		protected override void OnInitialize()
		{
			InitializeObservableProperty(_LabelProperty);
			InitializeObservableProperty(_HelpProperty);
			InitializeObservableProperty(_MenuItemsProperty);
			InitializeObservableProperty(_ValidityProperty);
			// Registering the menu itself attaches the style observer through the explicit
			// Observer setter, together with the other properties.
			InitializeObservableProperty(this);
		}

		protected override void OnDeinitialize()
		{
			DeinitializeObservableProperty(_LabelProperty);
			DeinitializeObservableProperty(_HelpProperty);
			DeinitializeObservableProperty(_MenuItemsProperty);
			DeinitializeObservableProperty(_ValidityProperty);
			DeinitializeObservableProperty(this);
		}

		// The menu's own observable property: its style.
		Type IObservableProperty.GetExpectedObserverType() { return typeof(IEddStyleObserver); }

		IObserver IObservableProperty.Observer
		{
			get { return _StyleObserver; }
			set
			{
				// The old observer is unsubscribed first, so the menu never listens to two style
				// observers. A value that is not a style observer is stored as null and leaves
				// Style as it was.
				if (_StyleObserver != null) _StyleObserver.ValueChanged -= OnStyleObserverValueChanged;
				_StyleObserver = value as IEddStyleObserver;
				if (_StyleObserver != null)
				{
					_StyleObserver.ValueChanged += OnStyleObserverValueChanged;
					// The style is read at once, so the menu has it without waiting for the first
					// change.
					OnStyleObserverValueChanged(_StyleObserver, EventArgs.Empty);
				}
			}
		}

		private void OnStyleObserverValueChanged(object sender, EventArgs e)
		{
			// Goes through the Style setter, so StyleChanged fires only when the text really
			// differs.
			Style = _StyleObserver.Value;
		}

		public string Label { get { return _LabelProperty.Label; } set { _LabelProperty.Label = value; } }
		public event EventHandler LabelChanged { add { _LabelProperty.LabelChanged += value; } remove { _LabelProperty.LabelChanged -= value; } }
		public bool EnsureLabelEndsWithColon { get { return _LabelProperty.EnsureLabelEndsWithColon; } set { _LabelProperty.EnsureLabelEndsWithColon = value; } }
		public IEddLabelObserver LabelObserver { get { return _LabelProperty.LabelObserver; } set { _LabelProperty.LabelObserver = value; } }

		public string Help { get { return _HelpProperty.Help; } set { _HelpProperty.Help = value; } }
		public event EventHandler HelpChanged { add { _HelpProperty.HelpChanged += value; } remove { _HelpProperty.HelpChanged -= value; } }
		public IEddHelpObserver HelpObserver { get { return _HelpProperty.HelpObserver; } set { _HelpProperty.HelpObserver = value; } }

		public IEddMenuItem[] MenuItems { get { return _MenuItemsProperty.MenuItems; } set { _MenuItemsProperty.MenuItems = value; } }
		public event EventHandler MenuItemsChanged { add { _MenuItemsProperty.MenuItemsChanged += value; } remove { _MenuItemsProperty.MenuItemsChanged -= value; } }
		public IEddMenuItemsObserver MenuItemsObserver { get { return _MenuItemsProperty.MenuItemsObserver; } set { _MenuItemsProperty.MenuItemsObserver = value; } }

		public bool Validity { get { return _ValidityProperty.Validity; } set { _ValidityProperty.Validity = value; } }
		public event EventHandler ValidityChanged { add { _ValidityProperty.ValidityChanged += value; } remove { _ValidityProperty.ValidityChanged -= value; } }
		public IEddValidityObserver ValidityObserver { get { return _ValidityProperty.ValidityObserver; } set { _ValidityProperty.ValidityObserver = value; } }
	}

	/// <summary>
	/// An EDD variable: its data comes from the variable observer (value, unit, formats, enumeration, ranges,
	/// handling) and the label, help and validity observers. An edit runs through the edit state machine:
	/// <see cref="BeginEdit"/> keeps the value, <see cref="EndEdit"/> writes the value set meanwhile through
	/// the observer, <see cref="CancelEdit"/> restores the kept value.
	/// </summary>
	public class EddVariable : EddVariableBase, IEddVariable, IEddLabelProperty, IEddHelpProperty, IEddHelpLinkProperty,
		IEddValidityProperty, IEddEntityStateMachineSupport, IEddEntityStatusProperty, IEddMenuQualifiersProperty, IObservableProperty
	{
		private readonly EddLabelProperty _LabelProperty;
		private readonly EddHelpProperty _HelpProperty;
		private readonly EddHelpLinkProperty _HelpLinkProperty;
		private readonly EddValidityProperty _ValidityProperty;
		private readonly EddItemStateMachineProxy _StateMachine = new EddItemStateMachineProxy();
		/// <summary>
		/// Holds EntityState; each completed transition is handled in
		/// OnEditStateMachineTransitionCompleted.
		/// </summary>
		private readonly EddVariableEditStateMachine _EditStateMachine = new EddVariableEditStateMachine();
		private IEddVariableObserver _Observer;
		/// <summary>
		/// Never null: the VariableValue setter maps null to Empty.
		/// </summary>
		private IEddVariableValue _VariableValue = EddVariableValue.Empty;
		/// <summary>
		/// The value kept at BeginEdit. It is non-null only while a cancel or escape can still
		/// restore it.
		/// </summary>
		private IEddVariableValue _ValueBeforeEdit;
		private string _Unit = string.Empty;
		private string _DisplayFormat = string.Empty;
		private string _EditFormat = string.Empty;
		private IEddEnumItem[] _EnumItems = new IEddEnumItem[0];
		private IEddRangeInterval[] _Ranges = new IEddRangeInterval[0];
		/// <summary>
		/// Starts writable, so the constructor's UpdateReadonlyState leaves the readonly state off
		/// until the observer reports another handling.
		/// </summary>
		private EddVariableHandling _Handling = EddVariableHandling.Write;
		private EddEntityStatus _EntityStatus = EddEntityStatus.Valid;
		/// <summary>
		/// The last signal passed to the edit state machine.
		/// </summary>
		private EddEntitySignal _LastSignal;
		private string _Style = string.Empty;
		private System.Drawing.Image _ParameterImage;

		public EddVariable(IEddEntityRef entityRef, EddMenuItemQualifiers menuQualifiers)
			: this(entityRef, menuQualifiers, null)
		{
		}

		public EddVariable(IEddEntityRef entityRef, EddMenuItemQualifiers menuQualifiers, EddMenu parentEntity)
			: base(entityRef, menuQualifiers, parentEntity)
		{
			// Both EDD variables and local variables are accepted.
			DbC.Require(this, entityRef.EntityType == EddEntityType.Var || entityRef.EntityType == EddEntityType.LocalVariable, "The 'entityRef' argument must refer to a variable.");
			_LabelProperty = new EddLabelProperty(this);
			_HelpProperty = new EddHelpProperty(this);
			_HelpLinkProperty = new EddHelpLinkProperty(this);
			_ValidityProperty = new EddValidityProperty(this);
			_ValidityProperty.ValidityChanged += delegate { _StateMachine.SetValidity(Validity); };
			_EditStateMachine.StateMachineTransitionCompleted += OnEditStateMachineTransitionCompleted;
			// Sets the readonly parallel state from the default Write handling before any observer
			// is attached.
			UpdateReadonlyState();
		}

		public EddItemStateMachineProxy StateMachine { get { return _StateMachine; } }

		public EddEntityState EntityState { get { return _EditStateMachine.EntityState; } }

		public event EventHandler<EddEntityStateMachineTransitionCompletedEventArgs> EntityStateTransitionCompleted;

		public IEddVariableValue VariableValue
		{
			get { return _VariableValue; }
			set
			{
				// VariableValueChanged fires on every set, even for an equal value.
				// VariableValueTypeCodeChanged fires only when the type code differs, so replacing
				// an integer value with a string value raises both.
				IEddVariableValue newValue = value ?? EddVariableValue.Empty;
				EddVariableTypeCode oldTypeCode = _VariableValue.VariableTypeCode;
				_VariableValue = newValue;
				Raise(VariableValueChanged);
				if (oldTypeCode != newValue.VariableTypeCode) Raise(VariableValueTypeCodeChanged);
			}
		}

		public string Unit { get { return _Unit; } }
		public string DisplayFormat { get { return _DisplayFormat; } }
		public string EditFormat { get { return _EditFormat; } }
		public IEddEnumItem[] EnumItems { get { return _EnumItems; } }
		public IEddRangeInterval[] Ranges { get { return _Ranges; } }
		public EddVariableHandling Handling { get { return _Handling; } }

		/// <summary>The image the EDD gives the variable (a wizard button shows it).</summary>
		public System.Drawing.Image ParameterImage
		{
			get { return _ParameterImage; }
			// Compares by reference, so a different image object raises the event even when it
			// shows the same picture.
			set { if (_ParameterImage != value) { _ParameterImage = value; Raise(ParameterImageChanged); } }
		}
		public string StatusHelp { get { return string.Empty; } }

		/// <summary>The variable's custom style (XML, see TopLevelObjectStyle).</summary>
		public string Style
		{
			get { return _Style; }
			set
			{
				// Null is stored as empty, and StyleChanged fires only on a real change.
				if (_Style != (value ?? string.Empty)) { _Style = value ?? string.Empty; Raise(StyleChanged); }
			}
		}

		public EddEntityStatus EntityStatus { get { return _EntityStatus; } }

		public event EventHandler VariableValueChanged;
		public event EventHandler VariableValueTypeCodeChanged;
		public event EventHandler HandlingChanged;
		public event EventHandler ParameterImageChanged;

		/// <summary>Tells the value's listeners about the current value (e.g. right after they subscribed).</summary>
		public void PerformVariableValueChanged()
		{
			Raise(VariableValueChanged);
		}
		public event EventHandler UnitChanged;
		public event EventHandler DisplayFormatChanged;
		public event EventHandler EditFormatChanged;
		public event EventHandler EnumItemsChanged;
		public event EventHandler StyleChanged;
		public event EventHandler StatusHelpChanged;
		public event EventHandler EntityStatusChanged;

		public void BeginEdit()
		{
			// The value is kept so a cancel or escape can restore it. Status Modified is set
			// before the signal, so listeners of that transition already see it.
			_ValueBeforeEdit = _VariableValue;
			SetEntityStatus(EddEntityStatus.Modified);
			SendSignal(EddEntitySignal.BeginEdit);
		}

		/// <summary>Writes the value set during the edit; a refused write keeps the edit open with the user's value.</summary>
		public void EndEdit()
		{
			// Acts only in the edit state DisplayFormattedEdit_1; in any other state the call does
			// nothing.
			if (EntityState != EddEntityState.DisplayFormattedEdit_1) return;
			SendSignal(EddEntitySignal.EndEdit);
			// A missing observer counts the same as a refused write.
			bool written = _Observer != null && _Observer.WriteValue(_VariableValue);
			if (written)
			{
				// Dropping the kept value means a later cancel restores nothing, and the
				// observer's data is read again after the state signal.
				_ValueBeforeEdit = null;
				SetEntityStatus(EddEntityStatus.Valid);
				SendSignal(EddEntitySignal.KeyDown_RangeChecked);
				ReadFromObserver();
			}
			else
			{
				// A refused write keeps _ValueBeforeEdit and status Modified, so a later cancel
				// can still bring back the value from before the edit.
				SendSignal(EddEntitySignal.DeviceSucceeded);
			}
		}

		public void CancelEdit()
		{
			// Same state guard as EndEdit; the restore itself happens when the transition
			// completes.
			if (EntityState != EddEntityState.DisplayFormattedEdit_1) return;
			SendSignal(EddEntitySignal.CancelEdit);
		}

		public void SendSignal(EddEntitySignal signal)
		{
			// Validity signals are taken by the item state machine proxy and never reach the edit
			// state machine or _LastSignal.
			if (_StateMachine.HandleValiditySignal(signal)) return;
			_LastSignal = signal;
			_EditStateMachine.Send((int)signal);
		}

		private void OnEditStateMachineTransitionCompleted(object sender, StateMachines.StateMachineTransitionCompletedEventArgs e)
		{
			// A failed transition, or one whose event id is int.MinValue, is ignored: nothing is
			// restored and no event is raised.
			if (e.Error != null || e.EventID == int.MinValue) return;
			EddEntitySignal signal = (EddEntitySignal)e.EventID;
			// A value is restored only if one was kept. The VariableValue setter then raises the
			// value events for the restored value, and status returns to Valid.
			if ((signal == EddEntitySignal.CancelEdit || signal == EddEntitySignal.KeyDown_Escape) && _ValueBeforeEdit != null)
			{
				VariableValue = _ValueBeforeEdit;
				_ValueBeforeEdit = null;
				SetEntityStatus(EddEntityStatus.Valid);
			}
			EventHandler<EddEntityStateMachineTransitionCompletedEventArgs> handler = EntityStateTransitionCompleted;
			if (handler != null) handler(this, new EddEntityStateMachineTransitionCompletedEventArgs(EntityState, signal));
			// Whenever a transition ends in DisplayUnformattedEdit, an escape is sent at once; if
			// that transition completes, a kept value is restored as for a cancel.
			if (EntityState == EddEntityState.DisplayUnformattedEdit) SendSignal(EddEntitySignal.KeyDown_Escape);
		}

		private void SetEntityStatus(EddEntityStatus status)
		{
			if (_EntityStatus != status) { _EntityStatus = status; Raise(EntityStatusChanged); }
		}

		#region data from the variable observer

		Type IObservableProperty.GetExpectedObserverType() { return typeof(IEddVariableObserver); }

		IObserver IObservableProperty.Observer
		{
			get { return _Observer; }
			set
			{
				// The old observer is unsubscribed before the new one is stored. A value of
				// another type leaves _Observer null and the fields unchanged.
				if (_Observer != null) _Observer.ValueChanged -= OnObserverValueChanged;
				_Observer = value as IEddVariableObserver;
				if (_Observer != null)
				{
					_Observer.ValueChanged += OnObserverValueChanged;
					// Reading at once gives the variable the observer's data without waiting for
					// its first change.
					ReadFromObserver();
				}
			}
		}

		private void OnObserverValueChanged(object sender, EventArgs e)
		{
			ReadFromObserver();
		}

		/// <summary>Takes the observer's data; the value is kept while the user edits.</summary>
		private void ReadFromObserver()
		{
			IEddVariableObserver observer = _Observer;
			// A missing or disposed observer leaves every field as it is.
			if (observer == null || observer.IsDisposed) return;
			// Null strings from the observer count as empty, so a change from null to empty raises
			// nothing.
			if (_Unit != (observer.Unit ?? string.Empty)) { _Unit = observer.Unit ?? string.Empty; Raise(UnitChanged); }
			if (_DisplayFormat != (observer.DisplayFormat ?? string.Empty)) { _DisplayFormat = observer.DisplayFormat ?? string.Empty; Raise(DisplayFormatChanged); }
			if (_EditFormat != (observer.EditFormat ?? string.Empty)) { _EditFormat = observer.EditFormat ?? string.Empty; Raise(EditFormatChanged); }
			IEddEnumItem[] enumItems = observer.EnumItems ?? new IEddEnumItem[0];
			// Enum items are compared element by element, so an equal list in a new array raises
			// no EnumItemsChanged.
			if (!SameItems(_EnumItems, enumItems)) { _EnumItems = enumItems; Raise(EnumItemsChanged); }
			// Ranges are replaced on every read and raise no event.
			_Ranges = observer.Ranges ?? new IEddRangeInterval[0];
			// The readonly state is updated before HandlingChanged, so listeners already see the
			// new state.
			if (_Handling != observer.Handling) { _Handling = observer.Handling; UpdateReadonlyState(); Raise(HandlingChanged); }
			// The device value is taken only in DisplayStart, so a value the user is editing is
			// not overwritten. A null value, or one whose native value equals the current one, is
			// skipped.
			if (EntityState == EddEntityState.DisplayStart && observer.Value != null && !Equals(observer.Value.NativeValue, _VariableValue.NativeValue))
			{
				VariableValue = observer.Value;
			}
		}

		private static bool SameItems(IEddEnumItem[] a, IEddEnumItem[] b)
		{
			// Different lengths differ at once. Otherwise each pair at the same index must compare
			// as 0, so the same items in another order count as a change.
			if (a.Length != b.Length) return false;
			for (int i = 0; i < a.Length; i++)
			{
				if (a[i].CompareTo(b[i]) != 0) return false;
			}
			return true;
		}

		/// <summary>
		/// The variable is readonly only when its handling has neither the Write nor the Virtual
		/// flag; a handling with Virtual alone stays editable.
		/// </summary>
		private void UpdateReadonlyState()
		{
			// A virtual variable lives in the DTM only and is written there.
			_StateMachine.SetState(EddEntityParallelState.ReadonlyState, (_Handling & (EddVariableHandling.Write | EddVariableHandling.Virtual)) == 0);
		}

		#endregion

		protected override void OnInitialize()
		{
			InitializeObservableProperty(_LabelProperty);
			InitializeObservableProperty(_HelpProperty);
			InitializeObservableProperty(_HelpLinkProperty);
			InitializeObservableProperty(_ValidityProperty);
			// Registering the variable itself attaches the variable observer through the explicit
			// Observer setter.
			InitializeObservableProperty(this);
		}

		protected override void OnDeinitialize()
		{
			DeinitializeObservableProperty(_LabelProperty);
			DeinitializeObservableProperty(_HelpProperty);
			DeinitializeObservableProperty(_HelpLinkProperty);
			DeinitializeObservableProperty(_ValidityProperty);
			DeinitializeObservableProperty(this);
		}

		private void Raise(EventHandler handler)
		{
			if (handler != null) handler(this, EventArgs.Empty);
		}

		public override string Label { get { return _LabelProperty.Label; } set { _LabelProperty.Label = value; } }
		public event EventHandler LabelChanged { add { _LabelProperty.LabelChanged += value; } remove { _LabelProperty.LabelChanged -= value; } }
		public bool EnsureLabelEndsWithColon { get { return _LabelProperty.EnsureLabelEndsWithColon; } set { _LabelProperty.EnsureLabelEndsWithColon = value; } }
		public IEddLabelObserver LabelObserver { get { return _LabelProperty.LabelObserver; } set { _LabelProperty.LabelObserver = value; } }

		public string Help { get { return _HelpProperty.Help; } set { _HelpProperty.Help = value; } }
		public event EventHandler HelpChanged { add { _HelpProperty.HelpChanged += value; } remove { _HelpProperty.HelpChanged -= value; } }
		public IEddHelpObserver HelpObserver { get { return _HelpProperty.HelpObserver; } set { _HelpProperty.HelpObserver = value; } }

		public string HelpLink { get { return _HelpLinkProperty.HelpLink; } set { _HelpLinkProperty.HelpLink = value; } }
		public event EventHandler HelpLinkChanged { add { _HelpLinkProperty.HelpLinkChanged += value; } remove { _HelpLinkProperty.HelpLinkChanged -= value; } }
		public IEddHelpLinkObserver HelpLinkObserver { get { return _HelpLinkProperty.HelpLinkObserver; } set { _HelpLinkProperty.HelpLinkObserver = value; } }

		public bool Validity { get { return _ValidityProperty.Validity; } set { _ValidityProperty.Validity = value; } }
		public event EventHandler ValidityChanged { add { _ValidityProperty.ValidityChanged += value; } remove { _ValidityProperty.ValidityChanged -= value; } }
		public IEddValidityObserver ValidityObserver { get { return _ValidityProperty.ValidityObserver; } set { _ValidityProperty.ValidityObserver = value; } }
	}

	/// <summary>An EDD method: label, help, validity, handling and result come from 001's EddMethodBase; Execute runs it through the execution observer.</summary>
	public class EddMethod : EddMethodBase, IEddEntityStateMachineSupport, IEddMenuQualifiersProperty
	{
		private readonly EddItemStateMachineProxy _StateMachine = new EddItemStateMachineProxy();
		/// <summary>
		/// Carries the execution observer so it is attached and detached like the other observable
		/// properties.
		/// </summary>
		private readonly ExecutionHolder _Execution = new ExecutionHolder();

		public EddMethod(IEddEntityRef entityRef, EddMenuItemQualifiers menuQualifiers, EddMenu parentEntity)
			: base(entityRef, menuQualifiers, parentEntity)
		{
			// Validity comes from the base class's property and is copied into the state machine
			// proxy on each change.
			ValidityChanged += delegate { _StateMachine.SetValidity(Validity); };
		}

		public EddItemStateMachineProxy StateMachine { get { return _StateMachine; } }

		protected override void OnInitialize()
		{
			// The base class's observers are attached first, then the execution observer.
			base.OnInitialize();
			InitializeObservableProperty(_Execution);
		}

		protected override void OnDeinitialize()
		{
			base.OnDeinitialize();
			DeinitializeObservableProperty(_Execution);
		}

		public override void Execute()
		{
			IEddMethodExecutionObserver execution = _Execution.Execution;
			// Calling Execute while no execution observer is attached fails the contract.
			DbC.Require(this, execution != null, "The method is not initialised.");
			execution.Execute();
		}

		/// <summary>
		/// Entering and leaving a method do nothing here.
		/// </summary>
		public override void Enter()
		{
		}

		public override void Leave()
		{
		}

		/// <summary>
		/// Exposes the execution observer as an observable property for the method. A value of
		/// another type leaves Execution null, and Execute then fails its contract.
		/// </summary>
		private sealed class ExecutionHolder : IObservableProperty
		{
			public IEddMethodExecutionObserver Execution;

			public Type GetExpectedObserverType() { return typeof(IEddMethodExecutionObserver); }

			public IObserver Observer
			{
				get { return Execution; }
				set { Execution = value as IEddMethodExecutionObserver; }
			}
		}
	}

	/// <summary>An EDD image: picture, link, label, help and the parameters it is shown for.</summary>
	public class EddImage : EddMenuableEntity, IEddLabelProperty, IEddHelpProperty, IEddValidityProperty,
		IEddEntityStateMachineSupport, IEddMenuQualifiersProperty
	{
		private readonly EddLabelProperty _LabelProperty;
		private readonly EddHelpProperty _HelpProperty;
		private readonly EddValidityProperty _ValidityProperty;
		private readonly EddImagePathProperty _ImagePathProperty;
		private readonly EddImageLinkProperty _ImageLinkProperty;
		private readonly EddImageParameterSelectedForVisibilityProperty _ParametersProperty;
		private readonly EddItemStateMachineProxy _StateMachine = new EddItemStateMachineProxy();

		public EddImage(IEddEntityRef entityRef, EddMenuItemQualifiers menuQualifiers, EddMenu parentEntity, DisplayOptions displayOptions)
			: base(entityRef, menuQualifiers, parentEntity)
		{
			// Kept as given and read only through the DisplayOptions property.
			DisplayOptions = displayOptions;
			_LabelProperty = new EddLabelProperty(this);
			// As for menus, the image label is not forced to end with a colon.
			_LabelProperty.EnsureLabelEndsWithColon = false;
			_HelpProperty = new EddHelpProperty(this);
			_ValidityProperty = new EddValidityProperty(this);
			_ValidityProperty.ValidityChanged += delegate { _StateMachine.SetValidity(Validity); };
			_ImagePathProperty = new EddImagePathProperty(this);
			_ImageLinkProperty = new EddImageLinkProperty(this);
			_ParametersProperty = new EddImageParameterSelectedForVisibilityProperty(this);
		}

		public DisplayOptions DisplayOptions { get; private set; }

		public EddItemStateMachineProxy StateMachine { get { return _StateMachine; } }

		public void SendSignal(EddEntitySignal signal)
		{
			// The image has no edit state machine, so only the proxy sees the signal and its
			// result is discarded.
			_StateMachine.HandleValiditySignal(signal);
		}

		protected override void OnInitialize()
		{
			InitializeObservableProperty(_LabelProperty);
			InitializeObservableProperty(_HelpProperty);
			InitializeObservableProperty(_ValidityProperty);
			InitializeObservableProperty(_ImagePathProperty);
			InitializeObservableProperty(_ImageLinkProperty);
			// All six properties get their observers here and lose them in OnDeinitialize.
			InitializeObservableProperty(_ParametersProperty);
		}

		protected override void OnDeinitialize()
		{
			DeinitializeObservableProperty(_LabelProperty);
			DeinitializeObservableProperty(_HelpProperty);
			DeinitializeObservableProperty(_ValidityProperty);
			DeinitializeObservableProperty(_ImagePathProperty);
			DeinitializeObservableProperty(_ImageLinkProperty);
			DeinitializeObservableProperty(_ParametersProperty);
		}

		public Image ImagePath { get { return _ImagePathProperty.ImagePath; } }
		public event EventHandler ImagePathChanged { add { _ImagePathProperty.ImagePathChanged += value; } remove { _ImagePathProperty.ImagePathChanged -= value; } }
		public IEddEntityRef ImageLink { get { return _ImageLinkProperty.ImageLink; } }
		public event EventHandler ImageLinkChanged { add { _ImageLinkProperty.ImageLinkChanged += value; } remove { _ImageLinkProperty.ImageLinkChanged -= value; } }
		/// <summary>
		/// Null from the property becomes an empty array, so callers can iterate without a check.
		/// </summary>
		public IEddEntityRef[] ImageParameterSelectedForVisibility { get { return _ParametersProperty.ImageParameterSelectedForVisibility ?? new IEddEntityRef[0]; } }
		public event EventHandler ImageParameterSelectedForVisibilityChanged { add { _ParametersProperty.ImageParameterSelectedForVisibilityChanged += value; } remove { _ParametersProperty.ImageParameterSelectedForVisibilityChanged -= value; } }

		public string Label { get { return _LabelProperty.Label; } set { _LabelProperty.Label = value; } }
		public event EventHandler LabelChanged { add { _LabelProperty.LabelChanged += value; } remove { _LabelProperty.LabelChanged -= value; } }
		public bool EnsureLabelEndsWithColon { get { return _LabelProperty.EnsureLabelEndsWithColon; } set { _LabelProperty.EnsureLabelEndsWithColon = value; } }
		public IEddLabelObserver LabelObserver { get { return _LabelProperty.LabelObserver; } set { _LabelProperty.LabelObserver = value; } }

		public string Help { get { return _HelpProperty.Help; } set { _HelpProperty.Help = value; } }
		public event EventHandler HelpChanged { add { _HelpProperty.HelpChanged += value; } remove { _HelpProperty.HelpChanged -= value; } }
		public IEddHelpObserver HelpObserver { get { return _HelpProperty.HelpObserver; } set { _HelpProperty.HelpObserver = value; } }

		public bool Validity { get { return _ValidityProperty.Validity; } set { _ValidityProperty.Validity = value; } }
		public event EventHandler ValidityChanged { add { _ValidityProperty.ValidityChanged += value; } remove { _ValidityProperty.ValidityChanged -= value; } }
		public IEddValidityObserver ValidityObserver { get { return _ValidityProperty.ValidityObserver; } set { _ValidityProperty.ValidityObserver = value; } }
	}

	/// <summary>An EDD chart (its sources are read by the chart control).</summary>
	public class EddChart : EddMenuableEntity, IEddMenuQualifiersProperty
	{
		/// <summary>
		/// Adds no properties of its own; only the base entity's members apply.
		/// </summary>
		public EddChart(IEddEntityRef entityRef, EddMenuItemQualifiers menuQualifiers, EddMenu parentEntity)
			: base(entityRef, menuQualifiers, parentEntity)
		{
		}
	}

	/// <summary>An EDD graph (its waveforms are read by the graph control).</summary>
	public class EddGraph : EddMenuableEntity, IEddMenuQualifiersProperty
	{
		/// <summary>
		/// Adds no properties of its own; only the base entity's members apply.
		/// </summary>
		public EddGraph(IEddEntityRef entityRef, EddMenuItemQualifiers menuQualifiers, EddMenu parentEntity)
			: base(entityRef, menuQualifiers, parentEntity)
		{
		}
	}

	/// <summary>An EDD edit display.</summary>
	public class EddEditDisplay : EddMenuableEntity, IEddEditDisplay, IEddMenuQualifiersProperty
	{
		/// <summary>
		/// Adds no properties of its own beyond the base entity and its interfaces.
		/// </summary>
		public EddEditDisplay(IEddEntityRef entityRef, EddMenuItemQualifiers menuQualifiers, EddMenu parentEntity)
			: base(entityRef, menuQualifiers, parentEntity)
		{
		}
	}
}
