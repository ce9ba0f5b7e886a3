using System.Globalization;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;

namespace ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes
{
	/// <summary>
	/// A native EDD variable value with its type (missing from the folder; written from its users in
	/// EddVariableValueConverter). Its converter is an <see cref="EddVariableValueConverter"/>.
	/// </summary>
	public class EddVariableValue : IEddVariableValue
	{
		public static readonly IEddVariableValue Empty = new EddVariableValue(null, null);

		private readonly object _NativeValue;
		private readonly IEddVariableType _VariableType;

		public EddVariableValue(object nativeValue, IEddVariableType variableType)
		{
			_NativeValue = nativeValue;
			_VariableType = variableType;
		}

		public object NativeValue
		{
			get { return _NativeValue; }
		}

		public IEddVariableType VariableType
		{
			get { return _VariableType; }
		}

		public EddVariableTypeCode VariableTypeCode
		{
			get { return (_VariableType != null) ? _VariableType.VariableTypeCode : EddVariableTypeCode.Unknown; }
		}

		public IEddVariableValueConverter Convert
		{
			get { return new EddVariableValueConverter(this); }
		}

		/// <summary>
		/// True when the value shown with the format is the text the user gave (so that, e.g., leading zeros
		/// of "%04d" were typed); no format passes. The format checked is handed back.
		/// </summary>
		public bool CheckFormat(string format, object userValue, out string validatedFormat)
		{
			validatedFormat = format;
			if (GuiHelper.IsNullOrEmptyString(format))
			{
				return true;
			}
			return Convert.ToString(format).Trim() == System.Convert.ToString(userValue, CultureInfo.CurrentCulture).Trim();
		}

		/// <summary>True when there are no ranges or the numeric value lies in one of them (ends included).</summary>
		public bool CheckRanges(IEddRangeInterval[] ranges)
		{
			if (ranges == null || ranges.Length == 0)
			{
				return true;
			}
			object value = Convert.ToNumeric();
			foreach (IEddRangeInterval range in ranges)
			{
				if (value != null
					&& (range.Min == null || GuiHelper.CompareNumerics(range.Min, value) <= 0)
					&& (range.Max == null || GuiHelper.CompareNumerics(value, range.Max) <= 0))
				{
					return true;
				}
			}
			return false;
		}

		public override string ToString()
		{
			return string.Format("NativeValue = {0}, VariableTypeCode = {1}", _NativeValue, VariableTypeCode);
		}
	}
}
