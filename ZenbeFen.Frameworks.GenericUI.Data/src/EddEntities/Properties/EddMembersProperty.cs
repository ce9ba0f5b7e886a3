/*
 * Keeps an array of members for its owner in step with an attached members observer, under a
 * private lock. Getter and setter both copy the array, so callers never hold the stored one. The
 * setter raises MembersChanged once, and only when the length or an element's CompareTo result
 * differs.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities.Properties;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.Data.EddEntities.Properties
{
	/// <summary>
	/// EddMembersProperty definition
	/// </summary>
	public sealed class EddMembersProperty : ObservablePropertyBase, IEddMembersProperty
	{
		private IEddMember[] _Members = new IEddMember[0];
		private readonly object _MembersSyncObject = null;

		/// <constructor>frozen</constructor>
		/// <summary>
		/// ctor
		/// </summary>
		/// <param name="owner">owner obj</param>
		public EddMembersProperty(object owner) : base(owner)
		{
			_MembersSyncObject = new object();
		}

		public override Type GetExpectedObserverType()
		{
			return typeof (IEddMembersObserver);
		}

		protected override void OnObserverValueChanged(object sender, EventArgs e)
		{
			Members = MembersObserver.Value;
		}

		#region IEddMembersProperty Members

		public IEddMember[] Members
		{
			get
			{
				IEddMember[] result;
				lock(_MembersSyncObject)
				{
					// This is a shallow copy. Callers may reorder or replace entries without
					// touching the stored array, but the member objects themselves are shared.
					result = (IEddMember[]) _Members.Clone();
				}
				return result;
			}
			set
			{
				lock(_MembersSyncObject)
				{
					IEddMember[] newMembers = value == null ? new IEddMember[0] : (IEddMember[]) value.Clone();

					if(_Members.Length != newMembers.Length)
					{
						_Members = newMembers;
						OnMembersChanged();
					}
					else
					{
						// For example, old [a, b] and new [a, c] with b.CompareTo(c) != 0 are
						// replaced at i = 1 and the loop breaks, so one event fires. If every pair
						// compares 0, the old array is kept.
						for(int i = 0; i < _Members.Length; i++)
						{
							if(_Members[i].CompareTo(newMembers[i]) != 0)
							{
								_Members = newMembers;
								OnMembersChanged();
								break;
							}
						}
					}
				}
			}
		}

		public event System.EventHandler MembersChanged;

		public IEddMembersObserver MembersObserver
		{
			get { return (IEddMembersObserver) Observer; }
			set { Observer = value; }
		}

		#endregion

		private void OnMembersChanged()
		{
			RaiseEventByOwner(MembersChanged, System.EventArgs.Empty);
		}
	}
}
