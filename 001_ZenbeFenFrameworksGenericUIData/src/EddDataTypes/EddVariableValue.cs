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

		public override string ToString()
		{
			return string.Format("NativeValue = {0}, VariableTypeCode = {1}", _NativeValue, VariableTypeCode);
		}
	}
}
