using System;

// GenericUI EddDataTypes: the enumerations of EDD values and menus (the EddDataTypes assembly is not in the
// repository). Members are the names the GenericUI folders use; names used for one thing by different
// folders are aliases with equal values.
namespace ZenbeFen.Frameworks.GenericUI.EddDataTypes
{
	public enum EddAccessType
	{
		Read,
		Write,
		Offline,
		FastAccess,
	}

	public enum EddEntityType
	{
		Var,
		EddVariable = Var,
		Method,
		EddMethod = Method,
		Source,
		Menu,
		Chart,
		Graph,
		EditDisplay,
		LocalVariable,
	}

	public enum EddMenuItemType
	{
		EntityMenu,
		StaticText,
		Separator,
		HorizontalSeparator,
		VerticalSeparator,
		LeftSeparator,
		RightSeparator,
		ColumnBreak,
		RowBreak,
		RowBrake = RowBreak,
		EndOfGroup,
	}

	[Flags]
	public enum EddMenuItemQualifiers
	{
		None = 0,
		Weak = 0x1,
		EddMlkb = 0x2,
		IsHSizeUpdated = 0x4,
	}

	/// <summary>The menu qualifier flags under the names 008 and 014 use.</summary>
	public static class EddMenuQualifiers
	{
		public const EddMenuItemQualifiers EddMlkb = EddMenuItemQualifiers.EddMlkb;
		public const EddMenuItemQualifiers IsHSizeUpdated = EddMenuItemQualifiers.IsHSizeUpdated;
	}

	public enum EddLineKind
	{
		Solid,
	}

	[Flags]
	public enum EddHandlingFlags
	{
		Compare = 0x1,
		SaveToServer = 0x2,
		ParsingErrors = 0x4,
		Virtual = 0x8,
		Writeable = 0x10,
	}

	/// <summary>The handling flags under the name 014's method presentation reads.</summary>
	public static class eDDEntityHandling
	{
		public const EddHandlingFlags Writeable = EddHandlingFlags.Writeable;
	}

	[Flags]
	public enum EddVariableHandling
	{
		Write = 0x1,
		Read = 0x2,
		Virtual = 0x4,
	}

	public enum EddEntityStatus
	{
		Undefined,
		None,
		OK,
		Valid,
		Unchanged,
		Changed,
		Modified,
		WrongValue,
		AtLimit,
		Insecure,
		Invalid,
		HoldInvalid,
		Dynamic1,
		Dynamic2,
	}

	public enum eExtendedMenuVisualization
	{
		DisplayAreaDefaultVisualization,
		DisplayAreaInvisible,
		DisplayAreaDrawBorderWithoutCaption,
		DisplayAreadDrawBorderWithCaption,
	}

	public enum eMethodPostAction
	{
		None,
		CreateNew,
	}

	/// <summary>
	/// Type of an EDD variable value. The folders name the types in several schemes (001's converter,
	/// 001's vector items, 008, 014); every name is its own type here, as they stand together in switches.
	/// </summary>
	public enum EddVariableTypeCode
	{
		Unknown,
		// 001 EddVariableValueConverter
		Integer32, Unsigned32, Float32, Integer64, Unsigned64, Float64, TemperatureFloat32, TemperatureFloat64,
		Enumerated, BitEnumeration, AsciiString, PasswordASCII, String, Blob, IP4Address,
		DateEDD, DateAndTimeEDD, DurationEDD, TimeEDD, TimeValueEDD,
		// 001 EddVectorItem
		Enum, Long, Char, Short, Integer, Int, Int64, UChar, UInt, UInt64, UInteger, ULong, UNumber, UShort,
		Double, Float, Number, Real, Currency, Single, Ascii, ASCII, All, Bit_Enum,
		// 008
		None, BigInt, ScaledInt, DynamicInt, Int16, Int32, UInt8,
		// 014
		// (the presentation's names of the types 001's converter knows are the same values)
		VTC_Unknown = 1000, VTC_Integer = Integer32, VTC_SignedInteger = 1001, VTC_UnsignedInteger = Unsigned32,
		VTC_FixedLengthSignedInteger = 1002, VTC_FixedLengthUnsignedInteger = 1003, VTC_Float = Float32,
		VTC_DoublePrecisionFloat = Float64, VTC_FloatAsFixedDecimalPoint = 1004, VTC_SignedNormalized = 1005,
		VTC_UnsignedNormalized = 1006, VTC_Enumerated = Enumerated, VTC_BitEnumerated = BitEnumeration, VTC_Index = 1007,
		VTC_String = String, VTC_Password = PasswordASCII, VTC_Binary = 1008, VTC_Date = 1009, VTC_Time = 1010,
		VTC_Language = 1011,
		// (the managed variable item's names of the same types are the same values)
		VarInteger = Integer32, VarFloat = Float32, VarDouble = Float64, VarEnumerationValue = Enumerated, VarEnumerationValues = 1012,
		VarBitEnumeration = BitEnumeration, VarCommandConfirm = 1013, VarCommandIndicator = 1014, VarCommandSelect = 1015,
		VarIndex = VTC_Index, VarBool = 1016, VarString = String, VarDate = DateEDD, VarTimeDate = DateAndTimeEDD,
		VarTimeValue = TimeValueEDD, VarUnsigned8 = 1017, VarUnsigned16 = 1018, VarUnsigned24 = 1019, VarUnsigned32 = Unsigned32,
	}

	/// <summary>How an image menu item is shown (read by 014's image presentation).</summary>
	public enum DisplayOptions
	{
		RegularImage,
		DisplayedImageButton,
	}
}
