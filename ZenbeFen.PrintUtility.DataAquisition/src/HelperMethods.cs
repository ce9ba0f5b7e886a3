/*
 * Converts between the print data model and XML text, and turns device values into display
 * strings. Xml2Data and Data2Xml each build a fresh XmlSerializer, attach the four handlers below,
 * run, then detach them. Those handlers report unexpected XML content through DbC.Fail. GetValue
 * picks one formatting path per call, and its enum, bit-enum and localized-string paths end in
 * GetTranslation, which asks the plugin for the translated text. The class keeps no state, so its
 * methods can be called in any order.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.GenericInterfaces.CustomControl;
using CoDIA.BasicDataTypes;
using ZenbeFen.PrintUtility.DataAquisition.XML;
using CoDIA.Extension.DataTypes;
using CoDIA.Extension.EDDDataTypes.List;
using CoDIA.Extension.EDDDataTypes.ListItem;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;
using CoDIA.Infrastructure.Text;
using System.IO;
using System.Xml.Serialization;
using ZenbeFen.PrintUtility.DataAquisition.XML.Elements;

namespace ZenbeFen.PrintUtility.DataAquisition
{
	internal class HelperMethods
	{
		public static string LoadTextFile(string filename)
		{
			string result = null;
			// The file is read in the encoding its XML header declares; a byte order mark still wins.
			System.Text.Encoding encoding;
			using (System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(filename))
			{
				// MoveToContent moves the reader past the XML declaration, which is where Encoding
				// gets its value. The using block closes the file before the StreamReader below
				// opens it again.
				reader.MoveToContent();
				encoding = reader.Encoding;
			}
			// open file
			using (StreamReader sr = new StreamReader(filename, encoding))
			{
				// read into result string
				result = sr.ReadToEnd();
			} // close file
			
			// return content
			return result;
		}
	
		public static Data Xml2Data(string xml)
		{
			Data result;
			// The string is read as text, so any encoding declared in the XML header is not
			// applied to it again.
			StringReader ms = new StringReader(xml);
			XmlSerializer serializer = new XmlSerializer(typeof(Data));
			// The handlers are attached only for this one Deserialize call. Removing them
			// afterwards with new delegate instances works because delegates compare equal by
			// target and method.
			serializer.UnknownAttribute += new XmlAttributeEventHandler(serializer_UnknownAttribute);
			serializer.UnknownElement += new XmlElementEventHandler(serializer_UnknownElement);
			serializer.UnknownNode += new XmlNodeEventHandler(serializer_UnknownNode);
			serializer.UnreferencedObject += new UnreferencedObjectEventHandler(serializer_UnreferencedObject);
			// The as cast yields null rather than throwing if the root does not deserialize to
			// Data.
			result = serializer.Deserialize(ms) as Data;
			serializer.UnknownAttribute -= new XmlAttributeEventHandler(serializer_UnknownAttribute);
			serializer.UnknownElement -= new XmlElementEventHandler(serializer_UnknownElement);
			serializer.UnknownNode -= new XmlNodeEventHandler(serializer_UnknownNode);
			serializer.UnreferencedObject -= new UnreferencedObjectEventHandler(serializer_UnreferencedObject);
			ms.Close();
			return result;
		}
	
		public static string Data2Xml(Data data)
		{
			string result;
			MemoryStream ms = new MemoryStream();
			XmlSerializer serializer = new XmlSerializer(typeof(Data));
			serializer.UnknownAttribute += new XmlAttributeEventHandler(serializer_UnknownAttribute);
			serializer.UnknownElement += new XmlElementEventHandler(serializer_UnknownElement);
			serializer.UnknownNode += new XmlNodeEventHandler(serializer_UnknownNode);
			serializer.UnreferencedObject += new UnreferencedObjectEventHandler(serializer_UnreferencedObject);
			serializer.Serialize(ms, data);
			serializer.UnknownAttribute -= new XmlAttributeEventHandler(serializer_UnknownAttribute);
			serializer.UnknownElement -= new XmlElementEventHandler(serializer_UnknownElement);
			serializer.UnknownNode -= new XmlNodeEventHandler(serializer_UnknownNode);
			serializer.UnreferencedObject -= new UnreferencedObjectEventHandler(serializer_UnreferencedObject);
			// Serialize leaves the stream positioned at its end. Without rewinding, ReadToEnd
			// would return an empty string.
			ms.Position = 0;
			using (StreamReader sr = new StreamReader(ms, System.Text.Encoding.UTF8))
			{
				result = sr.ReadToEnd();
			}
			ms.Close();
			return result;
		}
	
		/// <summary>
		/// Each of the four handlers turns one kind of unexpected content into a DbC.Fail message.
		/// Where the serializer reports a line and position, the message includes them.
		/// </summary>
		private static void serializer_UnknownAttribute(object sender, XmlAttributeEventArgs e)
		{
			DbC.Fail("ZenbeFen.PrintUtility.DataAquisition", string.Format("Unknown Attribute {0} in line {1} position {2}", e.Attr,
				e.LineNumber, e.LinePosition));
		}
	
		private static void serializer_UnknownElement(object sender, XmlElementEventArgs e)
		{
			DbC.Fail("ZenbeFen.PrintUtility.DataAquisition", string.Format("Unknown Element {0} in line {1} position {2}", e.Element,
				e.LineNumber, e.LinePosition));
		}
	
		private static void serializer_UnknownNode(object sender, XmlNodeEventArgs e)
		{
			DbC.Fail("ZenbeFen.PrintUtility.DataAquisition", string.Format("Unknown Node {0} in line {1} position {2}", e.Text,
				e.LineNumber, e.LinePosition));
		}
	
		private static void serializer_UnreferencedObject(object sender, UnreferencedObjectEventArgs e)
		{
			DbC.Fail("ZenbeFen.PrintUtility.DataAquisition", string.Format("Unreferenced Object {0} with id {1}", e.UnreferencedObject,
				e.UnreferencedId));
		}
	
		/// <summary>
		/// Basically needed for an enum or for floating point numbers, these need to be set, i.e. not null.
		/// Otherwise the value will be handled as a string.
		/// </summary>
		public static string GetValue(CoDIAValue value, IPlugin plugin, IEnumItemsList enumlist, IBitEnumItemsList bitenumlist, bool inch8, bool inch16, string displayFormat, string errorContext)
		{
			string text = "";
			// The first matching case wins, in this order: enum list, bit-enum list, inch flags,
			// display format, localized string, then plain XML text. So a value with an enum list
			// ignores any display format it also has.
			if (enumlist != null)
			{
				text = GetEnumDescription(value, enumlist, plugin, errorContext);
			}
			else if (bitenumlist != null)
			{
				text = GetBitEnumDescription(value, bitenumlist, plugin, errorContext);
			}
			else if (inch8 || inch16)
			{
				text = PrintInch(value, inch8, inch16);
			}
			else if (displayFormat != null)
			{
				if (displayFormat != string.Empty)
				{
					string fmt = displayFormat;
					// A format given without a leading percent sign gets one, so "5.2f" becomes
					// "%5.2f" before it is passed to SinglePrintf with the boxed value. The empty
					// case is excluded above, so Substring cannot fail here.
					if (fmt.Substring(0, 1) != "%")
					{
						fmt = "%" + fmt;
					}
					text =  AnsiCFormatCompatible.SinglePrintf(fmt, value.BoxedValue);
				}
				else
				{
					// An empty display format falls back to the same unescaped XML text as the
					// final else branch.
					text = value.ToXmlString();
                    text = Xml.UnescapeFromXMLAttributeValue(text);
				}
			}
			else if (value is LocalizedStringValue)
			{
				text = GetTranslation(plugin, (LocalizedStringValue)value, errorContext);
			}
			else
			{
				text = value.ToXmlString();
                text = Xml.UnescapeFromXMLAttributeValue(text);
			}
			return text;
		}
	
		private static string PrintInch(CoDIAValue value, bool inch8, bool inch16)
		{
			string result = null;
			double doubleValue = 0F;
			if (value is FloatValue)
			{
				doubleValue = ((FloatValue)value).Value;
			}
			else if (value is DoubleValue)
			{
				doubleValue = ((DoubleValue)value).Value;
			}
			else
			{
				Log.Error("ZenbeFen.PrintUtility.DataAquisition.HelperMethods.PrintInch", "FloatValue or DoubleValue expected: " + value);
				// Any value other than a float or a double is logged and shown as its XML text.
				// The non-null result then skips the inch formatting below.
				result = value.ToXmlString();
			}
			if (result == null)
			{
				// When both flags are set, inch8 takes precedence.
				if (inch8)
				{
					result = ValueHelper.PrintInch8(doubleValue);
				}
				else if (inch16)
				{
					result = ValueHelper.PrintInch16(doubleValue);
				}
				else
				{
					DbC.Fail("ZenbeFen.PrintUtility.DataAquisition.HelperMethods.PrintInch", "inch8 or inch16 expected!");
				}
			}
			return result;
		}
	
		private static string GetEnumDescription(CoDIAValue value, IEnumItemsList enumlist, IPlugin plugin, string errorContext)
		{
			string desc;
			// uint.Parse throws on text that is not an unsigned integer, so this path needs a
			// non-negative integral value.
			uint intValue = uint.Parse(value.ToString());
			IEnumListItem[] items = enumlist.GetValidItems(intValue);
			if (items != null && items.Length > 0)
			{
				// Only the first matching item is used. Several matches are logged, and none
				// yields the number followed by "?", e.g. "7?".
				desc = GetTranslation(plugin, new LocalizedStringValue(items[0].Description), errorContext);
				if (items.Length > 1)
				{
					Log.Error("ZenbeFen.PrintUtility.DataAquisition.HelperMethods.GetEnumDescription", "More than 1 enum item found with the value " + intValue + ", first item has the description \"" + desc + "\"");
				}
			}
			else
			{
				desc = intValue + "?";
				Log.Error("ZenbeFen.PrintUtility.DataAquisition.HelperMethods.GetEnumDescription", "No valid description found for enum item with the value " + intValue);
			}
			return desc;
		}
	
		private static string GetBitEnumDescription(CoDIAValue value, IBitEnumItemsList bitenumlist, IPlugin plugin, string errorContext)
		{
			string desc = string.Empty;
			uint intValue = uint.Parse(value.ToString());
			// Each of the 32 bits is tested from the lowest up. Shifting 0x80000000 left gives 0
			// for a uint, which ends the loop. For example, the value 5 tests bits 1 and 4 and
			// gives "A|B" if the list has items A and B for them. If the list has no item for bit
			// 4, it gives "A|4?".
			for (uint bit = 1; bit > 0; bit <<= 1)
			{
				if ((bit & intValue) > 0)
				{
					// A pipe is put in front of every description except the first.
					if (desc != string.Empty)
						desc += '|';
					bool bitNotFound = true;
					foreach (IBitEnumListItem item in bitenumlist)
					{
						if (item.Value == bit)
						{
							desc += GetTranslation(plugin, new LocalizedStringValue(item.Description), errorContext);
							bitNotFound = false;
							break;
						}
					}
					if (bitNotFound)
						desc += bit + "?";
				}
			}
			return desc;
		}
	
		/// <summary>
		/// Translates a localized string value via the plugin. 
		/// </summary>
		public static string GetTranslation(IPlugin plugin, LocalizedStringValue locString, string errorContext)
		{
			string result = null;
			try
			{
				// If the plugin throws, DbC.Fail reports the error with errorContext. If that call
				// returns, the method returns null.
				result = plugin.GetTranslatedText(locString.ResourceNamespace, locString.Id, locString.Uuid, locString.DefaultText, locString.StringArgs);
			}
			catch (Exception ex)
			{
				DbC.Fail("ZenbeFen.PrintUtility.DataAquisition.HelperMethods.GetTranslation", "GetTranslation failed: " + errorContext, ex);
			}
			return result;
		}
	
		/// <summary>
		/// Translates a localized string reference via the plugin. 
		/// </summary>
		public static string GetTranslation(IPlugin plugin, LocalizedStringReference locString, string errorContext)
		{
			string result = null;
			try
			{
				// A reference carries no format arguments, so an empty array is passed.
				result = plugin.GetTranslatedText(locString.Namespace, locString.ID, locString.UUID, locString.DefaultText, new object[0]);
			}
			catch (Exception ex)
			{
				DbC.Fail("ZenbeFen.PrintUtility.DataAquisition.HelperMethods.GetTranslation", "GetTranslation failed: " + errorContext, ex);
			}
			return result;
		}
	}
}
