/*
 * Wraps one vector entry that is either a fixed value or bound to a variable. When bound, Value is
 * read from the variable and rendered as a string; floating types are formatted through
 * EddVariableFormat.Select with no presentation settings. CanChangeValue follows the variable's
 * Write handling flag. The static Equals decides matching by variable identity, entity reference
 * or fixed value.
 */
using System;
using System.Linq;
using System.Text;

using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities;
using ZenbeFen.Frameworks.GenericUI.EddEntities.Properties;
using CoDIA.Infrastructure.Logging;

namespace ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes {
	public class EddVectorItem : IEddVectorItem {

		private object _Value;
		private IEddVariable _Variable;

		public EddVectorItem() {
			_Value = null;
			_Variable = null;
		}

		#region IEddVectorItem Members

		public object Value {
			get {
				if (_Variable != null) {
					string result;
					// Integer-like types format without a format string, floating types with the
					// variable's display format, and enumerated and string types through the enum
					// items.
					switch (_Variable.VariableValue.VariableTypeCode) {
						case EddVariableTypeCode.Long:
						case EddVariableTypeCode.Char:
						case EddVariableTypeCode.Short:
						case EddVariableTypeCode.Integer:
						case EddVariableTypeCode.Int:
						case EddVariableTypeCode.Int64:
						case EddVariableTypeCode.UChar:
						case EddVariableTypeCode.UInt:
						case EddVariableTypeCode.UInt64:
						case EddVariableTypeCode.UInteger:
						case EddVariableTypeCode.ULong:
						case EddVariableTypeCode.UNumber:
						case EddVariableTypeCode.UShort:
							result = _Variable.VariableValue.Convert.ToString();
							break;
						case EddVariableTypeCode.Double:
						case EddVariableTypeCode.Float:
						case EddVariableTypeCode.Number:
						case EddVariableTypeCode.Real:
						case EddVariableTypeCode.Currency:
						case EddVariableTypeCode.Single:
							// Passing null settings skips the ft_in unit check in Select, so the
							// display format is used, or the edit format when the display format
							// is null or empty.
							result = _Variable.VariableValue.Convert.ToString(EddVariableFormat.Select(_Variable, null));
							break;
						case EddVariableTypeCode.Enum:
						case EddVariableTypeCode.Ascii:
						case EddVariableTypeCode.ASCII:
						case EddVariableTypeCode.String:
							result = _Variable.VariableValue.Convert.ToString(_Variable.EnumItems);
							break;
						case EddVariableTypeCode.All:
						case EddVariableTypeCode.Bit_Enum:
						default:
							// All and Bit_Enum are logged as unknown too and are still rendered
							// with the plain ToString.
							Log.Error(this, string.Format("The VectorItem is of unknown VariableValue type: {0}.", _Variable.VariableValue));
							result = _Variable.VariableValue.Convert.ToString();
							break;
					}
					return result;
				}
				else {
					// Without a variable the stored object is returned unchanged, not converted to
					// a string.
					return _Value;
				}
			}
			set {
				// A writable bound variable makes the setter stop after the not-implemented
				// report, leaving _Value unchanged. Otherwise, including with a read-only
				// variable, the value is stored, but the getter ignores it while a variable is
				// bound.
				if (CanChangeValue) {
					LogDevelop.NotImplementedFail("Editing of EddVectorItem not implemented.");
					return;
				}
				_Value = value;
			}
		}

		public bool CanChangeValue {
			get { return _Variable != null && ((_Variable.Handling & EddVariableHandling.Write) == EddVariableHandling.Write); }
		}

		public IEddVariable Variable {
			get { return _Variable; }
			set { _Variable = value; }
		}

		#endregion

		public void Release() {
			// Only a disposable variable is disposed and unbound; a non-disposable one stays
			// attached.
			if (_Variable is IDisposable) {
				((IDisposable)_Variable).Dispose();
				_Variable = null;
			}
		}

		public override string ToString() {
			string s = ((_Variable != null) ? _Variable.EntityName : "N/A");
			return string.Format("Value = {0}, Variable = {1}", this.Value, s);
		}

		public static bool Equals(IEddVectorItem left, IEddVectorItem right) {
			bool found = (object.ReferenceEquals(left, right)) ? true : false;
			if (!found) {
				if (left != null && right != null) {
					// Two EddVectorItems match by the same variable object or by equal EntityRef;
					// two without a variable match by equal fixed values. If exactly one has a
					// variable they are not equal.
					if (left is EddVectorItem && right is EddVectorItem) {
						EddVectorItem leftItem = (EddVectorItem)left;
						EddVectorItem rightItem = (EddVectorItem)right;
						found = object.ReferenceEquals(leftItem.Variable, rightItem.Variable) && (leftItem.Variable != null || object.Equals(leftItem.Value, rightItem.Value));
						if (!found && leftItem.Variable != null && rightItem.Variable != null) {
							found = (leftItem.Variable.EntityRef.CompareTo(rightItem.Variable.EntityRef) == 0);
						}
					}
					else {
						// Other implementations, or a mix of one with an EddVectorItem, are
						// compared by Value and CanChangeValue only.
						found = object.Equals(left.Value, right.Value) && left.CanChangeValue == right.CanChangeValue;
					}
				}
			}
			return found;
		}
	}
}
