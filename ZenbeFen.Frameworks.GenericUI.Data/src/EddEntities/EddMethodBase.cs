/*
 * Keeps a method entity's state in seven separate property objects: label, help, validity,
 * handling, parameter image, method result and method value. The constructor creates all seven
 * with the entity as their owner. OnInitialize and OnDeinitialize attach and detach them through
 * the base class helpers, and Dispose releases the ones that are disposable. Every public value,
 * change event and observer member forwards to its property object, so that state lives there
 * rather than here. Access is the only value this class stores itself, and Execute, Enter and
 * Leave are left to subclasses.
 */
using System;
using System.Drawing;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities;
using ZenbeFen.Frameworks.GenericUI.EddEntities.Properties;
using ZenbeFen.Frameworks.GenericUI.Data.EddEntities.Properties;
using ZenbeFen.Frameworks.GenericUI.Observers;
using ZenbeFen.Frameworks.GenericUI.Observers.Edd;
using CoDIA.Infrastructure.DesignByContract;
using ILabelProperty = ZenbeFen.Frameworks.GenericUI.EddEntities.Properties.IEddLabelProperty;
using HelpProperty = ZenbeFen.Frameworks.GenericUI.Data.EddEntities.Properties.EddHelpProperty;
using IHelpProperty = ZenbeFen.Frameworks.GenericUI.EddEntities.Properties.IEddHelpProperty;
using ValidityProperty = ZenbeFen.Frameworks.GenericUI.Data.EddEntities.Properties.EddValidityProperty;
using IValidityProperty = ZenbeFen.Frameworks.GenericUI.EddEntities.Properties.IEddValidityProperty;
using HandlingProperty = ZenbeFen.Frameworks.GenericUI.Data.EddEntities.Properties.EddHandlingProperty;
using IHandlingProperty = ZenbeFen.Frameworks.GenericUI.EddEntities.Properties.IEddHandlingProperty;

namespace ZenbeFen.Frameworks.GenericUI.Data.EddEntities
{
    /// <summary>
    /// Implementation of <see cref="IEddMethod"/>.
    /// </summary>
    /// <remarks>
    /// Please also see the base class <see cref="EddMenuableEntity"/> for more information.
    /// </remarks>
    public abstract class EddMethodBase : EddMenuableEntity, IEddMethod
    {
        #region Intialization and disposal

        /// <summary>
        /// The base constructor runs before the contract check, so the base class receives
        /// entityRef before it is checked. The property fields are readonly and are assigned only
        /// here, so every forwarding member relies on this constructor having run.
        /// </summary>
        protected EddMethodBase(IEddEntityRef entityRef, EddMenuItemQualifiers menuQualifiers,
            IEddEntity parentEntity)
            : base(entityRef, menuQualifiers, parentEntity)
        {
            // entityRef is dereferenced here, so it must be non-null. The contract requires its
            // EntityType to be Method.
            DbC.Require(this, entityRef.EntityType == EddEntityType.Method,
                "The 'entityRef' argument must refer to a Method.");

            // Each property object gets this entity as its owner. They are created before the
            // colon setting at the end, because that setter forwards to LabelProperty, which would
            // still be null if it ran earlier.
            _LabelProperty = new EddLabelProperty(this);
            _HelpProperty = new EddHelpProperty(this);
            _ValidityProperty = new EddValidityProperty(this);
            _HandlingProperty = new EddHandlingProperty(this);

            _ParameterImagePropery = new EddParameterImageProperty(this);
            _MethodResultProperty = new EddMethodResultProperty(this);
            _MethodValueProperty = new EddMethodValueProperty(this);

            // With no parent the access falls back to Read. Otherwise the parent's access type is
            // copied once, so a later change on the parent does not reach this entity unless
            // Access is set again.
            _Access = parentEntity != null ? parentEntity.GetAccessType() : EddAccessType.Read;
            // This goes through the public property, which writes into the label property object
            // created above, and switches the trailing colon option off for method labels.
            EnsureLabelEndsWithColon = false;
        }

        /// <summary>
        /// The property objects are released only when disposing is true. Each is disposed only if
        /// its runtime type implements IDisposable, so property implementations do not have to be
        /// disposable. The base Dispose always runs last, whatever the value of disposing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing) {
                if (LabelProperty is IDisposable) ((IDisposable)LabelProperty).Dispose();
                if (HelpProperty is IDisposable) ((IDisposable)HelpProperty).Dispose();
                if (ValidityProperty is IDisposable) ((IDisposable)ValidityProperty).Dispose();
                if (HandlingProperty is IDisposable) ((IDisposable)HandlingProperty).Dispose();
                if (MethodResultProperty is IDisposable) ((IDisposable)MethodResultProperty).Dispose();
                if (ParameterImageProperty is IDisposable) ((IDisposable)ParameterImageProperty).Dispose();
                if (MethodValueProperty is IDisposable) ((IDisposable)MethodValueProperty).Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Registers the seven property objects with the base class in a fixed order. The casts are
        /// direct, so a property object that does not implement IObservableProperty makes
        /// initialization throw InvalidCastException.
        /// </summary>
        protected override void OnInitialize()
        {
            InitializeObservableProperty((IObservableProperty)LabelProperty);
            InitializeObservableProperty((IObservableProperty)HelpProperty);
            InitializeObservableProperty((IObservableProperty)ValidityProperty);
            InitializeObservableProperty((IObservableProperty)HandlingProperty);
            InitializeObservableProperty((IObservableProperty)MethodResultProperty);
            InitializeObservableProperty((IObservableProperty)ParameterImageProperty);
            InitializeObservableProperty((IObservableProperty)MethodValueProperty);
        }

        /// <summary>
        /// Undoes OnInitialize for the same seven objects in the same order. A property added to
        /// one of these methods must also be added to the other and to Dispose.
        /// </summary>
        protected override void OnDeinitialize()
        {
            DeinitializeObservableProperty((IObservableProperty)LabelProperty);
            DeinitializeObservableProperty((IObservableProperty)HelpProperty);
            DeinitializeObservableProperty((IObservableProperty)ValidityProperty);
            DeinitializeObservableProperty((IObservableProperty)HandlingProperty);
            DeinitializeObservableProperty((IObservableProperty)MethodResultProperty);
            DeinitializeObservableProperty((IObservableProperty)ParameterImageProperty);
            DeinitializeObservableProperty((IObservableProperty)MethodValueProperty);
        }

        #endregion
        #region Implementation of IEddMethod

        /// <summary>
        /// Execute, Enter and Leave contain no shared logic here; each concrete method entity
        /// supplies them.
        /// </summary>
        public abstract void Execute();

        public abstract void Enter();

        public abstract void Leave();

        #endregion
        #region Implementation of IEddAccessProperty

        /// <summary>
        /// Unlike the other values, Access is stored directly in this class. Setting it raises no
        /// change event and notifies no observer.
        /// </summary>
        public EddAccessType Access
        {
            get { return _Access; }
            set { _Access = value; }
        }

        private EddAccessType _Access;

        #endregion
        #region Implementation of IEddLabelProperty

        public string Label
        {
            get { return LabelProperty.Label; }
            set { LabelProperty.Label = value; }
        }
        /// <summary>
        /// Subscriptions are passed on to the label property object, so the handler list lives
        /// there and not in this entity.
        /// </summary>
        public event EventHandler LabelChanged
        {
            add { LabelProperty.LabelChanged += value; }
            remove { LabelProperty.LabelChanged -= value; }
        }

        public bool EnsureLabelEndsWithColon
        {
            get { return LabelProperty.EnsureLabelEndsWithColon; }
            set { LabelProperty.EnsureLabelEndsWithColon = value; }
        }

        /// <summary>
        /// The observer is passed through unchanged; the label property object decides when it is
        /// used.
        /// </summary>
        public IEddLabelObserver LabelObserver
        {
            get { return LabelProperty.LabelObserver; }
            set { LabelProperty.LabelObserver = value; }
        }

        /// <summary>
        /// Gives subclasses the owned label object. Dispose, OnInitialize and OnDeinitialize also
        /// reach it through this accessor.
        /// </summary>
        protected ILabelProperty LabelProperty
        {
            get { return _LabelProperty; }
        }

        private readonly ILabelProperty _LabelProperty;

        #endregion
        #region Implementation of IEddHelpProperty

        public string Help
        {
            get { return HelpProperty.Help; }
            set { HelpProperty.Help = value; }
        }
        public event EventHandler HelpChanged
        {
            add { HelpProperty.HelpChanged += value; }
            remove { HelpProperty.HelpChanged -= value; }
        }

        public IEddHelpObserver HelpObserver
        {
            get { return HelpProperty.HelpObserver; }
            set { HelpProperty.HelpObserver = value; }
        }

        protected IHelpProperty HelpProperty
        {
            get { return _HelpProperty; }
        }

        private readonly IHelpProperty _HelpProperty;

        #endregion
        #region Implementation of IEddValidityProperty

        /// <summary>
        /// Reads and writes go straight to the validity property object; this class keeps no copy.
        /// </summary>
        public bool Validity
        {
            get { return ValidityProperty.Validity; }
            set { ValidityProperty.Validity = value; }
        }
        public event EventHandler ValidityChanged
        {
            add { ValidityProperty.ValidityChanged += value; }
            remove { ValidityProperty.ValidityChanged -= value; }
        }

        public IEddValidityObserver ValidityObserver
        {
            get { return ValidityProperty.ValidityObserver; }
            set { ValidityProperty.ValidityObserver = value; }
        }

        protected IValidityProperty ValidityProperty
        {
            get { return _ValidityProperty; }
        }

        private readonly IValidityProperty _ValidityProperty;

        #endregion
        #region Handling property

        /// <summary>
        /// Follows the same forwarding pattern; the flags are held by the handling property object.
        /// </summary>
        public EddHandlingFlags Handling
        {
            get { return HandlingProperty.Handling; }
            set { HandlingProperty.Handling = value; }
        }
        public event EventHandler HandlingChanged
        {
            add { HandlingProperty.HandlingChanged += value; }
            remove { HandlingProperty.HandlingChanged -= value; }
        }

        public IEddHandlingObserver HandlingObserver
        {
            get { return HandlingProperty.HandlingObserver; }
            set { HandlingProperty.HandlingObserver = value; }
        }

        protected IHandlingProperty HandlingProperty
        {
            get { return _HandlingProperty; }
        }

        private readonly IHandlingProperty _HandlingProperty;

        #endregion
        #region Implementation of IEddMethodValueProperty

        /// <summary>
        /// The getter, setter, event and observer all act on the one method value property object,
        /// which is created in the constructor and kept for the entity's lifetime.
        /// </summary>
        public MethodValue MethodValue
        {
            get { return MethodValueProperty.MethodValue; }
            set { MethodValueProperty.MethodValue = value; }
        }

        public event EventHandler MethodValueChanged
        {
            add { MethodValueProperty.MethodValueChanged += value; }
            remove { MethodValueProperty.MethodValueChanged -= value; }
        }

        public IEddMethodValueObserver MethodValueObserver
        {
            get { return MethodValueProperty.MethodValueObserver; }
            set { MethodValueProperty.MethodValueObserver = value; }
        }

        protected IEddMethodValueProperty MethodValueProperty
        {
            get { return _MethodValueProperty; }
        }

        private readonly IEddMethodValueProperty _MethodValueProperty;

        #endregion
        #region Implementation of IEddParameterImageProperty

        /// <summary>
        /// The Image is handed to the parameter image property object as given; this class neither
        /// copies nor disposes it.
        /// </summary>
        public Image ParameterImage
        {
            get { return ParameterImageProperty.ParameterImage; }
            set { ParameterImageProperty.ParameterImage = value; }
        }

        public event EventHandler ParameterImageChanged
        {
            add { ParameterImageProperty.ParameterImageChanged += value; }
            remove { ParameterImageProperty.ParameterImageChanged -= value; }
        }

        public IEddParameterImageObserver ParameterImageObserver
        {
            get { return ParameterImageProperty.ParameterImageObserver; }
            set { ParameterImageProperty.ParameterImageObserver = value; }
        }

        protected IEddParameterImageProperty ParameterImageProperty
        {
            get { return _ParameterImagePropery; }
        }

        private readonly IEddParameterImageProperty _ParameterImagePropery;

        #endregion
        #region Implementation of IEddMethodResultProperty

        /// <summary>
        /// The result is read from and written to the method result property object, and this class
        /// holds no value of its own.
        /// </summary>
        public MethodResult MethodResult
        {
            get { return MethodResultProperty.MethodResult; }
            set { MethodResultProperty.MethodResult = value; }
        }

        public event EventHandler MethodResultChanged
        {
            add { MethodResultProperty.MethodResultChanged += value; }
            remove { MethodResultProperty.MethodResultChanged -= value; }
        }

        public IEddMethodResultObserver MethodResultObserver
        {
            get { return MethodResultProperty.MethodResultObserver; }
            set { MethodResultProperty.MethodResultObserver = value; }
        }

        protected IEddMethodResultProperty MethodResultProperty
        {
            get { return _MethodResultProperty; }
        }

        private readonly IEddMethodResultProperty _MethodResultProperty;

        #endregion
    }
}
