/*
 * Keeps a source entity's state in eight separately owned property objects: label, help, members,
 * emphasis, line color, line type, axis reference and validity. The constructor creates them with
 * the entity as their owner. OnInitialize and OnDeinitialize attach and detach them through base
 * class helpers, and Dispose releases those that are disposable. Each public value, change event
 * and observer member forwards to its property object, so this class stores no value itself. The
 * class derives from EddEntity directly, has no access value, and leaves Refresh, Enter and Leave
 * to subclasses.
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
using LabelProperty = ZenbeFen.Frameworks.GenericUI.Data.EddEntities.Properties.EddLabelProperty;
using ILabelProperty = ZenbeFen.Frameworks.GenericUI.EddEntities.Properties.IEddLabelProperty;
using HelpProperty = ZenbeFen.Frameworks.GenericUI.Data.EddEntities.Properties.EddHelpProperty;
using IHelpProperty = ZenbeFen.Frameworks.GenericUI.EddEntities.Properties.IEddHelpProperty;
using MembersProperty = ZenbeFen.Frameworks.GenericUI.Data.EddEntities.Properties.EddMembersProperty;
using IMembersProperty = ZenbeFen.Frameworks.GenericUI.EddEntities.Properties.IEddMembersProperty;
using EmphasisProperty = ZenbeFen.Frameworks.GenericUI.Data.EddEntities.Properties.EddEmphasisProperty;
using IEmphasisProperty = ZenbeFen.Frameworks.GenericUI.EddEntities.Properties.IEddEmphasisProperty;
using LineColorProperty = ZenbeFen.Frameworks.GenericUI.Data.EddEntities.Properties.EddLineColorProperty;
using ILineColorProperty = ZenbeFen.Frameworks.GenericUI.EddEntities.Properties.IEddLineColorProperty;
using LineTypeProperty = ZenbeFen.Frameworks.GenericUI.Data.EddEntities.Properties.EddLineTypeProperty;
using ILineTypeProperty = ZenbeFen.Frameworks.GenericUI.EddEntities.Properties.IEddLineTypeProperty;
using AxisRefProperty = ZenbeFen.Frameworks.GenericUI.Data.EddEntities.Properties.EddAxisRefProperty;
using IAxisRefProperty = ZenbeFen.Frameworks.GenericUI.EddEntities.Properties.IEddAxisRefProperty;
using ValidityProperty = ZenbeFen.Frameworks.GenericUI.Data.EddEntities.Properties.EddValidityProperty;
using IValidityProperty = ZenbeFen.Frameworks.GenericUI.EddEntities.Properties.IEddValidityProperty;

namespace ZenbeFen.Frameworks.GenericUI.Data.EddEntities
{
    /// <summary>
    /// Implementation of <see cref="IEddSource"/>.
    /// </summary>
    /// <remarks>
    /// Please also see the base class <see cref="EddEntity"/> for more information.
    /// </remarks>
    public abstract class EddSourceBase : EddEntity, IEddSource
    {
        #region Initialization and disposal

        /// <summary>
        /// The base constructor receives entityRef before the contract below checks it. The
        /// readonly property fields are assigned only here, and every forwarding member afterwards
        /// relies on them being set.
        /// </summary>
        protected EddSourceBase(IEddEntityRef entityRef, IEddEntity parentEntity)
            : base(entityRef, parentEntity)
        {
            // entityRef is dereferenced, so it must be non-null. Its EntityType has to be Source.
            DbC.Require(this, entityRef.EntityType == EddEntityType.Source, "The 'entityRef' argument must refer to an Source.");

            // All eight objects are created before any member reads them, and each gets this
            // entity as its owner. None of the forwarding members checks for null.
            _LabelProperty = new LabelProperty(this);
            _HelpProperty = new HelpProperty(this);
            _MembersProperty = new MembersProperty(this);
            _EmphasisProperty = new EmphasisProperty(this);
            _LineColorProperty = new LineColorProperty(this);
            _LineTypeProperty = new LineTypeProperty(this);
            _AxisRefProperty = new AxisRefProperty(this);
            _ValidityProperty = new ValidityProperty(this);

            // The colon option is set on the field directly rather than through the public
            // EnsureLabelEndsWithColon property. Both reach the same label object, so the effect
            // is the same and the label object must already exist at this point.
            _LabelProperty.EnsureLabelEndsWithColon = false;
        }

        /// <summary>
        /// The property objects are released only when disposing is true. Each is disposed only if
        /// its runtime type implements IDisposable, and the base Dispose runs afterwards in both
        /// cases.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing) {
                if (LabelProperty is IDisposable) ((IDisposable)LabelProperty).Dispose();
                if (HelpProperty is IDisposable) ((IDisposable)HelpProperty).Dispose();
                if (MembersProperty is IDisposable) ((IDisposable)MembersProperty).Dispose();
                if (EmphasisProperty is IDisposable) ((IDisposable)EmphasisProperty).Dispose();
                if (LineColorProperty is IDisposable) ((IDisposable)LineColorProperty).Dispose();
                if (LineTypeProperty is IDisposable) ((IDisposable)LineTypeProperty).Dispose();
                if (AxisRefProperty is IDisposable) ((IDisposable)AxisRefProperty).Dispose();
                if (ValidityProperty is IDisposable) ((IDisposable)ValidityProperty).Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Registers the eight property objects with the base class in a fixed order. The casts are
        /// direct, so any object that does not implement IObservableProperty causes an
        /// InvalidCastException here.
        /// </summary>
        protected override void OnInitialize()
        {
            InitializeObservableProperty((IObservableProperty)LabelProperty);
            InitializeObservableProperty((IObservableProperty)HelpProperty);
            InitializeObservableProperty((IObservableProperty)MembersProperty);
            InitializeObservableProperty((IObservableProperty)EmphasisProperty);
            InitializeObservableProperty((IObservableProperty)LineColorProperty);
            InitializeObservableProperty((IObservableProperty)LineTypeProperty);
            InitializeObservableProperty((IObservableProperty)AxisRefProperty);
            InitializeObservableProperty((IObservableProperty)ValidityProperty);
        }

        /// <summary>
        /// Mirrors OnInitialize for the same eight objects in the same order. A new property has to
        /// be added here, in OnInitialize and in Dispose, or it stays attached or undisposed.
        /// </summary>
        protected override void OnDeinitialize()
        {
            DeinitializeObservableProperty((IObservableProperty)LabelProperty);
            DeinitializeObservableProperty((IObservableProperty)HelpProperty);
            DeinitializeObservableProperty((IObservableProperty)MembersProperty);
            DeinitializeObservableProperty((IObservableProperty)EmphasisProperty);
            DeinitializeObservableProperty((IObservableProperty)LineColorProperty);
            DeinitializeObservableProperty((IObservableProperty)LineTypeProperty);
            DeinitializeObservableProperty((IObservableProperty)AxisRefProperty);
            DeinitializeObservableProperty((IObservableProperty)ValidityProperty);
        }

        #endregion
        #region Implementation of IEddSource

        /// <summary>
        /// Refresh, Enter and Leave are abstract; each concrete source entity decides what they do.
        /// </summary>
        public abstract void Refresh();

        public abstract void Enter();

        public abstract void Leave();

        #endregion
        #region Implementation of ILabelProperty

        public string Label
        {
            get { return LabelProperty.Label; }
            set { LabelProperty.Label = value; }
        }
        /// <summary>
        /// Handlers are attached to the label property object's event, so the subscriber list lives
        /// in that object and not in this entity.
        /// </summary>
        public event EventHandler LabelChanged
        {
            add { LabelProperty.LabelChanged += value; }
            remove { LabelProperty.LabelChanged -= value; }
        }

        /// <summary>
        /// The colon setting is kept by the label property object. The constructor turns it off,
        /// and callers can switch it back on here.
        /// </summary>
        public bool EnsureLabelEndsWithColon
        {
            get { return LabelProperty.EnsureLabelEndsWithColon; }
            set { LabelProperty.EnsureLabelEndsWithColon = value; }
        }

        public IEddLabelObserver LabelObserver
        {
            get { return LabelProperty.LabelObserver; }
            set { LabelProperty.LabelObserver = value; }
        }

        /// <summary>
        /// Gives subclasses the owned label object. Dispose and the initialize and deinitialize
        /// overrides also use this accessor.
        /// </summary>
        protected ILabelProperty LabelProperty
        {
            get { return _LabelProperty; }
        }

        private readonly ILabelProperty _LabelProperty;

        #endregion
        #region Implementation of IHelpProperty

        public string Help
        {
            get { return HelpProperty.Help; }
            set { HelpProperty.Help = value; }
        }
        /// <summary>
        /// Subscriptions go to the help property object, and only that object raises HelpChanged.
        /// </summary>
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
        #region Implementation of IMembersProperty

        /// <summary>
        /// The array reference is passed on as given in both directions, and this class adds no
        /// copy. Whether the members property object copies it is handled there.
        /// </summary>
        public IEddMember[] Members
        {
            get { return MembersProperty.Members; }
            set { MembersProperty.Members = value; }
        }
        /// <summary>
        /// Subscribers attach to the members property object's event, which is separate from the
        /// value accessor above.
        /// </summary>
        public event EventHandler MembersChanged
        {
            add { MembersProperty.MembersChanged += value; }
            remove { MembersProperty.MembersChanged -= value; }
        }

        public IEddMembersObserver MembersObserver
        {
            get { return MembersProperty.MembersObserver; }
            set { MembersProperty.MembersObserver = value; }
        }

        protected IMembersProperty MembersProperty
        {
            get { return _MembersProperty; }
        }

        private readonly IMembersProperty _MembersProperty;

        #endregion
        #region Implementation of IEmphasisProperty

        /// <summary>
        /// Reads and writes go straight to the emphasis property object, with no cached value here.
        /// </summary>
        public bool Emphasis
        {
            get { return EmphasisProperty.Emphasis; }
            set { EmphasisProperty.Emphasis = value; }
        }
        public event EventHandler EmphasisChanged
        {
            add { EmphasisProperty.EmphasisChanged += value; }
            remove { EmphasisProperty.EmphasisChanged -= value; }
        }

        public IEddEmphasisObserver EmphasisObserver
        {
            get { return EmphasisProperty.EmphasisObserver; }
            set { EmphasisProperty.EmphasisObserver = value; }
        }

        protected IEmphasisProperty EmphasisProperty
        {
            get { return _EmphasisProperty; }
        }

        private readonly IEmphasisProperty _EmphasisProperty;

        #endregion
        #region Implementation of ILineColorProperty

        /// <summary>
        /// Color is a value type, so the getter hands back a copy. Changing that copy does not
        /// alter the stored line color; assign through this setter instead.
        /// </summary>
        public Color LineColor
        {
            get { return LineColorProperty.LineColor; }
            set { LineColorProperty.LineColor = value; }
        }
        public event EventHandler LineColorChanged
        {
            add { LineColorProperty.LineColorChanged += value; }
            remove { LineColorProperty.LineColorChanged -= value; }
        }

        public IEddLineColorObserver LineColorObserver
        {
            get { return LineColorProperty.LineColorObserver; }
            set { LineColorProperty.LineColorObserver = value; }
        }

        protected ILineColorProperty LineColorProperty
        {
            get { return _LineColorProperty; }
        }

        private readonly ILineColorProperty _LineColorProperty;

        #endregion
        #region Implementation of ILineTypeProperty

        /// <summary>
        /// The line type object is forwarded by reference, so the same instance is shared with the
        /// line type property object.
        /// </summary>
        public IEddLineType LineType
        {
            get { return LineTypeProperty.LineType; }
            set { LineTypeProperty.LineType = value; }
        }
        public event EventHandler LineTypeChanged
        {
            add { LineTypeProperty.LineTypeChanged += value; }
            remove { LineTypeProperty.LineTypeChanged -= value; }
        }

        public IEddLineTypeObserver LineTypeObserver
        {
            get { return LineTypeProperty.LineTypeObserver; }
            set { LineTypeProperty.LineTypeObserver = value; }
        }

        protected ILineTypeProperty LineTypeProperty
        {
            get { return _LineTypeProperty; }
        }

        private readonly ILineTypeProperty _LineTypeProperty;

        #endregion
        #region Implementation of IAxisRefProperty

        /// <summary>
        /// The entity reference is forwarded as given. Unlike the constructor's check on the
        /// entity's own reference, no EntityType check is made here.
        /// </summary>
        public IEddEntityRef AxisRef
        {
            get { return AxisRefProperty.AxisRef; }
            set { AxisRefProperty.AxisRef = value; }
        }
        public event EventHandler AxisRefChanged
        {
            add { AxisRefProperty.AxisRefChanged += value; }
            remove { AxisRefProperty.AxisRefChanged -= value; }
        }

        /// <summary>
        /// The observer is passed unchanged to the axis reference property object, which owns the
        /// observer wiring.
        /// </summary>
        public IEddAxisRefObserver AxisRefObserver
        {
            get { return AxisRefProperty.AxisRefObserver; }
            set { AxisRefProperty.AxisRefObserver = value; }
        }

        protected IAxisRefProperty AxisRefProperty
        {
            get { return _AxisRefProperty; }
        }

        private readonly IAxisRefProperty _AxisRefProperty;

        #endregion
        #region Implementation of IValidityProperty

        /// <summary>
        /// Validity follows the same pattern: the value, its change event and its observer all live
        /// in the validity property object.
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

        /// <summary>
        /// The accessor is protected, so subclasses work with the validity object only through the
        /// IValidityProperty interface.
        /// </summary>
        protected IValidityProperty ValidityProperty
        {
            get { return _ValidityProperty; }
        }

        private readonly IValidityProperty _ValidityProperty;

        #endregion
    }
}
