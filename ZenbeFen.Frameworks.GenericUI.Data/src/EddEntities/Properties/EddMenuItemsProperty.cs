/*
 * Holds the menu items of its owner, mirrored from an attached menu-items observer, behind a
 * private lock object created in the constructor. Reads return a fresh copy and writes store a
 * copy, so outside code cannot change the stored array directly.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities.Properties;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.Data.EddEntities.Properties
{
	/// <summary>
	/// EddMenuItemsProperty definition
	/// </summary>
	public sealed class EddMenuItemsProperty : ObservablePropertyBase, IEddMenuItemsProperty
	{
		private IEddMenuItem[] _MenuItems = new IEddMenuItem[0];
		private readonly object _MenuItemsSyncObject = null;

		/// <constructor>frozen</constructor>
		/// <summary>
		/// ctor
		/// </summary>
		/// <param name="owner">owner obj</param>
		public EddMenuItemsProperty(object owner) : base(owner)
		{
			_MenuItemsSyncObject = new object();
		}

		public override Type GetExpectedObserverType()
		{
			return typeof (IEddMenuItemsObserver);
		}

		protected override void OnObserverValueChanged(object sender, EventArgs e)
		{
			MenuItems = MenuItemsObserver.Value;
		}

		#region IEddMenuItemsProperty Members

		public IEddMenuItem[] MenuItems
		{
			get
			{
				IEddMenuItem[] result;
				lock(_MenuItemsSyncObject)
				{
					result = (IEddMenuItem[]) _MenuItems.Clone();
				}
				return result;
			}
			set
			{
				lock(_MenuItemsSyncObject)
				{
					// Null becomes an empty array. Setting null over no items raises nothing,
					// while setting null over some items clears them and raises MenuItemsChanged.
					IEddMenuItem[] newMenuItems = value == null ? new IEddMenuItem[0] : (IEddMenuItem[]) value.Clone();

					if(_MenuItems.Length != newMenuItems.Length)
					{
						_MenuItems = newMenuItems;
						OnMenuItemsChanged();
					}
					else
					{
						for(int i = 0; i < _MenuItems.Length; i++)
						{
							if(_MenuItems[i].CompareTo(newMenuItems[i]) != 0)
							{
								// MenuItemsChanged is raised while the lock is held, so its
								// handlers run inside it. The break stops after the first
								// differing item, so a write fires at most one event.
								_MenuItems = newMenuItems;
								OnMenuItemsChanged();
								break;
							}
						}
					}
				}
			}
		}

		public event System.EventHandler MenuItemsChanged;

		public IEddMenuItemsObserver MenuItemsObserver
		{
			get { return (IEddMenuItemsObserver) Observer; }
			set { Observer = value; }
		}

		#endregion

		private void OnMenuItemsChanged()
		{
			RaiseEventByOwner(MenuItemsChanged, System.EventArgs.Empty);
		}
	}
}
