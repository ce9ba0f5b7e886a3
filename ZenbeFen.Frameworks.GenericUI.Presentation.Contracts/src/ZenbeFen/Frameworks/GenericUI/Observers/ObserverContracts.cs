using System;
using ZenbeFen.Frameworks.GenericUI.EddEntities;

// GenericUI Observers: an observer watches one EDD value and tells its changes; an observable property of
// an entity takes its value from its observer.
namespace ZenbeFen.Frameworks.GenericUI.Observers
{
	public interface IObserver
	{
		event EventHandler ValueChanged;
	}

	public interface IObservableProperty
	{
		Type GetExpectedObserverType();
		IObserver Observer { get; set; }
	}

	/// <summary>
	/// Base of the entity properties fed by an observer: a change of the observer's value calls
	/// <see cref="OnObserverValueChanged"/>; the property's own change events are raised with the owner
	/// entity as sender.
	/// </summary>
	public abstract class ObservablePropertyBase : IObservableProperty, IDisposable
	{
		private readonly object _Owner;
		private IObserver _Observer;

		protected ObservablePropertyBase(object owner)
		{
			_Owner = owner;
		}

		public abstract Type GetExpectedObserverType();

		protected virtual void OnObserverValueChanged(object sender, EventArgs e)
		{
		}

		protected IObserver Observer
		{
			get { return _Observer; }
			set
			{
				if (_Observer != null)
				{
					_Observer.ValueChanged -= OnObserverValueChanged;
				}
				_Observer = value;
				if (_Observer != null)
				{
					_Observer.ValueChanged += OnObserverValueChanged;
				}
			}
		}

		IObserver IObservableProperty.Observer
		{
			get { return Observer; }
			set { Observer = value; }
		}

		protected string EntityName
		{
			get { return (_Owner is IEddEntity) ? ((IEddEntity)_Owner).EntityName : Convert.ToString(_Owner); }
		}

		protected void RaiseEventByOwner(EventHandler handler, EventArgs e)
		{
			if (handler != null)
			{
				handler(_Owner, e);
			}
		}

		public void Dispose()
		{
			Observer = null;
		}
	}
}
