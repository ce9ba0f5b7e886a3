/*
 * Holds a labelled, fixed array of vector items, turning a null label into an empty string and a
 * null array into an empty one, so Label and Items never return null. The static Equals first
 * checks whether both arguments are the same reference. Otherwise it requires equal labels, equal
 * item counts and each pair of items in order to match through EddVectorItem.Equals.
 */
using System;

using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities;
using ZenbeFen.Frameworks.GenericUI.EddEntities.Properties;
using CoDIA.Infrastructure.Logging;

namespace ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes {
	public class EddVector : IEddVector {

		private readonly IEddVectorItem[] _Items;
		private string _Label;
		private string _LabelObserverName;

		public EddVector(string label, IEddVectorItem[] items) {
			// A null items array becomes an empty array, so Equals can read Items.Length without a
			// null check.
			_Items = items ?? new IEddVectorItem[] { };
			SetLabel(label);
			_LabelObserverName = string.Empty;
		}

		#region IEddVector Members

		public string Label { get { return _Label; } }

		public IEddVectorItem[] Items { get { return _Items; } }

		#endregion

		public void SetLabel(string label) {
			_Label = (GuiHelper.IsNullOrEmptyString(label)) ? string.Empty : label;
		}

		#region LabelObserver

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[System.ComponentModel.Browsable(false)]
		public string LabelObserverName {
			get { return _LabelObserverName; }
			set { _LabelObserverName = value; }
		}
		#endregion

		public static bool Equals(IEddVector left, IEddVector right) {
			bool found = (object.ReferenceEquals(left, right)) ? true : false;
			if (!found) {
				// Two null vectors already matched by reference above; a null and a non-null
				// vector stay unequal.
				if (left != null && right != null) {
					if (left.Items.Length == right.Items.Length && left.Label == right.Label) {
						found = true;
						for (int index = 0; index < left.Items.Length; index++) {
							if (!EddVectorItem.Equals(left.Items[index], right.Items[index])) {
								found = false;
								break;
							}
						}
					}
				}
			}
			return found;
		}
	}
}
