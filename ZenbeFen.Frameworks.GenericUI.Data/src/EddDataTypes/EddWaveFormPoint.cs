/*
 * Represents one waveform point. Its X and Y each come either from a stored double or, when a
 * variable is bound, from that variable's numeric value, with NaN standing for an unset or
 * non-numeric coordinate. The setters store a value only when that axis has no writable variable.
 * CompareTo orders points by X, then Y, then by the variables' entity references. Equals and
 * GetHashCode combine the bound variables with the current coordinates, so their results can
 * change as variable values change.
 */
using System;

using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities;
using ZenbeFen.Frameworks.GenericUI.EddEntities.Properties;
using CoDIA.Infrastructure.Logging;

namespace ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes {
	public class EddWaveFormPoint : IEddWaveFormPoint, IComparable {

		private double _Y;
		private double _X;
		private IEddVariable _VariableX;
		private IEddVariable _VariableY;

		public EddWaveFormPoint() {
			_Y = double.NaN;
			_X = double.NaN;
			_VariableX = null;
			_VariableY = null;
		}

		#region IEddWaveFormPoint Members

		public double X {
			get {
				if (_VariableX != null) {
					// HART: if(_scaling[_i].refName != "") is not checked
					object value = _VariableX.VariableValue.Convert.ToNumeric();
					if (value != null) {
						return Convert.ToDouble(value);
					}
					else {
						return double.NaN;
					}
				}
				else {
					return _X;
				}
			}
			set {
				// A writable X variable blocks the store after the not-implemented report, and Y
				// behaves the same way. A read-only or missing variable lets _X be set, though the
				// getter keeps reading the variable while one is bound.
				if (CanChangeX) {
					LogDevelop.NotImplementedFail("Editing of EddWaveFormPoint not implemented.");
					return;
				}
				_X = value;
			}
		}

		public double Y {
			get {
				if (_VariableY != null) {
					// HART: if(_scaling[_i].refName != "") is not checked
					object value = _VariableY.VariableValue.Convert.ToNumeric();
					if (value != null) {
						return Convert.ToDouble(value);
					}
					else {
						return double.NaN;
					}
				}
				else {
					return _Y;
				}
			}
			set {
				if (CanChangeY) {
					LogDevelop.NotImplementedFail("Editing of EddWaveFormPoint not implemented.");
					return;
				}
				_Y = value;
			}
		}

		public bool CanChangeX {
			get { return _VariableX != null && ((_VariableX.Handling & EddVariableHandling.Write) == EddVariableHandling.Write); }
		}

		public bool CanChangeY {
			get { return _VariableY != null && ((_VariableY.Handling & EddVariableHandling.Write) == EddVariableHandling.Write); }
		}

		public IEddVariable VariableX {
			get { return _VariableX; }
			set { _VariableX = value; }
		}

		public IEddVariable VariableY {
			get { return _VariableY; }
			set { _VariableY = value; }
		}

		#endregion

		public void Release() {
			// Each axis is released on its own; a non-disposable variable stays bound.
			if (_VariableX is IDisposable) {
				((IDisposable)_VariableX).Dispose();
				_VariableX = null;
			}
			if (_VariableY is IDisposable) {
				((IDisposable)_VariableY).Dispose();
				_VariableY = null;
			}
		}

		#region IComparable Members

		public virtual int CompareTo(object obj) {
			int result = 0;
			if (obj == null) {
				// This instance is greater than 'obj'
				result = 1;
			}
			else {
				// Arguments that are not points throw instead of being compared.
				if (!(obj is EddWaveFormPoint)) {
					throw new ArgumentException("The 'obj' argument must be of type 'EddWaveFormPoint'.");
				}
				EddWaveFormPoint other = (EddWaveFormPoint)obj;
				// double.CompareTo sorts NaN before every number and treats two NaNs as equal, so
				// points with an unset X come first.
				result = X.CompareTo(other.X);
				if (result == 0) {
					result = Y.CompareTo(other.Y);
					if (result == 0) {
						if (_VariableX != null && other.VariableX != null) {
							result = _VariableX.EntityRef.CompareTo(other.VariableX.EntityRef);
						}
						else if (_VariableX == null && other.VariableX == null) {
							result = 0;
						}
						else {
							// At equal coordinates, a point with no X variable sorts before a
							// point that has one.
							result = (_VariableX == null) ? -1 : 1;
						}

						if (result == 0) {
							if (_VariableY != null && other.VariableY != null) {
								result = _VariableY.EntityRef.CompareTo(other.VariableY.EntityRef);
							}
							else if (_VariableY == null && other.VariableY == null) {
								result = 0;
							}
							else {
								result = (_VariableY == null) ? -1 : 1;
							}
						}
					}
				}
			}
			return result;
		}

		public override bool Equals(object obj) {
			if (!(obj is EddWaveFormPoint)) {
				return false;
			}
			EddWaveFormPoint other = (EddWaveFormPoint)obj;
			bool foundVariableX = false;
			if (_VariableX != null) {
				foundVariableX = _VariableX.Equals(other.VariableX);
			}
			else {
				foundVariableX = ((other.VariableX == null));
			}
			
			bool foundVariableY = false;
			if (_VariableY != null) {
				foundVariableY = _VariableY.Equals(other.VariableY);
			}
			else {
				foundVariableY = ((other.VariableY == null));
			}
			
			bool result = foundVariableX && foundVariableY && this.X == other.X && this.Y == other.Y;
			return result;
		}

		public override int GetHashCode() {
			// Example: with no variables and X = 1, Y = 1, the hash is X.GetHashCode() ^
			// Y.GetHashCode(), which is 0 because equal coordinates give equal hashes that cancel.
			int hashCodeX = (_VariableX != null) ? _VariableX.EntityRef.GetHashCode() : 0;
			int hashCodeY = (_VariableY != null) ? _VariableY.EntityRef.GetHashCode() : 0;
			return X.GetHashCode() ^ Y.GetHashCode() ^ hashCodeX ^ hashCodeY;
		}
		#endregion

		public override string ToString() {
			string vx = ((_VariableX != null) ? _VariableX.EntityName : "N/A");
			string vy = ((_VariableY != null) ? _VariableY.EntityName : "N/A");
			return string.Format("X = {0}, Y = {1}, VariableX = {2}, VariableY = {3}", X, Y, vx, vy);
		}
	}
}
