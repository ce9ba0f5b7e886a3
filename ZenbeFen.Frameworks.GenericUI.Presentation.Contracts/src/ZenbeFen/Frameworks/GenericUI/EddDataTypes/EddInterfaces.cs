using System;
using System.Drawing;
using ZenbeFen.Frameworks.GenericUI.EddEntities;

// GenericUI EddDataTypes: the contracts of EDD values, menu items and their parts (implemented in 001).
namespace ZenbeFen.Frameworks.GenericUI.EddDataTypes
{
	public interface IEddEntityRef : IComparable
	{
		string EntityName { get; }
		EddEntityType EntityType { get; }
	}

	public interface IEddMenuItem : IComparable
	{
		EddMenuItemType MenuItemType { get; }
	}

	public interface IEddEntityMenuItem : IEddMenuItem
	{
		IEddEntityRef EntityRef { get; }
		EddMenuItemQualifiers MenuQualifiers { get; }
		FontData LabelFont { get; }
		eExtendedMenuVisualization MenuVisualization { get; }
	}

	public interface IEddBitEnumeratedMenuItem : IEddEntityMenuItem
	{
		object SingleBitMask { get; }
	}

	public interface IEddStaticTextMenuItem : IEddMenuItem
	{
		string Text { get; }
		string FileName { get; }
		Image StaticTextIcon { get; }
		FontData FontData { get; }
		string[] ParameterSelectedForVisibility { get; }
		bool IsVisible { get; }
	}

	public interface IEddEditDisplayItem : IComparable
	{
		IEddEntityRef EntityRef { get; }
		bool ReadOnly { get; }
		string Label { get; }
		string Help { get; }
	}

	public interface IEddEnumItem : IComparable
	{
		object Value { get; }
		string Label { get; }
		string Help { get; }
		Image Icon { get; }
	}

	public interface IEddLineType : IComparable
	{
		EddLineKind Kind { get; }
		int DataIndex { get; }
	}

	/// <summary>A member of an EDD collection or source.</summary>
	public interface IEddMember : IComparable
	{
	}

	/// <summary>The type of an EDD variable: its type code, its display scaling and the range of its type.</summary>
	public interface IEddVariableType
	{
		EddVariableTypeCode VariableTypeCode { get; }
		bool ScalingFactorEnabled { get; }
		double ScalingFactor { get; }
		IEddTypeRange TypeRange { get; }
	}

	/// <summary>The values a type holds (for a string type: Max is its length).</summary>
	public interface IEddTypeRange
	{
		object Max { get; }
		bool IsValueInRange(string value, out bool valueTooLong);
	}

	/// <summary>One interval of the valid values of a variable; a null end is open.</summary>
	public interface IEddRangeInterval
	{
		object Min { get; }
		object Max { get; }
	}

	/// <summary>A native EDD variable value with its type.</summary>
	public interface IEddVariableValue
	{
		object NativeValue { get; }
		IEddVariableType VariableType { get; }
		EddVariableTypeCode VariableTypeCode { get; }
		IEddVariableValueConverter Convert { get; }
		bool CheckFormat(string format, object userValue, out string validatedFormat);
		bool CheckRanges(IEddRangeInterval[] ranges);
	}

	/// <summary>Turns a variable value into text and other forms, and text and other forms into a value.</summary>
	public interface IEddVariableValueConverter
	{
		string ToString();
		string ToString(string ansicFormat);
		string ToString(IEddEnumItem[] enumItems);
		object ToNumeric();
		object ToCompatibleValue(IEddEnumItem[] enumItems);
		DateTime ToDateTime();
		TimeSpan ToTimeSpan();
		IEddVariableValue ToNativeValue(object value, string format);
		IEddVariableValue ToNativeValue(string value, string format);
		IEddVariableValue ToNativeValue(DateTime value);
		IEddVariableValue ToNativeValue(TimeSpan value);
	}

	public interface IEddVector
	{
		string Label { get; }
		IEddVectorItem[] Items { get; }
	}

	public interface IEddVectorItem
	{
		object Value { get; set; }
		bool CanChangeValue { get; }
		IEddVariable Variable { get; }
	}

	public interface IEddWaveFormPoint
	{
		double X { get; set; }
		double Y { get; set; }
		bool CanChangeX { get; }
		bool CanChangeY { get; }
		IEddVariable VariableX { get; }
		IEddVariable VariableY { get; }
	}

	/// <summary>
	/// Look of a menu label or static text: style flags, a size in percent of the control's font size and
	/// colours (Color.Empty keeps the control's colour).
	/// </summary>
	public class FontData : IComparable
	{
		private readonly bool _Bold;
		private readonly bool _Italic;
		private readonly bool _Underline;
		private readonly int _ModifySizeInPercent;
		private readonly Color _TextColor;
		private readonly Color _BackColor;

		public FontData(bool bold, bool italic, bool underline, int modifySizeInPercent, Color textColor, Color backColor)
		{
			_Bold = bold;
			_Italic = italic;
			_Underline = underline;
			_ModifySizeInPercent = modifySizeInPercent;
			_TextColor = textColor;
			_BackColor = backColor;
		}

		public bool Bold { get { return _Bold; } }
		public bool Italic { get { return _Italic; } }
		public bool Underline { get { return _Underline; } }
		public int ModifySizeInPercent { get { return _ModifySizeInPercent; } }
		public Color TextColor { get { return _TextColor; } }
		public Color BackColor { get { return _BackColor; } }

		/// <summary>Orders by the style flags, the size, then the colours; null is smaller.</summary>
		public int CompareTo(object obj)
		{
			FontData other = obj as FontData;
			if (other == null)
			{
				return 1;
			}
			int result = _Bold.CompareTo(other._Bold);
			if (result == 0) result = _Italic.CompareTo(other._Italic);
			if (result == 0) result = _Underline.CompareTo(other._Underline);
			if (result == 0) result = _ModifySizeInPercent.CompareTo(other._ModifySizeInPercent);
			if (result == 0) result = _TextColor.ToArgb().CompareTo(other._TextColor.ToArgb());
			if (result == 0) result = _BackColor.ToArgb().CompareTo(other._BackColor.ToArgb());
			return result;
		}
	}

	/// <summary>Result of an EDD method: a text and what the user interface does afterwards.</summary>
	public class MethodResult
	{
		private readonly string _Result;
		private readonly eMethodPostAction _PostAction;

		public MethodResult(string result, eMethodPostAction postAction)
		{
			_Result = result;
			_PostAction = postAction;
		}

		public string Result
		{
			get { return _Result; }
		}

		public eMethodPostAction PostAction
		{
			get { return _PostAction; }
		}
	}

	/// <summary>Value handed to an EDD method.</summary>
	public class MethodValue
	{
	}
}

namespace ZenbeFen.Frameworks.GenericUI.EddDataTypes.MenuItems
{
	public interface IEddImageMenuItem : IEddEntityMenuItem
	{
		DisplayOptions DisplayOptions { get; }
	}

	public interface IEddMethodMenuItem : IEddEntityMenuItem
	{
		int Heigth { get; }
		int Width { get; }
	}
}
