/*
 * Converts one device variable value between its stored native form and display text, in both
 * directions. The public ToString, ToNumeric, ToDateTime, ToTimeSpan and ToCompatibleValue calls
 * read the wrapped value's NativeValue and pass it to protected virtual overloads. Those overloads
 * branch on the value's VariableTypeCode. The ToNativeValue overloads go the other way: they parse
 * text, or take an object as it is, and build a new variable value through CreateVariableValue,
 * which takes its runtime type from the current native value. Nested structs pack and unpack
 * dates, date-times, durations and times into integer layouts, and keep the typed precision of
 * temperature floats. Static symbol properties are shared by all instances; ToString writes these
 * symbols and PreParseFloatingPointSymbols reads them back.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;

using CoDIA.Infrastructure;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;

namespace ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes
{
    /// <summary>
    /// Wraps one variable value, fixed at construction. Its type code, scaling flag and factor are
    /// read from that value on every call, so one converter serves exactly one value.
    /// </summary>
    public class EddVariableValueConverter : IEddVariableValueConverter
    {
        // Fields...
        private readonly IEddVariableValue _Value;
        /// <summary>
        /// Placed between flag labels by the bit-enumeration ToString. It is static, so a change
        /// through the property applies to every converter at once.
        /// </summary>
        private static string _BitEnumFlagsSeparator = " | ";
        /// <summary>
        /// The infinity and NaN symbols are written by ToString for special float values and
        /// replaced back by PreParseFloatingPointSymbols before parsing. A symbol that also occurs
        /// inside ordinary number text would be replaced there too.
        /// </summary>
        private static string _NegativeInfinitySymbol = "IEEE: -INFINITE";
        private static string _PositiveInfinitySymbol = "IEEE: +INFINITE";
        /// <summary>
        /// Replaced with the culture's NaN symbol before parsing, so typed text has to contain this
        /// string exactly for it to be recognized.
        /// </summary>
        private static string _NaNSymbol = "-/-";
        /// <summary>
        /// Used as a regular expression pattern that ignores case, so regex metacharacters in a new
        /// value change what it matches.
        /// </summary>
        private static string _NaNString = "NaN";
        /// <summary>
        /// Used as the replacement text of a Regex.Replace, so a character such as '$' in it is
        /// read as substitution syntax rather than shown literally.
        /// </summary>
        private static string _PasswordSymbol = "*";

        // Constructor...
        public EddVariableValueConverter(IEddVariableValue variableValue)
        {
            // The value is checked here once; every later method reads Value and its VariableType
            // without a null test.
            DbC.RequireParameterNotNull(this, variableValue);
            _Value = variableValue;
        }

        // Properties...
        public static string BitEnumFlagsSeparator
        {
            get { return _BitEnumFlagsSeparator; }
            set { _BitEnumFlagsSeparator = value; }
        }
        public static string NegativeInfinitySymbol
        {
            get { return _NegativeInfinitySymbol; }
            set { _NegativeInfinitySymbol = value; }
        }
        public static string PositiveInfinitySymbol
        {
            get { return _PositiveInfinitySymbol; }
            set { _PositiveInfinitySymbol = value; }
        }
        public static string NaNSymbol
        {
            get { return _NaNSymbol; }
            set { _NaNSymbol = value; }
        }
        public static string NaNString
        {
            get { return _NaNString; }
            set { _NaNString = value; }
        }
        public static string PasswordSymbol
        {
            get { return _PasswordSymbol; }
            set { _PasswordSymbol = value; }
        }
        /// <summary>
        /// Exposed so subclasses that override the virtual conversion methods can reach the wrapped
        /// value.
        /// </summary>
        protected IEddVariableValue Value
        {
            get { return _Value; }
        }

        // Protected methods...
        protected virtual string ToString(string ansicFormat, object nativeValue)
        {
            // A null native value skips all conversion and returns this empty text.
            string rv = string.Empty;

            if (nativeValue != null)
            {
                // Set before the switch, so this text is what comes back for types that need no
                // conversion, for date inputs of an unhandled runtime type, and for any conversion
                // that throws and is logged below.
                rv = nativeValue.ToString();
                try
                {
                    // The type code, not the runtime type of nativeValue, picks the branch; the
                    // runtime type only decides how the value is unwrapped inside that branch.
                    switch (Value.VariableTypeCode)
                    {
                        case EddVariableTypeCode.Float64:
                        // 64-bit integers share the double path, so they are printed through the
                        // printf format as doubles, and very large values can lose their low
                        // digits.
                        case EddVariableTypeCode.Integer64:
                        case EddVariableTypeCode.Unsigned64:
                        case EddVariableTypeCode.TemperatureFloat64:
                            {
                                double value;
                                // A temperature value carries its own precision, which replaces
                                // the format passed in so the shown decimals match the entered
                                // ones.
                                if (nativeValue is GuiKFloat64)
                                {
                                    value = ((GuiKFloat64) nativeValue).Value;
                                    ansicFormat = ((GuiKFloat64) nativeValue).GetANSICprintfFormatString();
                                }
                                else
                                    value = Convert.ToDouble(nativeValue);
                                // Special float values are shown as the configurable symbols
                                // before any formatting; PreParseFloatingPointSymbols maps them
                                // back when parsing.
                                if (double.IsNaN(value))
                                {
                                    rv = NaNSymbol;
                                    break;
                                }
                                if (double.IsPositiveInfinity(value))
                                {
                                    rv = PositiveInfinitySymbol;
                                    break;
                                }
                                if (double.IsNegativeInfinity(value))
                                {
                                    rv = NegativeInfinitySymbol;
                                    break;
                                }
                                // A non-null result from PrintInch is used as is and skips
                                // scaling.
                                string inch = GuiHelper.PrintInch(ansicFormat, value);
                                // The NaN and infinity checks above run first, so PrintInch never
                                // receives a special value.
                                if (inch != null)
                                {
                                    rv = inch;
                                    break;
                                }
                                // Shown value = device value * scaling factor; parsing divides by
                                // the same factor, so 2.5 with factor 100 is shown as 250.
                                if (Value.VariableType.ScalingFactorEnabled)
                                {
                                    // Trim drops leading and trailing blanks from the printed
                                    // text, such as padding from a field width in the format.
                                    rv = GuiHelper.SinglePrintf(ansicFormat, value * Value.VariableType.ScalingFactor).Trim();
                                    break;
                                }
                                rv = GuiHelper.SinglePrintf(ansicFormat, value).Trim();
                                break;
                            }
                        // Same steps as the double branch, applied to float values with float's
                        // own NaN and infinity tests.
                        case EddVariableTypeCode.Float32:
                        case EddVariableTypeCode.TemperatureFloat32:
                            {
                                float value;
                                if (nativeValue is GuiKFloat32)
                                {
                                    value = ((GuiKFloat32) nativeValue).Value;
                                    ansicFormat = ((GuiKFloat32) nativeValue).GetANSICprintfFormatString();
                                }
                                else
                                    value = Convert.ToSingle(nativeValue);
                                if (float.IsNaN(value))
                                {
                                    rv = NaNSymbol;
                                    break;
                                }
                                if (float.IsPositiveInfinity(value))
                                {
                                    rv = PositiveInfinitySymbol;
                                    break;
                                }
                                if (float.IsNegativeInfinity(value))
                                {
                                    rv = NegativeInfinitySymbol;
                                    break;
                                }
                                string inch = GuiHelper.PrintInch(ansicFormat, value);
                                if (inch != null)
                                {
                                    rv = inch;
                                    break;
                                }
                                if (Value.VariableType.ScalingFactorEnabled)
                                {
                                    rv = GuiHelper.SinglePrintf(ansicFormat, value * Value.VariableType.ScalingFactor).Trim();
                                    break;
                                }
                                rv = GuiHelper.SinglePrintf(ansicFormat, value).Trim();
                                break;
                            }
                        case EddVariableTypeCode.Integer32:
                        case EddVariableTypeCode.Unsigned32:
                            // A scaled integer is turned into a double first, so a fractional
                            // factor such as 0.1 is not truncated away. An unscaled one is handed
                            // to the printf helper as the boxed integer.
                            if (Value.VariableType.ScalingFactorEnabled)
                                rv = GuiHelper.SinglePrintf(ansicFormat, Convert.ToDouble(nativeValue)*Value.VariableType.ScalingFactor).Trim();
                            else
                                rv = GuiHelper.SinglePrintf(ansicFormat, nativeValue).Trim();
                            break;
                        // The date can arrive as the struct itself, as a packed integer from the
                        // device, or as a DateTime. Each form goes through EddDate, so all three
                        // print the same way.
                        case EddVariableTypeCode.DateEDD:
                            if (nativeValue is EddDate)
                                rv = ((EddDate) nativeValue).ToString();
                            else
                                if (GuiHelper.IsInteger(nativeValue))
                                {
                                    // Convert.ToUInt32 throws for a negative or too-large integer.
                                    // The catch below logs that failure, and the plain native
                                    // ToString text is returned.
                                    EddDate date = new EddDate(Convert.ToUInt32(nativeValue));
                                    rv = date.ToString();
                                }
                                else
                                    if (nativeValue is DateTime)
                                    {
                                        EddDate date = new EddDate((DateTime) nativeValue);
                                        rv = date.ToString();
                                    }
                            break;
                        case EddVariableTypeCode.DateAndTimeEDD:
                            if (nativeValue is EddDateTime)
                                rv = ((EddDateTime) nativeValue).ToString();
                            else
                                if (GuiHelper.IsInteger(nativeValue))
                                {
                                    // The packed 64-bit layout read here is the one
                                    // EddDateTime.ToUInt64 writes.
                                    EddDateTime date = new EddDateTime(Convert.ToUInt64(nativeValue));
                                    rv = date.ToString();
                                }
                                else
                                    if (nativeValue is DateTime)
                                    {
                                        EddDateTime date = new EddDateTime((DateTime) nativeValue);
                                        rv = date.ToString();
                                    }
                            break;
                        case EddVariableTypeCode.DurationEDD:
                            if (nativeValue is EddDuration)
                                rv = ((EddDuration) nativeValue).ToString();
                            else
                                if (GuiHelper.IsInteger(nativeValue))
                                {
                                    // The low 16 bits are days and the next 28 bits are
                                    // milliseconds, as EddDuration.ToUInt64 packs them.
                                    EddDuration duration = new EddDuration(Convert.ToUInt64(nativeValue));
                                    rv = duration.ToString();
                                }
                                else
                                    if (nativeValue is TimeSpan)
                                    {
                                        EddDuration duration = new EddDuration((TimeSpan) nativeValue);
                                        rv = duration.ToString();
                                    }
                            break;
                        case EddVariableTypeCode.TimeEDD:
                            if (nativeValue is EddTime)
                                rv = ((EddTime) nativeValue).ToString();
                            else
                                if (GuiHelper.IsInteger(nativeValue))
                                {
                                    // A packed time uses the same days-and-milliseconds layout as
                                    // a duration, counted from the EddTime epoch.
                                    EddTime time = new EddTime(Convert.ToUInt64(nativeValue));
                                    rv = time.ToString();
                                }
                                else
                                    if (nativeValue is DateTime)
                                    {
                                        // hideDate is false here, so a DateTime is shown with its
                                        // date.
                                        EddTime time = new EddTime((DateTime) nativeValue, false);
                                        rv = time.ToString();
                                    }
                            break;
                        // Integers are unpacked according to their width. Any other runtime type,
                        // such as a string, is shown by its own ToString.
                        case EddVariableTypeCode.TimeValueEDD:
                            if (nativeValue is EddTimeValue)
                                rv = ((EddTimeValue) nativeValue).ToString();
                            else
                                if (GuiHelper.IsInteger(nativeValue))
                                {
                                    EddTimeValue timevalue = null;
                                    // A 64-bit native value is treated as a date-and-time time
                                    // value, any other integer as a time-only value; ToNativeValue
                                    // chooses the subtype the same way.
                                    if (nativeValue is long || nativeValue is ulong)
                                        timevalue = new EddTimeValue(Convert.ToUInt64(nativeValue), EddTimeValue.TimeValueSubType.DateAndTime);
                                    else
                                        timevalue = new EddTimeValue(Convert.ToUInt64(nativeValue), EddTimeValue.TimeValueSubType.TimeOnly);
                                    rv = timevalue.ToString();
                                }
                                else
                                    rv = nativeValue.ToString();
                            break;
                        // rv already holds the native text, so the masking works on whatever
                        // ToString produced. By default '.' does not match a newline, so a line
                        // break in the text stays visible.
                        case EddVariableTypeCode.PasswordASCII:
                            // Every character is replaced by the password symbol, so the length
                            // stays visible but the content does not.
                            rv = Regex.Replace(rv, ".", PasswordSymbol);
                            break;
                        case EddVariableTypeCode.String:
                        case EddVariableTypeCode.BitEnumeration:
                        case EddVariableTypeCode.Enumerated:
                        case EddVariableTypeCode.AsciiString:
                        case EddVariableTypeCode.IP4Address:
                            // These types are shown by the native value's ToString.
                            break;
                        // Type codes not listed above, such as Unknown, Blob and Enum, land here.
                        // The error is logged and the native ToString text is still returned.
                        default:
                            Log.Error(this, string.Format("Failed to convert native value to it's string representation: {0}.", Value), new GuiInvalidOperationException("The EDD Type of native value is unknown or not supported."));
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // A failed conversion is logged instead of rethrown, so the caller still gets
                    // the fallback text rather than an exception.
                    Log.Error(this, string.Format("Failed to convert native value to it's string representation: {0}.", Value), ex);
                }
            }
            return rv;
        }
        /// <summary>
        /// Builds display text from enumeration labels; the types listed first are rejected and the
        /// failure is passed to DbC.Fail.
        /// </summary>
        protected virtual string ToString(IEddEnumItem[] enumItems, object nativeValue)
        {
            // A null native value returns empty text without touching enumItems.
            string rv = string.Empty;

            if (nativeValue != null)
            {
                try
                {
                    switch (Value.VariableTypeCode)
                    {
                        case EddVariableTypeCode.Unknown:
                        case EddVariableTypeCode.Integer32:
                        case EddVariableTypeCode.Unsigned32:
                        case EddVariableTypeCode.Float32:
                        case EddVariableTypeCode.Integer64:
                        case EddVariableTypeCode.Unsigned64:
                        case EddVariableTypeCode.Float64:
                        case EddVariableTypeCode.DateEDD:
                        case EddVariableTypeCode.DateAndTimeEDD:
                        case EddVariableTypeCode.DurationEDD:
                        case EddVariableTypeCode.TimeEDD:
                        case EddVariableTypeCode.TimeValueEDD:
                        case EddVariableTypeCode.PasswordASCII:
                        case EddVariableTypeCode.String:
                        case EddVariableTypeCode.Blob:
                        case EddVariableTypeCode.TemperatureFloat32:
                        case EddVariableTypeCode.TemperatureFloat64:
                        case EddVariableTypeCode.IP4Address:
                            throw new GuiInvalidOperationException("The EDD Type of native value is not supported by this method.");
                        case EddVariableTypeCode.BitEnumeration:
                            {
                                StringBuilder sb = new StringBuilder();
                                // Convert.ToUInt64 throws for negative numbers, so a signed native
                                // value below zero fails here and is reported with the other
                                // failures.
                                ulong ul = Convert.ToUInt64(nativeValue);
                                // Labels appear in enumItems order, not bit order. With items 1
                                // 'A', 2 'B' and 4 'C', the value 5 gives "A | C" with the default
                                // separator. A null enumItems throws here and is reported like any
                                // other failure.
                                foreach (IEddEnumItem eei in enumItems)
                                {
                                    ulong value = Convert.ToUInt64(eei.Value);
                                    // A flag item matches when all of its bits are set, so an item
                                    // with value 0 always matches and multi-bit items need every
                                    // bit set.
                                    if ((ul & value) == value)
                                    {
                                        if (sb.Length > 0)
                                            sb.Append(BitEnumFlagsSeparator);
                                        sb.Append(eei.Label);
                                    }
                                }
                                // Bits set in the value but covered by no item are dropped
                                // silently. A value of 0 gives empty text unless some item has the
                                // value 0.
                                rv = sb.ToString();
                            }
                            break;
                        case EddVariableTypeCode.Enumerated:
                        // Enum and AsciiString use the same single-value lookup as Enumerated.
                        // Both the value and each item value are compared as 64-bit signed
                        // integers, so items stored as a different integer type still match.
                        case EddVariableTypeCode.Enum:
                        case EddVariableTypeCode.AsciiString:
                            {
                                long l = Convert.ToInt64(nativeValue);
                                foreach (IEddEnumItem eei in enumItems)
                                {
                                    long value = Convert.ToInt64(eei.Value);
                                    // Only the first item with an equal value supplies the label;
                                    // no match leaves the text empty.
                                    if (l == value)
                                    {
                                        rv = eei.Label;
                                        break;
                                    }
                                }
                            }
                            break;
                        default:
                            throw new GuiInvalidOperationException("The EDD Type of native value is unknown.");
                    }
                }
                catch (Exception ex)
                {
                    DbC.Fail(this, string.Format("Failed to convert native value to it's string representation: {0}.", Value), ex);
                }
            }
            return rv;
        }
        /// <summary>
        /// Converts the native value to the runtime type of the first enum item's value so the two
        /// can be compared directly; empty or null input gives null.
        /// </summary>
        protected virtual object ToCompatibleValue(IEddEnumItem[] enumItems, object nativeValue)
        {
            object rv = null;
            // A null native value, a null item list or an empty item list all return null without
            // calling DbC.Fail.
            if (nativeValue != null && enumItems != null && enumItems.Length > 0)
            {
                // All enum items are assumed to share the value type of the first item.
                Type type = enumItems[0].Value.GetType();
                // When the types already match, the very object passed in is returned. Otherwise
                // Convert.ChangeType converts it: an int 3 becomes a ulong 3 when the first item's
                // value is a ulong.
                if (nativeValue.GetType() != type)
                {
                    try
                    {
                        // ChangeType throws for a value that is not IConvertible or is out of
                        // range for the target type, such as -1 converted to ulong. That failure
                        // goes to DbC.Fail, and rv is left as null.
                        rv = Convert.ChangeType(nativeValue, type);
                    }
                    catch (Exception ex)
                    {
                        DbC.Fail(this, string.Format("Failed to convert native value to type compatible with enum item value: {0}.", Value), ex);
                    }
                }
                else
                {
                    rv = nativeValue;
                }
            }
            return rv;
        }

        /// <summary>
        /// Temperature values are unwrapped to their plain number; anything non-numeric gives null.
        /// </summary>
        protected virtual object ToNumeric(object nativeValue)
        {
            if (nativeValue is GuiKFloat32)
                nativeValue = ((GuiKFloat32)nativeValue).Value;
            else if(nativeValue is GuiKFloat64)
                nativeValue = ((GuiKFloat64)nativeValue).Value;

            // Anything GuiHelper.IsNumeric rejects gives null rather than an exception. An
            // accepted value is returned boxed as it is, not converted to a common numeric type.
            if (GuiHelper.IsNumeric(nativeValue))
                return nativeValue;
            return null;
        }

        protected virtual DateTime ToDateTime(object nativeValue)
        {
            // Only a boxed DateTime is accepted. A packed integer or an EddDate is not converted
            // here and raises the argument exception.
            if (nativeValue is DateTime)
                return (DateTime)nativeValue;
            throw new GuiArgumentException(string.Format("Failed to convert nativeValue to DateTime. The nativeValue type isn't supported: {0}.", ((nativeValue == null) ? "Null-Reference" : nativeValue.GetType().ToString())));
        }

        protected virtual TimeSpan ToTimeSpan(object nativeValue)
        {
            // In the same way, only a boxed TimeSpan is returned; for a null native value the
            // message names "Null-Reference" as its type.
            if (nativeValue is TimeSpan)
                return (TimeSpan) nativeValue;
            throw new GuiArgumentException(string.Format("Failed to convert nativeValue to TimeSpan. The nativeValue type isn't supported: {0}.", ((nativeValue == null) ? "Null-Reference" : nativeValue.GetType().ToString())));
        }
        /// <summary>
        /// Maps the display symbols for infinity and NaN back to the culture's symbols so
        /// double.Parse accepts them; "NaN" matches in any case.
        /// </summary>
        protected virtual string PreParseFloatingPointSymbols(string value, NumberFormatInfo numberFormatInfo)
        {
            // The infinity symbols are replaced before NaN so that a NaN symbol inside them is not
            // replaced first.
            value = value.Replace(NegativeInfinitySymbol, numberFormatInfo.NegativeInfinitySymbol);
            value = value.Replace(PositiveInfinitySymbol, numberFormatInfo.PositiveInfinitySymbol);
            // With the default symbols, "IEEE: +INFINITE" becomes the culture's positive infinity
            // symbol, which double.Parse then reads as PositiveInfinity.
            value = value.Replace(NaNSymbol, numberFormatInfo.NaNSymbol);
            value = Regex.Replace(value, NaNString, numberFormatInfo.NaNSymbol, RegexOptions.IgnoreCase);
            return value;
        }
        /// <summary>
        /// Unwraps the helper structs to their packed device form, then converts to the current
        /// native value's runtime type so the new value keeps that type.
        /// </summary>
        protected virtual IEddVariableValue CreateVariableValue(object value)
        {
            // Extract native data representation...
            if (value is EddDate)
                value = ((EddDate) value).ToUInt32();
            else
                if (value is EddDateTime)
                    value = ((EddDateTime) value).ToUInt64();
                else
                    if (value is EddDuration)
                        value = ((EddDuration) value).ToUInt64();
                    else
                        if (value is EddTime)
                            value = ((EddTime) value).ToString();
                        else
                            if (value is EddTimeValue)
                                value = ((EddTimeValue) value).Value;
                            
            // Create and return variable value...
            object nativeValue = (Value.NativeValue != null) ? Convert.ChangeType(value, Value.NativeValue.GetType()) : value;
            // The new value shares this value's VariableType. ChangeType above gives the parsed
            // object the current native runtime type: a long 42 for a value stored as an int
            // becomes int 42, and an out-of-range long throws OverflowException. When the current
            // native value is null, the object is kept with whatever type the parsing step
            // produced.
            return new EddVariableValue(nativeValue, Value.VariableType);
        }

        // Public methods...
        public override string ToString()
        {
            // Uses an empty printf format. Temperature values still get a format of their own from
            // their stored precision.
            return ToString(string.Empty, Value.NativeValue);
        }
        /// <summary>
        /// Each public overload reads NativeValue when it is called, then hands it to the matching
        /// protected overload.
        /// </summary>
        public string ToString(string ansicFormat)
        {
            return ToString(ansicFormat, Value.NativeValue);
        }
        public string ToString(IEddEnumItem[] enumItems)
        {
            return ToString(enumItems, Value.NativeValue);
        }
        public object ToNumeric()
        {
            return ToNumeric(Value.NativeValue);
        }
        public object ToCompatibleValue(IEddEnumItem[] enumItems)
        {
            return ToCompatibleValue(enumItems, Value.NativeValue);
        }
        public DateTime ToDateTime()
        {
            return ToDateTime(Value.NativeValue);
        }
        public TimeSpan ToTimeSpan()
        {
            return ToTimeSpan(Value.NativeValue);
        }
        /// <summary>
        /// Strings, DateTime and TimeSpan go to their own overloads; other objects are converted
        /// directly.
        /// </summary>
        public virtual IEddVariableValue ToNativeValue(object value, string format)
        {
            // Only the string overload receives the format; the DateTime and TimeSpan overloads
            // take none, so the format matters only for text.
            if (value is string)
                return ToNativeValue((string) value, format);
            else if (value is DateTime)
                return ToNativeValue((DateTime) value);
            else if (value is TimeSpan)
                return ToNativeValue((TimeSpan)value);
            // Other objects, such as the nested Edd structs or plain numbers, skip parsing and go
            // straight to CreateVariableValue, so no scaling factor is applied to them. A null
            // object also reaches this point, and the outcome then depends on whether the current
            // native value is null.
            try
            {
                return CreateVariableValue(value);
            }
            catch (Exception ex)
            {
                throw new GuiInvalidOperationException(string.Format("Failed to parse an EDD Variable value from an object: {0}.", (value == null) ? "Null-Reference" : value.GetType().ToString()), ex);
            }
        }
        /// <summary>
        /// Parses display text into a new variable value of this value's type; null text is treated
        /// as empty, and any failure is wrapped in a GuiInvalidOperationException.
        /// </summary>
        public virtual IEddVariableValue ToNativeValue(string value, string format)
        {
            IEddVariableValue rv = EddVariableValue.Empty;
            object nativeValue = null;
            try
            {
                // Empty text makes the number parsers throw, because double.Parse rejects an empty
                // string. String and PasswordASCII store it unchanged, and TimeValueEDD turns it
                // into a zero value.
                if (value == null)
                    value = string.Empty;
                
                // Each branch leaves a boxed object in nativeValue. CreateVariableValue then
                // converts it to the runtime type of the current native value, so the type parsed
                // here is only an intermediate.
                switch (Value.VariableTypeCode)
                {
                    case EddVariableTypeCode.Unknown:
                        throw new GuiInvalidOperationException("The EDD Variable value type is unknown.");
                    case EddVariableTypeCode.Float64:
                        // Text in inch notation is turned into a plain number before parsing.
                        value = GuiHelper.InchToDouble(value, format);
                        // Parsing uses the current culture, so "2,5" in a culture with a comma
                        // decimal separator reads as 2.5. With a factor of 100, "250" is stored as
                        // 2.5, which reverses the multiplication done by ToString.
                        if (Value.VariableType.ScalingFactorEnabled)
                            nativeValue = double.Parse(PreParseFloatingPointSymbols(value, NumberFormatInfo.CurrentInfo)) / Value.VariableType.ScalingFactor;
                        else
                            nativeValue = double.Parse(PreParseFloatingPointSymbols(value, NumberFormatInfo.CurrentInfo));
                        break;
                    case EddVariableTypeCode.TemperatureFloat64:
                        value = GuiHelper.InchToDouble(value, format);
                        // The scaled overload reads the precision from the typed text before
                        // dividing, so "250.0" with factor 100 gives 2.5 with precision 1.
                        if (Value.VariableType.ScalingFactorEnabled)
                            nativeValue = GuiKFloat64.Parse(PreParseFloatingPointSymbols(value, NumberFormatInfo.CurrentInfo), Value.VariableType.ScalingFactor);
                        else
                            nativeValue = GuiKFloat64.Parse(PreParseFloatingPointSymbols(value, NumberFormatInfo.CurrentInfo));
                        break;
                    case EddVariableTypeCode.Float32:
                        value = GuiHelper.InchToDouble(value, format);
                        // Scaled float text is parsed and divided as a double and only then
                        // narrowed to float, so the division itself runs in double precision.
                        if (Value.VariableType.ScalingFactorEnabled)
                            nativeValue = Convert.ToSingle(double.Parse(PreParseFloatingPointSymbols(value, NumberFormatInfo.CurrentInfo)) / Value.VariableType.ScalingFactor);
                        else
                            nativeValue = float.Parse(PreParseFloatingPointSymbols(value, NumberFormatInfo.CurrentInfo));
                        break;
                    case EddVariableTypeCode.TemperatureFloat32:
                        value = GuiHelper.InchToDouble(value, format);
                        if (Value.VariableType.ScalingFactorEnabled)
                            nativeValue = GuiKFloat32.Parse(PreParseFloatingPointSymbols(value, NumberFormatInfo.CurrentInfo), Value.VariableType.ScalingFactor);
                        else
                            nativeValue = GuiKFloat32.Parse(PreParseFloatingPointSymbols(value, NumberFormatInfo.CurrentInfo));
                        break;
                    case EddVariableTypeCode.Integer32:
                    case EddVariableTypeCode.Integer64:
                    case EddVariableTypeCode.Enumerated:
                    case EddVariableTypeCode.AsciiString:
                        // Scaled integers are parsed as a double, divided, then rounded by
                        // Convert.ToInt64, which rounds halves to even: "25" with factor 10 gives
                        // 2, and "35" gives 4. Without scaling, long.Parse rejects text with a
                        // decimal part such as "2.0".
                        if (Value.VariableType.ScalingFactorEnabled)
                            nativeValue = Convert.ToInt64(double.Parse(value)/Value.VariableType.ScalingFactor);
                        else
                            nativeValue = long.Parse(value);
                        break;
                    case EddVariableTypeCode.Unsigned64:
                    case EddVariableTypeCode.Unsigned32:
                    case EddVariableTypeCode.BitEnumeration:
                        // Unsigned types are rounded the same way, and a result that rounds below
                        // zero makes Convert.ToUInt64 throw. Without scaling, ulong.Parse rejects
                        // negative text such as "-5".
                        if (Value.VariableType.ScalingFactorEnabled)
                            nativeValue = Convert.ToUInt64(double.Parse(value)/Value.VariableType.ScalingFactor);
                        else
                            nativeValue = ulong.Parse(value);
                        break;
                    case EddVariableTypeCode.DateEDD:
                        // DateTime.Parse reads the text in the current culture. EddDate then drops
                        // the time of day and clamps the year into its byte-offset range.
                        nativeValue = EddDate.Parse(value);
                        break;
                    case EddVariableTypeCode.DateAndTimeEDD:
                        nativeValue = EddDateTime.Parse(value);
                        break;
                    case EddVariableTypeCode.DurationEDD:
                        nativeValue = EddDuration.Parse(value);
                        break;
                    case EddVariableTypeCode.TimeEDD:
                        nativeValue = EddTime.Parse(value);
                        break;
                    case EddVariableTypeCode.TimeValueEDD:
                        EddTimeValue.TimeValueSubType subType = EddTimeValue.TimeValueSubType.TimeOnly;
                        // The subtype follows the current native value's type: a 64-bit value
                        // means date and time, otherwise time only.
                        if (Value != null && Value.NativeValue != null)
                        {
                            // A null native value keeps the TimeOnly default.
                            if (Value.NativeValue is long || Value.NativeValue is ulong)
                                subType = EddTimeValue.TimeValueSubType.DateAndTime;
                        }

                        nativeValue = EddTimeValue.Parse(value, subType);
                        break;
                    case EddVariableTypeCode.IP4Address:
                        bool succeeded;
                        // An invalid address throws instead of storing 0.0.0.0.
                        nativeValue = GuiIP4Address.TryParse(value, out succeeded);
                        if (!succeeded)
                            throw new GuiArgumentException(string.Format("The '{0} string isn't a valid IPv4 address.'", value), "value");
                        break;
                    case EddVariableTypeCode.PasswordASCII:
                    case EddVariableTypeCode.String:
                        // Text types are stored exactly as given, including surrounding blanks and
                        // the empty string.
                        nativeValue = value;
                        break;
                    default:
                        throw new GuiInvalidOperationException(string.Format("The EDD Variable value type isn't supported: {0}.", Value.VariableTypeCode));
                }
                // This call runs inside the try, so a type conversion failure here is wrapped the
                // same way as a parse failure.
                rv = CreateVariableValue(nativeValue);
            }
            catch(Exception e)
            {
                // The inner exception keeps the original cause, for example a FormatException or
                // OverflowException from the number parsers.
                throw new GuiInvalidOperationException("Failed to parse an EDD Variable value from a string.", e);
            }
            return rv;
        }
        public virtual IEddVariableValue ToNativeValue(DateTime value)
        {
            try
            {
                // Unless the current native value is null, ChangeType turns the DateTime into the
                // native runtime type. A DateTime converts only to types such as string or
                // DateTime; other targets throw, and the failure is wrapped here.
                return CreateVariableValue(value);
            }
            catch(Exception e)
            {
                throw new GuiInvalidOperationException("Failed to parse an EDD Variable value from a DateTime.", e);
            }
        }
        public virtual IEddVariableValue ToNativeValue(TimeSpan value)
        {
            try
            {
                // TimeSpan is not IConvertible, so this succeeds only when the current native
                // value is null or is already a TimeSpan. Any other case throws
                // InvalidCastException from ChangeType, and that exception is wrapped here.
                return CreateVariableValue(value);
            }
            catch(Exception e)
            {
                throw new GuiInvalidOperationException("Failed to parse an EDD Variable value from a TimeSpan.", e);
            }
        }
                
        // Types...
        public struct GuiIP4Address
        {
            /// <summary>
            /// Null in a default struct; every constructor sets exactly four bytes.
            /// </summary>
            private readonly byte[] _IP4Address;

            public GuiIP4Address(byte octet1, byte octet2, byte octet3, byte octet4)
            {
                _IP4Address = new byte[] { octet1, octet2, octet3, octet4 };
            }
            public GuiIP4Address(byte[] octets)
            {
                // Any array other than one with four bytes gives 0.0.0.0. The array is cloned, so
                // later changes to the caller's array do not reach the address.
                if (octets != null && octets.Length == 4)
                    _IP4Address = (byte[]) octets.Clone();
                else
                    _IP4Address = new byte[4];
            }
            public static GuiIP4Address TryParse(string ip4Address, out bool succeeded)
            {
                // On failure a default struct is returned, and its Address reads as four zero
                // bytes.
                GuiIP4Address rv = new GuiIP4Address();
                succeeded = false;

                // Allows blanks around each octet and up to three digits each, so values up to 999
                // pass the pattern and are range-checked below.
                const string Pattern = @"^\s*(\d{1,3})\s*\.\s*(\d{1,3})\s*\.\s*(\d{1,3})\s*\.\s*(\d{1,3})\s*$";
                // A null string makes Regex.Match throw ArgumentNullException. ToNativeValue never
                // passes null here, because it turns null into empty text first.
                Match match = Regex.Match(ip4Address, Pattern, RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace);
                // Four capture groups plus the whole match make the five groups checked here.
                if (match.Success && match.Groups.Count == 5)
                {
                    ArrayList numbers = new ArrayList(4);
                    for (int i = 0; i < 4; i++)
                    {
                        Group group = match.Groups[i + 1];
                        if (!group.Success)
                            break;
                        // int.Parse cannot overflow, because each group holds at most three
                        // digits. Leading zeros are allowed, so "010" reads as 10.
                        int number = int.Parse(group.Value);
                        // An octet above 255 stops the loop early, so fewer than four numbers
                        // remain and parsing fails.
                        if (number < 0 || number > 255)
                            break;
                        numbers.Add(Convert.ToByte(number));
                    }
                    if (numbers.Count == 4)
                    {
                        rv = new GuiIP4Address((byte[])numbers.ToArray(typeof(byte)));
                        succeeded = true;
                    }
                }
                return rv;
            }
            /// <summary>
            /// A default struct has no array, so a zero address is returned; otherwise a copy is
            /// handed out so the stored bytes stay unchanged.
            /// </summary>
            public byte[] Address
            {
                get
                {
                    if (_IP4Address != null)
                        return (byte[]) _IP4Address.Clone();
                    return new byte[4];
                }
            }

            public override string ToString()
            {
                // Address always yields four bytes, so the indexes 0 to 3 are valid even for a
                // default struct.
                byte[] address = Address;
                return string.Format("{0}.{1}.{2}.{3}", address[0], address[1], address[2], address[3]);
            }
        }
        public struct GuiKFloat64
        {
            private readonly double _Value;
            private readonly byte _Precision;

            public GuiKFloat64(double value, byte precision)
            {
                _Value = value;
                // Precision is capped at 99 decimal places.
                _Precision = (precision > 99) ? (byte)99 : precision;
            }
            public static GuiKFloat64 Parse(string value)
            {
                // The whole text must be a valid number in the current culture before precision is
                // looked at, so precision only ever comes from text that double.Parse accepts.
                double number = double.Parse(value);
                byte precision = 0;
                // Precision is taken from the number of digits after the last culture decimal
                // separator, so "21.50" gives Value 21.5 and Precision 2; no separator gives
                // precision 0.
                int dotPos = value.LastIndexOf(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
                if (dotPos != -1)
                {
                    // The substring starts at the separator itself. The pattern skips the
                    // separator and any trailing non-digits such as a unit, and counts a single
                    // run of digits. "1.5E3" gives precision 0, because the digits after the
                    // exponent break that single run.
                    string decimals = value.Substring(dotPos);
                    Match match = Regex.Match(decimals, @"^[^\d]*(\d+)[^\d]*$", RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace);
                    // Convert.ToByte throws for a run of more than 255 digits; a shorter run above
                    // 99 is capped to 99 by the constructor.
                    if (match.Success && match.Groups.Count == 2 && match.Groups[1].Success)
                        precision = Convert.ToByte(match.Groups[1].Value.Length);
                }

                return new GuiKFloat64(number, precision);
            }
            public static GuiKFloat64 Parse(string value, double scalingFactor)
            {
                GuiKFloat64 kFloat = Parse(value);
                // The scaling factor divides here, the inverse of the multiplication applied when
                // the value is shown.
                return new GuiKFloat64(kFloat.Value / scalingFactor, kFloat.Precision);
            }

            public double Value
            {
                get { return _Value; }
            }
            public byte Precision
            {
                get { return _Precision; }
            }
            public string GetANSICprintfFormatString()
            {
                // Gives a printf format that reproduces the parsed number of decimals, e.g. "%.2f"
                // for precision 2.
                return string.Format("%.{0}f", Precision);
            }
            public override string ToString()
            {
                // The .NET fixed-point format with the stored precision, so "f2" prints 21.5 as
                // 21.50 in the current culture.
                return Value.ToString(string.Format("f{0}", Precision));
            }
        }
        public struct GuiKFloat32
        {
            private readonly float _Value;
            private readonly byte _Precision;

            public GuiKFloat32(float value, byte precision)
            {
                _Value = value;
                _Precision = (precision > 99) ? (byte) 99 : precision;
            }
            public static GuiKFloat32 Parse(string value)
            {
                // Parsing goes through the double form so both types count precision the same way.
                GuiKFloat64 kFloat = GuiKFloat64.Parse(value);
                // Convert.ToSingle narrows the parsed double, so a value beyond float range
                // becomes infinity, while the precision stays the count of typed decimals.
                return new GuiKFloat32(Convert.ToSingle(kFloat.Value), kFloat.Precision);
            }
            public static GuiKFloat32 Parse(string value, double scalingFactor)
            {
                GuiKFloat64 kFloat = GuiKFloat64.Parse(value);
                // The division runs in double before narrowing, matching the scaled float path in
                // ToNativeValue.
                return new GuiKFloat32(Convert.ToSingle(kFloat.Value / scalingFactor), kFloat.Precision);
            }

            public float Value
            {
                get { return _Value; }
            }

            public byte Precision
            {
                get { return _Precision; }
            }
            public string GetANSICprintfFormatString()
            {
                return string.Format("%.{0}f", Precision);
            }
            public override string ToString()
            {
                return Value.ToString(string.Format("f{0}", Precision));
            }
        }
        public struct EddDate
        {
            /// <summary>
            /// Holds a date at midnight built by CreateDate, or DateTime.MinValue in a default
            /// struct.
            /// </summary>
            private readonly DateTime _Value;

            public EddDate(byte year, byte month, byte day)
            {
                // Every field of a struct must be assigned before an instance method can be called
                // from the constructor; the value is then overwritten.
                _Value = DateTime.Today;
                _Value = CreateDate(year, month, day);
            }
            public EddDate(DateTime date)
            {
                // Years are kept as a byte offset from 1900, so years before 1900 become 1900 and
                // years after 2155 become 2155.
                byte year = (date.Year >= 1900) ? ((date.Year > 2155) ? (byte) 255 : (byte)(date.Year - 1900)) : (byte) 0;
                // Month and day are copied as they are, but CreateDate still matters after year
                // clamping: a 29 February in a year before 1900 becomes 28 February 1900, because
                // 1900 is not a leap year.
                byte month = (byte) date.Month;
                byte day = (byte) date.Day;
                _Value = DateTime.Today;
                _Value = CreateDate(year, month, day);
            }
            public EddDate(uint date)
            {
                // Reads the year offset from the low byte, the month from the next byte and the
                // day from the third, the reverse of ToUInt32. The top byte is ignored.
                byte year = Convert.ToByte(date & 0x000000ff);
                byte month = Convert.ToByte((date >> 8) & 0x000000ff);
                byte day = Convert.ToByte((date >> 16) & 0x000000ff);
                _Value = DateTime.Today;
                _Value = CreateDate(year, month, day);
            }

            public DateTime Value
            {
                // A default struct holds DateTime.MinValue, so reads before 1900 are reported as 1
                // January 1900.
                get { return (_Value.Year >= 1900) ? _Value : new DateTime(1900, 1, 1); }
            }

            private static DateTime CreateDate(byte year, byte month, byte day)
            {
                // Out-of-range months are clamped to 1..12 and days to the month's length, so the
                // DateTime constructor never sees an invalid date; 31 February becomes 28 or 29
                // February.
                month = (month >= 1) ? ((month > 12) ? (byte) 12 : month) : (byte) 1;
                // 1900 plus a byte offset spans 1900 to 2155, which is always a valid DateTime
                // year.
                int daysInMonth = DateTime.DaysInMonth(1900 + year, month);
                day = (day < 1) ? (byte) 1 : (day > daysInMonth) ? (byte) daysInMonth : day;
                return new DateTime(1900 + year, month, day);
            }
            public static EddDate Parse(string value)
            {
                // DateTime.Parse reads the text in the current culture and throws FormatException
                // on text it cannot read. The time of day is dropped when the EddDate is built.
                return new EddDate(DateTime.Parse(value));
            }
            public override string ToString()
            {
                // Uses the current culture's short date pattern, which Parse reads back in the
                // same culture.
                return Value.ToShortDateString();
            }
            public uint ToUInt32()
            {
                // Packs year-1900 in the low byte, month in the next byte and day in the third. 15
                // March 2021 becomes 0x0F0378 (day 15, month 3, year offset 121).
                uint rv = Convert.ToUInt32(Value.Day);
                rv <<= 8;
                rv |= Convert.ToUInt32(Value.Month);
                rv <<= 8;
                // Value never reports a year before 1900, so this subtraction stays in 0 to 255
                // and fits the low byte.
                rv |= Convert.ToUInt32(Value.Year - 1900);
                return rv;
            }
        }
        public struct EddDateTime
        {
            private readonly DateTime _Value;

            public EddDateTime(byte year, byte month, byte day, byte hour, byte minute, byte second, int milisecond)
            {
                _Value = DateTime.Today;
                _Value = CreateDateTime(year, month, day, hour, minute, second, milisecond);
            }
            public EddDateTime(DateTime date)
            {
                // Same year clamping as EddDate. The time fields are copied as they are, and
                // CreateDateTime caps each one at its maximum.
                byte year = (date.Year >= 1900) ? ((date.Year > 2155) ? (byte) 255 : (byte) (date.Year - 1900)) : (byte) 0;
                byte month = (byte) date.Month;
                byte day = (byte) date.Day;
                byte hour = (byte) date.Hour;
                byte minute = (byte) date.Minute;
                byte second = (byte) date.Second;
                // Ticks below one millisecond are dropped, so the stored time has millisecond
                // resolution.
                int millisecond = date.Millisecond;
                _Value = DateTime.Today;
                _Value = CreateDateTime(year, month, day, hour, minute, second, millisecond);
            }
            public EddDateTime(ulong date)
            {
                byte year = Convert.ToByte(date & 0x00000000000000ff);
                byte month = Convert.ToByte((date >> 8) & 0x00000000000000ff);
                // The day and hour masks keep only the low 5 bits, which drops the weekday and
                // daylight saving bits written by ToUInt64.
                byte day = Convert.ToByte((date >> 16) & 0x000000000000001f);
                byte hour = Convert.ToByte((date >> 24) & 0x000000000000001f);
                // Six bits hold minutes 0 to 63; CreateDateTime caps anything above 59.
                byte minute = Convert.ToByte((date >> 32) & 0x000000000000003f);
                // The top 16 bits hold seconds and milliseconds together; 30250 splits into 30
                // seconds and 250 milliseconds.
                ushort milisecond = Convert.ToUInt16((date >> 40) & 0x000000000000ffff);
                byte second = (byte) (milisecond / 1000);
                int millisecond = milisecond % 1000;
                _Value = DateTime.Today;
                _Value = CreateDateTime(year, month, day, hour, minute, second, millisecond);
            }

            public DateTime Value
            {
                // Same fallback to 1 January 1900 as EddDate.Value when the struct is default.
                get { return (_Value.Year >= 1900) ? _Value : new DateTime(1900, 1, 1); }
            }

            private static DateTime CreateDateTime(byte year, byte month, byte day, byte hour, byte minute, byte second, int milisecond)
            {
                month = (month >= 1) ? ((month > 12) ? (byte) 12 : month) : (byte) 1;
                int daysInMonth = DateTime.DaysInMonth(1900 + year, month);
                day = (day < 1) ? (byte) 1 : (day > daysInMonth) ? (byte) daysInMonth : day;
                // Out-of-range fields are capped rather than wrapped, so hour 25 and minute 70
                // become 23:59.
                hour = (hour > 23) ? (byte) 23 : hour;
                minute = (minute > 59) ? (byte) 59 : minute;
                second = (second > 59) ? (byte) 59 : second;
                milisecond = (milisecond > 999) ? 999 : milisecond;
                return new DateTime(1900 + year, month, day, hour, minute, second, milisecond);
            }
            public static EddDateTime Parse(string value)
            {
                // Keeps the full date and time that DateTime.Parse returns, unlike EddDate.Parse.
                return new EddDateTime(DateTime.Parse(value));
            }
            public override string ToString()
            {
                // The general "G" format prints the current culture's short date and long time,
                // without milliseconds.
                return Value.ToString("G");
            }
            public ulong ToUInt64()
            {
                // Packs, from low byte to high: year-1900, month, day (with weekday), hour (with
                // DST flag), minute, and then seconds*1000+milliseconds as 16 bits. 30.250 s is
                // stored as 30250.
                ulong rv = (ulong)(Value.Second * 1000 + Value.Millisecond);
                rv <<= 8;
                rv |= (byte) Value.Minute;
                rv <<= 8;
                rv |= (byte) Value.Hour;
                // Bit 7 of the hour byte marks daylight saving time for the local zone; hours need
                // only 5 bits, so the flag never overlaps them.
                if (TimeZone.CurrentTimeZone.IsDaylightSavingTime(Value))
                    rv |= 0x0000000000000080;
                rv <<= 8;
                rv |= (byte) Value.Day;

                // The default of 1 is always replaced, because the switch covers all seven
                // DayOfWeek values.
                byte weekday = 1;
                switch (Value.DayOfWeek)
                {
                    case DayOfWeek.Sunday:
                        weekday = 7;
                        break;
                    case DayOfWeek.Monday:
                        weekday = 1;
                        break;
                    case DayOfWeek.Tuesday:
                        weekday = 2;
                        break;
                    case DayOfWeek.Wednesday:
                        weekday = 3;
                        break;
                    case DayOfWeek.Thursday:
                        weekday = 4;
                        break;
                    case DayOfWeek.Friday:
                        weekday = 5;
                        break;
                    case DayOfWeek.Saturday:
                        weekday = 6;
                        break;
                }
                // The weekday goes into the top 3 bits of the day byte, with Monday = 1 through
                // Sunday = 7; days need only 5 bits.
                rv |= (byte) (weekday << 5);
                rv <<= 8;
                rv |= (byte) Value.Month;
                rv <<= 8;
                // For example, a Monday the 15th of month 3, year offset 121, at 10:20:30.250
                // outside daylight saving time packs these bytes from low to high: 121, 3,
                // 15|(1<<5)=47, 10, 20. The value 30250 sits in bits 40 to 55.
                rv |= (byte) (Value.Year - 1900);
                return rv;
            }
        }
        public struct EddDuration
        {
            private readonly TimeSpan _Value;

            public EddDuration(int days, int miliseconds)
            {
                _Value = TimeSpan.Zero;
                _Value = CreateDuration(days, miliseconds);
            }
            public EddDuration(TimeSpan duration)
            {
                // The day count is kept to 16 bits, so longer durations keep only 65535 days plus
                // the remaining time.
                int days = (duration.Days > 65535) ? 65535 : duration.Days;
                // For durations under 65536 days, the rest after this subtraction is below one
                // day; 1.06:00:00 leaves 6 hours, which is 21600000 ms.
                duration = duration.Subtract(TimeSpan.FromDays(days));
                // Convert.ToInt32 rounds the leftover milliseconds to a whole number, which drops
                // any sub-millisecond ticks.
                int miliseconds = Convert.ToInt32(duration.TotalMilliseconds);
                _Value = TimeSpan.Zero;
                _Value = CreateDuration(days, miliseconds);
            }
            public EddDuration(ulong duration)
            {
                // Unpacks what ToUInt64 packs: days in the low 16 bits and milliseconds in the 28
                // bits above them.
                int days = (int) (duration & 0x000000000000ffff);
                int miliseconds = (int) ((duration >> 16) & 0x000000000fffffff);
                _Value = TimeSpan.Zero;
                _Value = CreateDuration(days, miliseconds);
            }

            public TimeSpan Value
            {
                get { return _Value; }
            }

            private static TimeSpan CreateDuration(int days, int miliseconds)
            {
                days = (days > 65535) ? 65535 : days;
                // Milliseconds are kept to 28 bits (268435455, about 3.1 days), matching the mask
                // used when unpacking.
                miliseconds = (miliseconds > 268435455) ? 268435455 : miliseconds;
                TimeSpan rv = TimeSpan.FromDays(days);
                rv = rv.Add(TimeSpan.FromMilliseconds(miliseconds));
                return rv;
            }
            public static EddDuration Parse(string value)
            {
                // TimeSpan.Parse reads text such as "1.02:03:04", the same form ToString writes,
                // so duration text can be read back.
                return new EddDuration(TimeSpan.Parse(value));
            }
            public override string ToString()
            {
                return Value.ToString();
            }
            public ulong ToUInt64()
            {
                TimeSpan duration = Value;
                ulong days = (ulong)duration.Days;
                duration = duration.Subtract(TimeSpan.FromDays(days));
                // Convert.ToUInt64 rounds the leftover milliseconds to a whole number before
                // packing.
                ulong miliseconds = Convert.ToUInt64(duration.TotalMilliseconds);

                // Packs days into the low 16 bits and milliseconds of the partial day above them;
                // 1 day 500 ms becomes (500 << 16) | 1.
                miliseconds <<= 16;
                miliseconds |= days;
                return miliseconds;
            }
        }
        public struct EddTime
        {
            private readonly DateTime _Value;
            private readonly bool _HideDate;

            public EddTime(int days, int milliseconds)
            {
                // Counts from the same 1 January 1984 epoch as CreateTime, but adds days and
                // milliseconds without capping them.
                DateTime time = new DateTime(1984, 1, 1, 0, 0, 0);
                time = time.AddDays(days);
                time = time.AddMilliseconds(milliseconds);

                _Value = time;
                _HideDate = false;
            }
            public EddTime(DateTime time, bool hideDate)
            {
                _HideDate = hideDate;
                // The DateTime is kept as it is, date included, whatever hideDate says; the flag
                // affects only how ToString prints it.
                _Value = time;
            }
            public EddTime(ulong time)
            {
                _HideDate = false;
                // Same days-and-milliseconds layout as EddDuration, read as an offset from the
                // 1984 epoch.
                int days = (int) (time & 0x000000000000ffff);
                int miliseconds = (int) ((time >> 16) & 0x000000000fffffff);
                _Value = DateTime.Today;
                _Value = CreateTime(days, miliseconds);
            }

            public DateTime Value
            {
                get { return _Value; }
            }
            public bool HideDate
            {
                get { return _HideDate; }
            }

            private static DateTime CreateTime(int days, int miliseconds)
            {
                days = (days > 65535) ? 65535 : days;
                miliseconds = (miliseconds > 268435455) ? 268435455 : miliseconds;
                // Time values count days and milliseconds from 1 January 1984.
                DateTime rv = new DateTime(1984, 1, 1);
                TimeSpan ts = TimeSpan.FromDays(days);
                ts = ts.Add(TimeSpan.FromMilliseconds(miliseconds));
                return rv.Add(ts);
            }
            public static EddTime Parse(string value)
            {
                bool hideDate;
                DateTime time;
                try
                {
                    // Tries the culture's long time pattern first and hides the date on success; a
                    // full date-and-time string falls back to "G", and anything else raises a
                    // format error.
                    time = DateTime.ParseExact(value, "T", CultureInfo.CurrentCulture);
                    hideDate = true;
                }
                catch
                {
                    try
                    {
                        // "G" needs the exact short date and long time layout of the current
                        // culture, so text without a seconds part, for example, fails both
                        // attempts.
                        time = DateTime.ParseExact(value, "G", CultureInfo.CurrentCulture);
                        hideDate = false;
                    }
                    catch
                    {
                        // The rethrow passes on the FormatException from the second attempt; the
                        // exception from the first attempt is discarded.
                        throw;
                    }
                }
                // When hideDate is true, ParseExact fills in today's date, which is kept in Value
                // but not shown.
                return new EddTime(time, hideDate);
            }
            public override string ToString()
            {
                // Writes the same pattern that Parse tries for the matching flag, so the text
                // reads back in the same culture.
                return (HideDate) ? Value.ToString("T") : Value.ToString("G");
            }
        }

        /// <summary>
        /// Holds the raw unsigned count together with a subtype that decides how the count is
        /// printed and parsed.
        /// </summary>
        public class EddTimeValue
        {
            private ulong _Value;
            private TimeValueSubType _subType = TimeValueSubType.TimeOnly;

            public EddTimeValue(ulong value) 
            { 
                _Value = value;
                _subType = TimeValueSubType.TimeOnly;
            }

            public EddTimeValue(ulong value, TimeValueSubType subType)
            {
                _Value = value;
                _subType = subType;
            }

            // Properties...
            public ulong Value
            {
                get { return _Value; }
            }

            public static EddTimeValue Parse(string value, TimeValueSubType subType)
            {
                ulong result = 0;
                if (value != null && value.Length > 0)
                {
                    switch (subType)
                    {
                        case TimeValueSubType.DateAndTime:
                            {
                                // The date-and-time form is handed to TimeHelper, together with
                                // the current culture's short date pattern, long time pattern,
                                // time separator and AM/PM designators. Get then returns the
                                // parsed count.
                                TimeHelper helper = new TimeHelper();
                                helper.Parse(EddVariableTypeCode.TimeValueEDD,
                                    value,
                                    CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern,
                                    CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern,
                                    CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator,
                                    CultureInfo.CurrentCulture.DateTimeFormat.AMDesignator,
                                    CultureInfo.CurrentCulture.DateTimeFormat.PMDesignator);
                                result = Convert.ToUInt64(helper.Get(EddVariableTypeCode.TimeValueEDD));
                                break;
                            }
                        case TimeValueSubType.TimeOnly:
                            {
                                TimeValueStringParser parser = new TimeValueStringParser();
                                // The time-only form uses the nested parser with blanks allowed
                                // and returns a count of 1/32 ms units; "01:00:00" gives
                                // 115200000.
                                result = parser.Parse(value, true);
                                break;
                            }
                        default:
                            // Reached only by a subtype value outside the two declared members,
                            // such as one cast from an integer.
                            throw new NotSupportedException("Subtype " + subType.ToString() + " not handled in EddTimeValue.Parse");
                    }
                }

                // Empty or null input yields a value of zero rather than an error.
                return new EddTimeValue(result, subType);
            }

            public enum TimeValueSubType
            {
                TimeOnly,
                DateAndTime
            }

            public override string ToString()
            {
                string result = string.Empty;
                switch (_subType)
                {
                    case TimeValueSubType.DateAndTime:
                        result = ToStringDateAndTime();
                        break;
                    case TimeValueSubType.TimeOnly:
                        result = ToStringTimeOnly();
                        break;
                   // Such a subtype is logged, and ToString returns empty text.
                   default:
                        Log.Error(this, string.Format("Unhandled TimeValueSubType {0} in ToString.", _subType.ToString()));
                        break;
                }
                return result;
            }

            private string ToStringDateAndTime()
            {
                // ShowDate asks TimeHelper to print the date along with the time of day, using the
                // current culture's patterns.
                TimeHelper helper = new TimeHelper(EddVariableTypeCode.TimeValueEDD, _Value, TimeHelper.DateUsage.ShowDate);
                return helper.ToString(EddVariableTypeCode.TimeValueEDD,
                    CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern,
                    CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern,
                    CultureInfo.CurrentCulture.DateTimeFormat.AMDesignator,
                    CultureInfo.CurrentCulture.DateTimeFormat.PMDesignator);                
            }

            private string ToStringTimeOnly()
            {
                ulong edd_timevalue = _Value;
                StringBuilder builder = new StringBuilder();
                // The value is unsigned, so this test is never true and no minus sign is ever
                // written.
                if (edd_timevalue < 0L)
                    builder.Append('-');
                // Time-only values count in units of 1/32 ms, so 0x7d00 (32000) units make one
                // second; the remainder is the sub-second part in those units.
                ulong milliseconds = edd_timevalue % 0x7d00UL;
                edd_timevalue /= 0x7d00UL;
                // For example, 3842 whole seconds give seconds 2; then 64 minutes split into
                // minutes 4 and hours 1, with days 0, printed as "01:04:02".
                ulong seconds = edd_timevalue % 60UL;
                edd_timevalue /= 60UL;
                ulong minutes = edd_timevalue % 60UL;
                edd_timevalue /= 60UL;
                ulong hours = edd_timevalue % 24UL;
                edd_timevalue /= 24UL;
                ulong days = edd_timevalue;
                // The day part is written only when it is non-zero, matching the optional "d."
                // prefix that the parser accepts.
                if (days > 0UL)
                    builder.AppendFormat("{0}.", days);
                builder.AppendFormat("{0:00}:{1:00}:{2:00}", hours, minutes, seconds);
                if (milliseconds != 0UL)
                {
                    // Converts the sub-second remainder from 1/32 ms units to hundred-thousandths
                    // of a second: 16000 units (half a second) becomes 16000*100/32 = 50000,
                    // printed as ".50000".
                    milliseconds *= 100UL;
                    milliseconds /= 32UL;
                    // Always five digits with leading zeros: 32 units (1 ms) gives 32*100/32 =
                    // 100, printed as ".00100", which ParseTime reads back as 32 units.
                    builder.AppendFormat(".{0:00000}", milliseconds);
                }
                return builder.ToString();
            }

            private class TimeValueStringParser
            {
                /// <summary>
                /// Cursor state shared by all the parsing methods: str and len are the input, pos
                /// is the index of ch, and ch is the current character.
                /// </summary>
                char ch;
                int len;
                int pos;
                string str;

                // Methods...
                internal static void Error()
                {
                    throw new FormatException("Invalid string format. The correct format is: [-][d.]hh:mm:ss[.fffff] ");
                }
                internal void NextChar()
                {
                    // pos stops at len, so repeated calls at the end keep returning the null
                    // character.
                    if (pos < len)
                    {
                        pos++;
                    }
                    // The null character marks the end of input, so the digit and blank loops stop
                    // without an index check.
                    ch = (pos < len) ? str[pos] : '\0';
                }
                internal char NextNonDigit()
                {
                    // Scans from the current position without moving it, so Parse can look at what
                    // follows the first number before choosing a branch.
                    for (int i = pos; i < len; i++)
                    {
                        char ch = str[i];
                        if (ch < '0' || ch > '9')
                        {
                            return ch;
                        }
                    }
                    return '\0';
                }
                internal static void OverflowError()
                {
                    throw new OverflowException("Edd Time Value is too long.");
                }
                internal ulong Parse(string s, bool allowWhiteSpace)
                {
                    if (s == null)
                    {
                        throw new ArgumentNullException("s");
                    }
                    str = s;
                    len = s.Length;
                    // Starts one before the first character so the first NextChar lands on index 0
                    // and loads ch.
                    pos = -1;
                    NextChar();
                    if (allowWhiteSpace)
                    {
                        SkipBlanks();
                    }
                    bool negative = false;
                    if (ch == '-')
                    {
                        negative = true;
                        NextChar();
                    }
                    ulong result;
                    // Looks ahead past the leading digits: a ':' means there is no day part and
                    // the text starts with hours, otherwise the digits are a day count that may be
                    // followed by '.' and a time.
                    if (NextNonDigit() == ':')
                    {
                        // "12:30" takes this branch and gives 12*115200000 + 30*1920000 =
                        // 1440000000 units.
                        result = ParseTime();
                    }
                    else
                    {
                        // One day is 24 * 115200000 = 2764800000 units; the day count is capped so
                        // that the product plus a full day of time stays within the ulong range.
                        result = ParseUInt(3335999723) * 2764800000UL;
                        // "2.03:00:00" reads 2 days as 5529600000 units and then adds 3 hours. A
                        // bare day count with no '.' and no time after it, such as "2", is
                        // accepted as whole days.
                        if (ch == '.')
                        {
                            NextChar();
                            result += ParseTime();
                        }
                    }
                    // Neither value can be negative, so this test never raises; a leading '-' is
                    // accepted and skipped, but the result carries no sign.
                    if (!negative && result < 0L)
                    {
                        OverflowError();
                    }
                    if (allowWhiteSpace)
                    {
                        SkipBlanks();
                    }
                    // Any character left after the time and trailing blanks makes the whole string
                    // invalid.
                    if (pos < len)
                    {
                        Error();
                    }
                    return result;
                }
                internal ulong ParseUInt(ulong max)
                {
                    // Each digit is checked against max as soon as it is added, so a long run of
                    // digits fails at the first digit that goes past max instead of wrapping
                    // around.
                    ulong n = 0;
                    // The local copy of the start position shadows the field, so the check after
                    // the loop can tell whether any digit was consumed; no digits raises a format
                    // error.
                    int pos = this.pos;
                    while (ch >= '0' && ch <= '9')
                    {
                        n = n * 10 + ch - '0';
                        if (n < 0 || n > max)
                        {
                            OverflowError();
                        }
                        NextChar();
                    }
                    if (pos == this.pos)
                    {
                        Error();
                    }
                    if (n > max)
                    {
                        OverflowError();
                    }
                    return n;
                }
                internal ulong ParseTime()
                {
                    // One hour is 3600 * 32000 = 115200000 units of 1/32 ms; minutes use 60 *
                    // 32000 = 1920000 and seconds use 32000.
                    ulong result = ParseUInt(23) * 115200000UL;
                    // Hours and minutes are required and separated by ':', while seconds and the
                    // fraction are optional, so "5:7" reads as 5 hours 7 minutes.
                    if (ch != ':')
                    {
                        Error();
                    }
                    NextChar();
                    result += ParseUInt(59) * 1920000UL;
                    if (ch == ':')
                    {
                        NextChar();
                        result += ParseUInt(59) * 32000UL;
                        if (ch == '.')
                        {
                            NextChar();
                            // Up to seven fraction digits are read, each weighted by a falling
                            // power of ten, so ".5" gives rest = 5000000 out of 10000000.
                            uint f = 10000000;
                            ulong rest = 0;
                            // f reaches 1 after seven digits, so an eighth fraction digit is left
                            // unread, and Parse then fails on the leftover character.
                            while (f > 1 && ch >= '0' && ch <= '9')
                            {
                                f /= 10;
                                rest += (uint)((ch - '0') * f);
                                NextChar();
                            }
                            if (rest > 0)
                            {
                                // Scales the fraction onto 32000 units per second, e.g. 5000000 /
                                // 10000000 * 32000 = 16000; the result is held below 32000 so it
                                // never carries into the seconds.
                                rest = Convert.ToUInt64(Convert.ToDouble(rest) / 10000000 * 32000);
                                result += (rest < 32000) ? rest : 31999;
                            }
                        }
                    }

                    return result;
                }
                internal void SkipBlanks()
                {
                    // Only spaces and tabs count as blanks; any other whitespace, such as a
                    // newline, is left in place and causes a format error.
                    while (ch == ' ' || ch == '\t')
                    {
                        NextChar();
                    }
                }
            }
        }
    }
}
