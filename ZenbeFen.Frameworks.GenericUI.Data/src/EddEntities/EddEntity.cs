using System;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Observers;
using CoDIA.Infrastructure.DesignByContract;

namespace ZenbeFen.Frameworks.GenericUI.Data.EddEntities
{
	/// <summary>
	/// Base of the EDD entities of the user interface (missing from the folder; written from EddMethodBase,
	/// EddSourceBase and 014). <see cref="Initialize"/> hands the entity the DTM bridge and initialises its
	/// observable properties: each gets an observer of its expected type from the bridge's observer manager;
	/// disposing releases them again.
	/// </summary>
	public abstract class EddEntity : IEddEntity, IDisposable
	{
		private readonly IEddEntityRef _EntityRef;
		private readonly IEddEntity _Parent;
		private IDtmBridge _DtmBridge;
		private bool _IsDisposed;

		protected EddEntity(IEddEntityRef entityRef, IEddEntity parentEntity)
		{
			DbC.RequireParameterNotNull(this, entityRef);
			_EntityRef = entityRef;
			_Parent = parentEntity;
		}

		public IEddEntityRef EntityRef
		{
			get { return _EntityRef; }
		}

		public string EntityName
		{
			get { return _EntityRef.EntityName; }
		}

		public EddEntityType EntityType
		{
			get { return _EntityRef.EntityType; }
		}

		public bool IsDisposed
		{
			get { return _IsDisposed; }
		}

		/// <summary>The access of the parent entity; an entity without parent reads.</summary>
		public virtual EddAccessType GetAccessType()
		{
			return (_Parent != null) ? _Parent.GetAccessType() : EddAccessType.Read;
		}

		public IDtmBridge GetDtmBridge()
		{
			return _DtmBridge;
		}

		public void Initialize(IDtmBridge dtmBridge)
		{
			DbC.RequireParameterNotNull(this, dtmBridge);
			_DtmBridge = dtmBridge;
			OnInitialize();
		}

		/// <summary>The nearest parent entity of the given type, or null.</summary>
		public IEddEntity FilterParent(Type type)
		{
			IEddEntity parent = _Parent;
			while (parent != null && !type.IsInstanceOfType(parent))
			{
				parent = (parent is EddEntity) ? ((EddEntity)parent)._Parent : null;
			}
			return parent;
		}

		protected virtual void OnInitialize()
		{
		}

		protected virtual void OnDeinitialize()
		{
		}

		protected void InitializeObservableProperty(IObservableProperty property)
		{
			property.Observer = _DtmBridge.ObserverManager.CreateObserver(this, property.GetExpectedObserverType());
		}

		protected void DeinitializeObservableProperty(IObservableProperty property)
		{
			IDisposable observer = property.Observer as IDisposable;
			property.Observer = null;
			if (observer != null)
			{
				observer.Dispose();
			}
		}

		public void Dispose()
		{
			if (!_IsDisposed)
			{
				if (_DtmBridge != null)
				{
					OnDeinitialize();
				}
				Dispose(true);
				_IsDisposed = true;
			}
		}

		protected virtual void Dispose(bool disposing)
		{
		}
	}

	/// <summary>An EDD entity that stands in a menu, with the qualifiers of its menu item.</summary>
	public abstract class EddMenuableEntity : EddEntity
	{
		private EddMenuItemQualifiers _MenuQualifiers;

		protected EddMenuableEntity(IEddEntityRef entityRef, EddMenuItemQualifiers menuQualifiers, IEddEntity parentEntity)
			: base(entityRef, parentEntity)
		{
			_MenuQualifiers = menuQualifiers;
		}

		public EddMenuItemQualifiers MenuQualifiers
		{
			get { return _MenuQualifiers; }
			set { _MenuQualifiers = value; }
		}
	}
}
