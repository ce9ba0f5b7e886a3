/*
 * Checks how an EDD variable value turns into display text and back. Each test wraps a native
 * value, a type code and an optional scaling factor in an EddVariableValue through the Value
 * helper. It then calls the value's Convert member (ToString, ToNativeValue, ToNumeric,
 * ToCompatibleValue, ToDateTime) or its CheckRanges and CheckFormat methods. ToNativeValue returns
 * a value of the same variable type, so results are asserted through NativeValue or converted to
 * text again. Wrong input is expected to surface as GuiInvalidOperationException, with the
 * converter's own error kept as inner exception where one exists.
 */
using System;
using System.Globalization;
using System.Threading;
using CoDIA.Infrastructure.DesignByContractExceptions;
using Xunit;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using Converter = ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes.EddVariableValueConverter;

namespace dTRANS_T07.Tests.GenericUI
{
    /// <summary>EDD variable values to display text and back (001 EddVariableValueConverter).</summary>
    public class EddVariableValueConverterTests
    {
        /// <summary>
        /// Minimal variable type for the tests: the default scaling factor 0 leaves scaling
        /// disabled and any other factor enables it, while TypeRange is always null.
        /// </summary>
        internal sealed class VariableType : IEddVariableType
        {
            public VariableType(EddVariableTypeCode code, double scalingFactor = 0)
            {
                VariableTypeCode = code;
                ScalingFactorEnabled = scalingFactor != 0;
                ScalingFactor = scalingFactor;
            }

            public EddVariableTypeCode VariableTypeCode { get; private set; }
            public bool ScalingFactorEnabled { get; private set; }
            public double ScalingFactor { get; private set; }
            public IEddTypeRange TypeRange { get { return null; } }
        }

        /// <summary>
        /// Range interval with untyped bounds, so a test can mix int, long, double, uint and null
        /// bounds in one list.
        /// </summary>
        private sealed class Range : IEddRangeInterval
        {
            public Range(object min, object max) { Min = min; Max = max; }
            public object Min { get; private set; }
            public object Max { get; private set; }
        }

        /// <summary>
        /// xUnit builds a new instance for each test, so every test runs with the invariant
        /// culture; expected strings such as "21.46" and "03/15/2021" rely on its '.' decimals and
        /// month-first dates.
        /// </summary>
        public EddVariableValueConverterTests()
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        }

        /// <summary>
        /// scalingFactor goes to VariableType, where 0 means no scaling.
        /// </summary>
        internal static IEddVariableValue Value(object native, EddVariableTypeCode code, double scalingFactor = 0)
        {
            return new EddVariableValue(native, new VariableType(code, scalingFactor));
        }

        [Fact]
        public void FloatIsShownWithItsFormatAndTextIsParsedBack()
        {
            IEddVariableValue value = Value(21.456f, EddVariableTypeCode.Float32);

            // 21.456 with %.2f rounds to "21.46"; parsing "-3.5" gives a float and keeps the
            // Float32 type code.
            Assert.Equal("21.46", value.Convert.ToString("%.2f"));
            IEddVariableValue parsed = value.Convert.ToNativeValue("-3.5", "%.2f");
            Assert.Equal(-3.5f, parsed.NativeValue);
            Assert.Equal(EddVariableTypeCode.Float32, parsed.VariableTypeCode);
        }

        [Fact]
        public void FloatSymbolsScalingAndPrecision()
        {
            // NaN shows as "-/-" and positive infinity as "IEEE: +INFINITE"; parsing accepts "nan"
            // and the infinity text with an empty format.
            Assert.Equal("-/-", Value(double.NaN, EddVariableTypeCode.Float64).Convert.ToString("%.2f"));
            Assert.Equal("IEEE: +INFINITE", Value(float.PositiveInfinity, EddVariableTypeCode.Float32).Convert.ToString("%.2f"));
            Assert.True(double.IsNaN((double)Value(1.0, EddVariableTypeCode.Float64).Convert.ToNativeValue("nan", "").NativeValue));
            Assert.Equal(double.NegativeInfinity, Value(1.0, EddVariableTypeCode.Float64).Convert.ToNativeValue("IEEE: -INFINITE", "").NativeValue);

            // Shown value = device value * factor; parsing divides again.
            IEddVariableValue scaled = Value(2.5, EddVariableTypeCode.Float64, 100);
            // 2.5 * 100 = 250, shown with one decimal as "250.0"; parsing 125 gives 125 / 100 =
            // 1.25.
            Assert.Equal("250.0", scaled.Convert.ToString("%.1f"));
            Assert.Equal(1.25, scaled.Convert.ToNativeValue("125", "%.1f").NativeValue);

            // A temperature keeps the number of decimals typed in, whatever the format.
            IEddVariableValue temperature = Value(null, EddVariableTypeCode.TemperatureFloat64).Convert.ToNativeValue("21.50", "%.4f");
            // Parsing works from a null native value; the result then formats with the decimals
            // typed in.
            Assert.Equal("21.50", temperature.Convert.ToString("%.4f"));
        }

        [Fact]
        public void IntegersKeepTheirNativeType()
        {
            IEddVariableValue value = Value(7, EddVariableTypeCode.Integer32);
            // %03d pads 7 to "007", and "42" parses to an int because the native value is an int.
            Assert.Equal("007", value.Convert.ToString("%03d"));
            Assert.Equal(42, value.Convert.ToNativeValue("42", "%d").NativeValue);
            // Unsigned32 with factor 0.5: "1.5" / 0.5 = 3, and the result is a ushort like the
            // native (ushort)1.
            Assert.Equal((ushort)3, Value((ushort)1, EddVariableTypeCode.Unsigned32, 0.5).Convert.ToNativeValue("1.5", "").NativeValue);
            // ToNumeric hands back the native int 7.
            Assert.Equal(7, value.Convert.ToNumeric());
        }

        [Fact]
        public void EnumerationsShowTheLabelsOfTheirItems()
        {
            // The item values 1, 2 and 4 are distinct bits, which the bit-enumeration case relies
            // on.
            IEddEnumItem[] items = { new EddEnumItem(1, "Pt100", ""), new EddEnumItem(2, "Pt500", ""), new EddEnumItem(4, "Ni100", "") };

            // Value 2 matches Pt500; value 3 matches no item and yields an empty string rather
            // than an error.
            Assert.Equal("Pt500", Value(2, EddVariableTypeCode.Enumerated).Convert.ToString(items));
            Assert.Equal("", Value(3, EddVariableTypeCode.Enumerated).Convert.ToString(items));
            // 5 = 1 | 4, so the labels of items 1 and 4 are joined with " | ".
            Assert.Equal("Pt100 | Ni100", Value(5u, EddVariableTypeCode.BitEnumeration).Convert.ToString(items));
            // ToCompatibleValue returns an int 2 for the byte native value 2.
            Assert.Equal(2, Value((byte)2, EddVariableTypeCode.Enumerated).Convert.ToCompatibleValue(items));
            // Labels exist for enumerations only.
            Assert.ThrowsAny<DesignByContractException>(() => Value(2.0, EddVariableTypeCode.Float64).Convert.ToString(items));
        }

        [Fact]
        public void EddDateTimeDurationAndTimeValueArePackedAndUnpacked()
        {
            // Text in MM/dd/yyyy is packed as day << 16 | month << 8 | (year - 1900): 15, 3 and
            // 2021 - 1900 = 121.
            IEddVariableValue date = Value(0u, EddVariableTypeCode.DateEDD).Convert.ToNativeValue("03/15/2021", "");
            Assert.Equal((uint)((15 << 16) | (3 << 8) | 121), date.NativeValue);
            Assert.Equal("03/15/2021", date.Convert.ToString());

            // Milliseconds sit above bit 16 and days in the low 16 bits: 500 ms and 1 day give
            // "1.00:00:00.5000000", and parsing "1.00:00:00.5" packs the same number.
            ulong packedDuration = (500UL << 16) | 1UL;
            Assert.Equal("1.00:00:00.5000000", Value(packedDuration, EddVariableTypeCode.DurationEDD).Convert.ToString());
            Assert.Equal(packedDuration, Value(0UL, EddVariableTypeCode.DurationEDD).Convert.ToNativeValue("1.00:00:00.5", "").NativeValue);

            // DateAndTime takes a DateTime directly and shows it to the second.
            IEddVariableValue dateTime = Value(DateTime.Today, EddVariableTypeCode.DateAndTimeEDD).Convert.ToNativeValue(new DateTime(2021, 3, 15, 10, 20, 30));
            Assert.Equal("03/15/2021 10:20:30", dateTime.Convert.ToString());

            // EDD time: days and milliseconds since 1984; text keeps the date only when it was given.
            Assert.Equal("01/02/1984 01:00:00", Value((3600000UL << 16) | 1UL, EddVariableTypeCode.TimeEDD).Convert.ToString());
            // (3600000 << 16) | 1 above is 3600000 ms (one hour) and 1 day, hence 01/02/1984
            // 01:00:00. Text without a date parses to the string "01:00:00" instead of a packed
            // number.
            Assert.Equal("01:00:00", Value("", EddVariableTypeCode.TimeEDD).Convert.ToNativeValue("01:00:00", "").NativeValue);

            // Time of day in 1/32 ms: half a second is 16000.
            Assert.Equal("00:00:00.50000", Value(16000u, EddVariableTypeCode.TimeValueEDD).Convert.ToString());
            // 320 / 32 = 10 ms, shown as ".01000"; likewise 16000 / 32 = 500 ms above.
            Assert.Equal("00:00:00.01000", Value(320u, EddVariableTypeCode.TimeValueEDD).Convert.ToString());
            // 01:00:00 is 3600000 ms * 32 = 115200000. One day and half a second is 86400500 ms *
            // 32 = 2764816000, which still fits a uint.
            Assert.Equal(115200000u, Value(0u, EddVariableTypeCode.TimeValueEDD).Convert.ToNativeValue("01:00:00", "").NativeValue);
            Assert.Equal(2764816000u, Value(0u, EddVariableTypeCode.TimeValueEDD).Convert.ToNativeValue("1.00:00:00.5", "").NativeValue);
            // A 64-bit time value carries date and time (1/32 ms since 1972).
            IEddVariableValue stamp = Value(0UL, EddVariableTypeCode.TimeValueEDD).Convert.ToNativeValue("01/02/1972 00:00:01", "");
            // One day and one second after the epoch is 86401 s at 32000 units per second. With a
            // ulong native value, the date part is parsed and shown again.
            Assert.Equal((86400UL + 1UL) * 32000UL, stamp.NativeValue);
            Assert.Equal("01/02/1972 00:00:01", stamp.Convert.ToString());
        }

        [Fact]
        public void AddressPasswordAndFeetInches()
        {
            // GuiIP4Address holds the four octets, and parsing trims the surrounding spaces.
            IEddVariableValue address = Value(new Converter.GuiIP4Address(10, 0, 0, 1), EddVariableTypeCode.IP4Address);
            Assert.Equal("10.0.0.1", address.Convert.ToString());
            Assert.Equal("192.168.1.20", address.Convert.ToNativeValue(" 192.168.1.20 ", "").Convert.ToString());

            // The password text is masked: "secret" shows as six asterisks.
            Assert.Equal("******", Value("secret", EddVariableTypeCode.PasswordASCII).Convert.ToString());

            IEddVariableValue level = Value(5.25, EddVariableTypeCode.Float64);
            // For ft_in_16, 5.25 ft is 5 ft and 0.25 * 12 = 3 in. Parsing "5' 3 1/2\"" adds the
            // fraction, 5 + 3.5 / 12, compared to 10 decimals.
            Assert.Equal("5' 3\"", level.Convert.ToString("ft_in_16"));
            Assert.Equal(5.0 + 3.5 / 12, (double)level.Convert.ToNativeValue("5' 3 1/2\"", "ft_in_16").NativeValue, 10);
            // The leading minus applies to feet and inches together: -(1 + 6 / 12) = -1.5.
            Assert.Equal(-1.5, level.Convert.ToNativeValue("-1' 6\"", "ft_in_8").NativeValue);
        }

        [Fact]
        public void UserValuesAreCheckedAgainstRangesAndTheEditFormat()
        {
            IEddVariableValue value = Value(12, EddVariableTypeCode.Integer32);
            string format;

            // 12 lies in [10L, 12.0], so bounds of other numeric types compare with the int and
            // the maximum is inclusive; one matching interval is enough.
            Assert.True(value.CheckRanges(new IEddRangeInterval[] { new Range(-5, 0), new Range(10L, 12.0) }));
            // A null bound is open: [13, open) misses 12, and so does [-5, 0].
            Assert.False(value.CheckRanges(new IEddRangeInterval[] { new Range(-5, 0), new Range(13, null) }));
            Assert.True(value.CheckRanges(new IEddRangeInterval[] { new Range(null, 12u) }));
            // With no ranges, any value passes.
            Assert.True(value.CheckRanges(null));

            // "%04d" needs four digits, so "0012" passes and "12" fails with the format returned
            // through the out parameter; an empty format accepts the text.
            Assert.True(value.CheckFormat("%04d", "0012", out format));
            Assert.False(value.CheckFormat("%04d", "12", out format));
            Assert.Equal("%04d", format);
            Assert.True(value.CheckFormat("", "12", out format));
        }

        [Fact]
        public void WrongTextGivesTheConvertersError()
        {
            IEddVariableValue address = Value(new Converter.GuiIP4Address(), EddVariableTypeCode.IP4Address);
            // Octet 300 is invalid: the converter's GuiArgumentException becomes the inner
            // exception of a GuiInvalidOperationException.
            GuiInvalidOperationException error = Assert.Throws<GuiInvalidOperationException>(() => address.Convert.ToNativeValue("192.168.1.300", ""));
            Assert.IsType<GuiArgumentException>(error.InnerException);

            // Non-numeric text, an Unknown type code, hour 25 and a word that is not a time all
            // fail with GuiInvalidOperationException.
            Assert.Throws<GuiInvalidOperationException>(() => Value(1, EddVariableTypeCode.Integer32).Convert.ToNativeValue("twelve", ""));
            Assert.Throws<GuiInvalidOperationException>(() => Value(1, EddVariableTypeCode.Unknown).Convert.ToNativeValue("1", ""));
            Assert.Throws<GuiInvalidOperationException>(() => Value(0u, EddVariableTypeCode.TimeValueEDD).Convert.ToNativeValue("25:00:00", ""));
            Assert.Throws<GuiInvalidOperationException>(() => Value("", EddVariableTypeCode.TimeEDD).Convert.ToNativeValue("noon", ""));
            // ToDateTime on an integer value throws GuiArgumentException directly, without
            // wrapping.
            Assert.Throws<GuiArgumentException>(() => Value(1, EddVariableTypeCode.Integer32).Convert.ToDateTime());
        }
    }
}
