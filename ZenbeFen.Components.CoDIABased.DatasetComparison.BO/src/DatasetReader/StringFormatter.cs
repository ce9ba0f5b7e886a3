/*
 * Renders one value through a C printf-style format string. It emulates flags, width, precision
 * and the c, d, i, o, u, x, X, e, E, f, g, G and s conversions on top of .NET composite and
 * numeric formatting. The single static entry point checks its inputs and finds the first real
 * placeholder with a regular expression. It then converts the value to the type that conversion
 * needs, builds the text with .NET format strings and hand-made zero padding, and splices it back
 * into the surrounding format text. Only the first placeholder is replaced, and formatting
 * failures are rethrown as CoDIAException.
 */
namespace ZenbeFen.Components.CoDIABased.DatasetComparison.BO.DatasetReader
{
	using System;
	using System.Text.RegularExpressions;
	using System.Globalization;
	using CoDIA.Infrastructure.DesignByContract;
	using CoDIA.Infrastructure.Exceptions;
	using CoDIA.Infrastructure.Logging;

	/// <summary>
	/// Class to support the 'C' printf format.
	/// In this case C is the programming language (c.f. C++, C#, Java,...)
	/// </summary>
	public sealed class StringFormatter
	{
		#region construction and destruction
		/// <summary>
		/// Private so that this class, which has only static members, cannot be instantiated from
		/// outside.
		/// </summary>
		private StringFormatter( )
		{
		}
		#endregion

		#region utilities
		/// <summary>
		/// True for null or a zero-length string; FormatAsPrintf uses it to fall back to
		/// value.ToString() when no format is given.
		/// </summary>
		private static bool IsNullOrEmptyString(string value)
		{
			return ((null == value) || (0 == value.Length));
		}
		#endregion

		#region public methods
		/// <summary>
		/// Returns the format text with its first placeholder replaced by the rendered value, e.g.
		/// ("Id=%04d", 42) gives "Id=0042"; falls back to value.ToString() when the format is null,
		/// empty or has no placeholder other than %%.
		/// </summary>
		public static string FormatAsPrintf(string ansicFormat, object value)
		{
			// Stays empty when value is null, so a null value that gets past the precondition
			// check yields an empty string.
			string retVal = string.Empty;

			DbC.Require(typeof(StringFormatter), (value is System.ValueType), "The parameter \"value\" must be not null and must inherit from System.ValueType.");

			if (null != value)
			{
				if (IsNullOrEmptyString(ansicFormat))
				{
					retVal = value.ToString();
				}
				else
				{
					// A format with only "%%" passes this check but later falls back to
					// value.ToString(), because no real placeholder is matched.
					DbC.Require(typeof(StringFormatter), (0 <= ansicFormat.IndexOf("%")), "The parameter \"ansicFormat\" must have at least one placeholder that starts with \"%\". character");
					// The type code decides both which inputs are accepted and which cast each
					// conversion applies below; Boolean, DateTime and other codes reach the
					// default branch and throw.
					TypeCode typeCode = Convert.GetTypeCode(value);
					switch (typeCode)
					{
						case TypeCode.Byte:
						case TypeCode.Int16:
						case TypeCode.Int32:
						case TypeCode.UInt16:
						case TypeCode.UInt32:
						case TypeCode.UInt64:
						case TypeCode.Int64:
						case TypeCode.Single:
						case TypeCode.Double:
						case TypeCode.SByte:
						case TypeCode.Decimal:
						case TypeCode.Char:
						case TypeCode.String:
							break;
						default:
							throw new CoDIAException(string.Format("The type of the 'value' argument is not supported: {0}.", value.GetType()));
					}

					// Braces are doubled so the later string.Format calls on the rendered text
					// keep literal braces; "%%" is skipped while matching and becomes "%" in the
					// surrounding text.
					ansicFormat = ansicFormat.Replace("{", "{{");
					ansicFormat = ansicFormat.Replace("}", "}}");
					// Group 1 holds the flags, group 2 the width digits (stored as precision
					// below), group 3 the digits after the dot, group 4 an h or l length modifier
					// and group 5 the conversion letter; the %% alternative comes first, so an
					// escaped percent is matched whole.
					string pattern = @"%%|%{1}([-+0 #]*)(\d*)(?:\.(\d*))?([hl])?([cCdiouxXeEfgGnps]{1})";
					string outputText = string.Empty;
					Match match = Regex.Match(ansicFormat, pattern,  RegexOptions.Singleline);
					// Escaped %% matches are skipped so that the first real placeholder is the one
					// formatted; later placeholders are left in the text as they are.
					while (match.Success && "%%" == match.Value)
					{
						match = match.NextMatch();
					}
					
					// The pattern defines five capturing groups plus the whole match, so Count is
					// 6 for every match; a failed match leaves outputText empty.
					if (match.Success && 6 == match.Groups.Count)
					{
						string groupFlags = (match.Groups[1].Success) ? match.Groups[1].Value : string.Empty;
						bool leftJustified = (-1 != groupFlags.IndexOf("-"));
						bool showSign = (-1 != groupFlags.IndexOf("+"));
						bool blank = (-1 != groupFlags.IndexOf(" "));
						bool leftPadding = (-1 != groupFlags.IndexOf("0"));
						bool otherForm = (-1 != groupFlags.IndexOf("#"));

						string groupPrecision = (match.Groups[2].Success) ? match.Groups[2].Value : string.Empty;
						// Despite its name this is the field width, e.g. 8 in "%8.3f"; no digits
						// means 0.
						int precision = (0 < groupPrecision.Length) ? int.Parse(groupPrecision) : 0;

						bool precisionIsSet = match.Groups[3].Success;
						string groupPrecisionPlaces = (precisionIsSet) ? match.Groups[3].Value : string.Empty;
						int precisionPlaces = (0 < groupPrecisionPlaces.Length) ? int.Parse(groupPrecisionPlaces) : 0;
						// Normalises the digits, so a bare dot gives "0" and "%.03d" gives "3",
						// while an absent precision stays empty for the .NET format strings built
						// below.
						groupPrecisionPlaces = (precisionIsSet) ? precisionPlaces.ToString( ) : string.Empty;

						string groupPrintType = (match.Groups[5].Success) ? match.Groups[5].Value : string.Empty;

						// As in C, '+' overrides ' ' when both flags are given.
						if (showSign)
						{
							if (blank)
							{
								blank = false;
							}
						}

						string sign = string.Empty;
						if (showSign)
						{
							sign = "+";
						}
						else if (blank)
						{
							sign = " ";
						}

						// Left justification turns zero padding off, except for an octal
						// conversion with an explicit precision.
						if (leftJustified)
						{
							if (leftPadding)
							{
								leftPadding = precisionIsSet && ("o" == groupPrintType);
							}
						}

						string precisionFormat = "{0}";
						// The width becomes a .NET alignment component: width 8 gives "{0,8}", or
						// "{0,-8}" when left-justified; a width of 0 or 1 keeps plain "{0}".
						if (1 < precision)
						{
							precisionFormat = string.Format(",{0}{1}", leftJustified ? "-" : "", precision);
							precisionFormat = string.Format("{{0{0}}}", precisionFormat);
						}

						try
						{
							//ansi C style
							switch (groupPrintType)
							{
								case "c":
								case "C":
									// A longer string is cut to its first character; a
									// one-character string is converted directly by
									// Convert.ToChar.
									if ((TypeCode.String == typeCode) && (1 < value.ToString( ).Length))
									{
										value = value.ToString( )[0];
									}
									// Integer values are narrowed to byte, so only the low eight
									// bits pick the character, e.g. Int32 321 becomes 65 and
									// prints 'A'.
									switch (typeCode)
									{
										case TypeCode.SByte:
											value = (byte) ((sbyte) value);
											break;
										case TypeCode.Int16:
											value = (byte) ((short) value);
											break;
										case TypeCode.UInt16:
											value = (byte) ((ushort) value);
											break;
										case TypeCode.Int32:
											value = (byte) ((int) value);
											break;
										case TypeCode.UInt32:
											value = (byte) ((uint) value);
											break;
										case TypeCode.Int64:
											value = (byte) ((long) value);
											break;
										case TypeCode.UInt64:
											value = (byte) ((ulong) value);
											break;
										case TypeCode.Decimal:
											value = (byte) ((decimal) value);
											break;
										case TypeCode.Double:
											value = (byte) ((double) value);
											break;
										case TypeCode.Single:
											value = (byte) ((float) value);
											break;
									}
									outputText = Convert.ToChar(value).ToString( );
									if (leftPadding)
									{
										if (precision > outputText.Length)
										{
											// Formatting 0 with "d" and a digit count yields that
											// many zeros, e.g. "{0:d3}" gives "000"; this trick
											// builds every zero pad below.
											string countingFormat = string.Format("{{0:d{0}}}", precision - outputText.Length);
											outputText = string.Format("{0}{1}", string.Format(countingFormat, 0), outputText);
										}
									}

									outputText = string.Format(precisionFormat, outputText);
									break;
								case "d":
								case "i":
									switch (typeCode)
									{
										case TypeCode.Char:
										case TypeCode.Single:
										case TypeCode.Double:
										case TypeCode.Decimal:
										case TypeCode.String:
											// Floating, decimal, char and string values go through
											// Convert.ToInt64, which rounds fractions and parses
											// strings, before the "d" format is applied.
											value = Convert.ToInt64(value);
											break;
									}
									// An explicit precision becomes the minimum digit count, e.g.
									// "%.3d" with 7 gives "{0:d3}" and "007".
									outputText = string.Format("{{0:d{0}}}", groupPrecisionPlaces);
									outputText = string.Format(outputText, value);
									// A negative result already carries its own '-', so a '+' or '
									// ' flag must not add a second sign.
									if (outputText.StartsWith("-"))
									{
										sign = string.Empty;
									}
									if (leftPadding)
									{
										// The target length is the precision when one is given,
										// else the width, minus the length of the sign still to be
										// prepended.
										int paddingDigits = (precisionIsSet ? precisionPlaces : precision) - (outputText.Length + sign.Length);
										if (0 < paddingDigits)
										{
											string countingFormat = string.Format("{{0:d{0}}}", paddingDigits);
											outputText = string.Format("{0}{1}", string.Format(countingFormat, 0), outputText);

											// Example "%05d" with -42: "-42" gets two zeros,
											// giving "00-42", and moving the '-' gives "-0042".
											int signIndex = outputText.IndexOf('-');
											if (0 < signIndex)
											{
												// the sign must be shifted to first place
												outputText = outputText.Remove(signIndex, 1).Insert(0, "-");
											}
										}
									}
									outputText = string.Format(precisionFormat, (sign) + (outputText));
									break;
								case "o":
									switch (typeCode)
									{
										case TypeCode.Byte:
											// Each integer is rendered in base 8 at its own bit
											// width, so negative signed values come out as two's
											// complement digits; unsigned 16- and 32-bit values
											// are reinterpreted as the signed type of the same
											// width, and floating, decimal and string values are
											// truncated to long first.
											outputText = Convert.ToString((byte) value, 8);
											break;
										case TypeCode.Char:
											outputText = Convert.ToString((byte) ((char) value), 8);
											break;
										case TypeCode.SByte:
											outputText = Convert.ToString((byte) ((sbyte) value), 8);
											break;
										case TypeCode.Int16:
											outputText = Convert.ToString((short) value, 8);
											break;
										case TypeCode.UInt16:
											outputText = Convert.ToString((short) ((ushort) value), 8);
											break;
										case TypeCode.Int32:
											outputText = Convert.ToString((int) value, 8);
											break;
										case TypeCode.UInt32:
											outputText = Convert.ToString((int) ((uint) value), 8);
											break;
										case TypeCode.Int64:
											outputText = Convert.ToString((long) value, 8);
											break;
										case TypeCode.Decimal:
											outputText = Convert.ToString((long) ((decimal) value), 8);
											break;
										case TypeCode.Double:
											outputText = Convert.ToString((long) ((double) value), 8);
											break;
										case TypeCode.Single:
											outputText = Convert.ToString((long) ((float) value), 8);
											break;
										case TypeCode.String:
											outputText = Convert.ToString((long) double.Parse((string) value), 8);
											break;
										case TypeCode.UInt64:
											outputText = Convert.ToString((long) ((ulong) value), 8);
											break;
									}
									if (otherForm)
									{
										// With '#', a precision longer than the digits or a zero
										// value pads to the precision, otherwise one '0' is
										// prefixed, e.g. 8 gives "10" and then "010".
										int precisionTemp = (precisionIsSet && ((precisionPlaces > outputText.Length) || (value.Equals(Convert.ChangeType(0, value.GetType()))))) ? precisionPlaces : outputText.Length + 1;
										outputText = outputText.PadLeft(precisionTemp, '0');
									}
									if (leftPadding)
									{
										if ((precisionIsSet ? precisionPlaces : precision) > outputText.Length)
										{
											string countingFormat = string.Format("{{0:d{0}}}", (precisionIsSet ? precisionPlaces : precision) - outputText.Length);
											outputText = string.Format("{0}{1}", string.Format(countingFormat, 0), outputText);
										}
									}

									outputText = string.Format(precisionFormat, outputText);
									break;
								case "u":
									// Signed inputs are reinterpreted as the unsigned type of the
									// same width, e.g. Int32 -1 becomes 4294967295; floating,
									// decimal and string values are truncated.
									switch (typeCode)
									{
										case TypeCode.Char:
											// A char above 255 makes Convert.ToByte throw, and the
											// catch below rethrows it as CoDIAException.
											value = Convert.ToByte(value);
											break;
										case TypeCode.SByte:
											value = (byte) ((sbyte) value);
											break;
										case TypeCode.Int16:
											value = (ushort) ((short) value);
											break;
										case TypeCode.Int32:
											value = (uint) ((int) value);
											break;
										case TypeCode.Int64:
											value = (ulong) ((long) value);
											break;
										case TypeCode.Decimal:
											value = (ulong) ((decimal) value);
											break;
										case TypeCode.Double:
											value = (ulong) ((double) value);
											break;
										case TypeCode.Single:
											value = (ulong) ((float) value);
											break;
										case TypeCode.String:
											value = (ulong) double.Parse((string) value);
											break;
									}
									outputText = string.Format("{{0:d{0}}}", groupPrecisionPlaces);
									outputText = string.Format(outputText, value);
									if (leftPadding)
									{
										if ((precisionIsSet ? precisionPlaces : precision) > outputText.Length)
										{
											string countingFormat = string.Format("{{0:d{0}}}", (precisionIsSet ? precisionPlaces : precision) - outputText.Length);
											outputText = string.Format("{0}{1}", string.Format(countingFormat, 0), outputText);
										}
									}

									outputText = string.Format(precisionFormat, outputText);
									break;
								case "x":
								case "X":
									// Same unsigned reinterpretation as for "u", so a negative
									// number prints its two's complement bits in hexadecimal.
									switch (typeCode)
									{
										case TypeCode.Char:
											value = Convert.ToByte(value);
											break;

										case TypeCode.SByte:
											value = (byte) ((sbyte) value);
											break;
										case TypeCode.Int16:
											value = (ushort) ((short) value);
											break;
										case TypeCode.Int32:
											value = (uint) ((int) value);
											break;
										case TypeCode.Int64:
											value = (ulong) ((long) value);
											break;
										case TypeCode.Decimal:
											value = (ulong) ((decimal) value);
											break;
										case TypeCode.Double:
											value = (ulong) ((double) value);
											break;
										case TypeCode.Single:
											value = (ulong) ((float) value);
											break;
										case TypeCode.String:
											value = (ulong) double.Parse((string) value);
											break;
									}
									// The conversion letter doubles as the .NET hex specifier, so
									// its case carries over: "%.4X" with 255 gives "{0:X4}" and
									// "00FF".
									outputText = string.Format("{{0:{0}{1}}}", groupPrintType, groupPrecisionPlaces);
									outputText = string.Format(outputText, value);

									string zero = string.Empty;
									if (otherForm)
									{
										if (!value.Equals(Convert.ChangeType(0, value.GetType()))) // visible field only if != 0
										{
											zero = string.Format("0{0}", groupPrintType);
										}
									}
									// The prefix counts toward the width but not toward an
									// explicit precision: "%#06x" with 255 gives "0x", two zeros
									// and "ff", i.e. "0x00ff".
									if (leftPadding && ((precisionIsSet ? precisionPlaces : precision - zero.Length) > outputText.Length))
									{
										string countingFormat = string.Format("{{0:d{0}}}", (precisionIsSet ? precisionPlaces : precision - zero.Length) - outputText.Length);
										outputText = string.Format("{0}{1}{2}", zero, string.Format(countingFormat, 0), outputText);
									}
									else
									{
										outputText = zero + outputText;
									}

									outputText = string.Format(precisionFormat, outputText);
									break;
								case "e":
								case "E":
								case "f":
								case "g":
								case "G":
									// Char and string values are parsed as a double from their
									// text, so '7' becomes 7.0.
									if (typeCode == TypeCode.String || typeCode == TypeCode.Char)
									{
										value = double.Parse(value.ToString( ));
									}
									if (false == precisionIsSet) //default precision
									{
										// Six digits when no precision is given, mirroring the C
										// default.
										precisionPlaces = 6;
									}
									// The conversion letter and precision form a .NET numeric
									// format such as "{0:f2}", so the output follows .NET rules
									// for that specifier and the current culture.
									outputText = string.Format("{{0:{0}{1}}}", groupPrintType, precisionPlaces);
									outputText = string.Format(outputText, value);

									if (false == outputText.StartsWith("-"))
									{
										if (showSign)
										{
											outputText = "+" + outputText;
										}
										else if (blank)
										{
											outputText = " " + outputText;
										}
									}

									// Taken from the current culture because the text above was
									// formatted with it.
									string decimalSeparator = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
								
									// The '#' flag forces a decimal point onto text that has
									// neither a separator nor an exponent; the appended ".0"
									// always uses a dot.
									if (otherForm && (-1 == outputText.IndexOf(decimalSeparator)))
									{
										if (-1 == outputText.ToUpper( ).IndexOf("E"))
										{
											outputText += ".0";
										}
									}
									// Zero padding here uses only the width, not the precision.
									if (leftPadding)
									{
										if (precision > outputText.Length)
										{
										
											string countingFormat = string.Format("{{0:d{0}}}", precision - outputText.Length);
											outputText = string.Format("{0}{1}", string.Format(countingFormat, 0), outputText);
										
											// An exponent sign is preceded by 'e' or 'E' and stays
											// in place; only a leading sign pushed behind the
											// zeros is moved, e.g. "%08.2f" with -1.5 turns
											// "-1.50" into "000-1.50" and then "-0001.50".
											int signIndex = outputText.IndexOf('-');
											if ((0 < signIndex) && ('E' != outputText.ToUpper( )[signIndex -1]))
											{
												// the sign must be shifted to first place
												outputText = outputText.Remove(signIndex, 1).Insert(0, "-");
											}
											else if (showSign)
											{
												signIndex = outputText.IndexOf('+');
												if (0 < signIndex)
												{
													if (('E' != outputText.ToUpper( )[signIndex -1]))
													{
														// the sign must be shifted to first place
														outputText = outputText.Remove(signIndex, 1).Insert(0, "+");
													}
												}
											}
											else if (blank)
											{
												signIndex = outputText.IndexOf(' ');
												if (0 < signIndex)
												{
													// the sign must be shifted to first place
													outputText = outputText.Remove(signIndex, 1).Insert(0, " ");
												}
											}
										}										
									}
									outputText = string.Format(precisionFormat, outputText);
									break;

								case "s":
									// An explicit precision truncates the text, e.g. "%.3s" with
									// 12345 gives "123".
									outputText = value.ToString( );
									if (precisionIsSet)
									{
										if (outputText.Length > precisionPlaces)
										{
											outputText = outputText.Substring(0, precisionPlaces);
										}
									}
									if (leftPadding)
									{
										if (precision > outputText.Length)
										{
											string countingFormat = string.Format("{{0:d{0}}}", precision - outputText.Length);
											outputText = string.Format("{0}{1}", string.Format(countingFormat, 0), outputText);
										}
									}

									outputText = string.Format(precisionFormat, outputText);
									break;
								// The n and p conversions are matched by the pattern but land
								// here, leaving outputText empty so that the value's ToString is
								// used.
								default:
									break;
							}
						}
						catch (Exception e)
						{
							// Any exception from parsing, casting or formatting is wrapped
							// together with the value and the brace-doubled format text.
							throw new CoDIAException(string.Format("Failed to format the '{0}' value by the 'ansicFormat': {1}", value, ansicFormat), e);
						}
						// An empty rendering, such as from n, p or "%.0s", falls back to ToString
						// before the placeholder is spliced in.
						if (outputText == string.Empty)
						{
							outputText = value.ToString( );
						}

						// Only the matched placeholder is replaced.
						outputText = ansicFormat.Substring(0, match.Index).Replace(@"%%", @"%") + outputText + ansicFormat.Substring(match.Index + match.Length).Replace(@"%%", @"%");
					}
					// outputText is still empty only when no real placeholder was found; then the
					// result is value.ToString() alone and the surrounding format text is dropped.
					if (outputText != string.Empty)
					{
						retVal = outputText;
					}
					else
					{
						retVal = value.ToString( );
					}
				}
			}
			return retVal;
		}		
		#endregion
	}
}
