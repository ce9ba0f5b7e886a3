/*
 * Turns raw unsigned enumeration and bit-enumeration values into localized text, either as plain
 * descriptions or as XML fragments built from a template. The plain classes look items up in a
 * list and translate each item's description key through the resource manager. The XML subclasses
 * pass an item's value, translated description and translated help to the document builder through
 * XMLListParameters. Each class has the same overload ladder: a CoDIAValue is tested for the 8-,
 * 16- and 32-bit interfaces, widened, and handed to the core integer method, and an unmatched
 * value comes back as its text with a trailing '?'. Two static helpers map EDD variable types and
 * a validity flag to fixed XML strings.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CoDIA.Infrastructure.Localization;
using CoDIA.Infrastructure.Text.xml.TemplateBasedXmlBuilder;
using CoDIA.BasicDataTypes;
using CoDIA.Infrastructure.Logging;
using CoDIA.Extension.EDDDataTypes.List;
using CoDIA.Extension.EDDDataTypes.ListItem;
using CoDIA.Utilities;
using CoDIA.Extension.EDDDataTypes.VariableType;

namespace CoDIA.Extension.EDDDataTypes.Utilities
{
    /// <summary>
    /// Resolves one enumeration value to one localized description; the list and resource store
    /// given to the constructor are held and queried on each Evaluate call.
    /// </summary>
    public class EDDEnumeration
    {
        /// <summary>
        /// Turns an item's description key into locale text; also used by EDDEnumerationXml for
        /// descriptions and helps.
        /// </summary>
        protected IResourceManager _Store;
        /// <summary>
        /// Queried through GetValidItems here, while EDDEnumerationXml enumerates it directly and
        /// matches values itself.
        /// </summary>
        protected IEnumItemsList _List;

        /// <param name="list">list collection object containing assigned descriptors and helps.</param>
        /// <param name="store">locale string resource manager</param>
        public EDDEnumeration(IEnumItemsList list, IResourceManager store)
        {
            // Neither argument is checked, so both must be non-null before the first Evaluate
            // call.
            _Store = store;
            _List = list;
        }

        /// <returns>description associated with value.</returns>
        public string Evaluate(uint argument)
        {
            // Only the first valid match is used, and duplicates and misses are logged rather than
            // thrown, so this method returns a string in both cases.
            string returnValue;
            // get valid entries from enum
            IEnumListItem[] items = _List.GetValidItems(argument);

            //If a valid entry was found...
            if ((items != null)
            && (items.Length > 0))
            {
                // With several valid matches the description of items[0] wins, so list order
                // decides the text.
                returnValue = _Store.GetString(items[0].Description);

                // more than one valid entry found.
                if (items.Length > 1)
                {
                    Log.Error(this, "More than 1 enum item found with the value " 
                        + argument 
                        + ", first item has the description \"" + returnValue + "\"");
                }
            }
            //Valid entry NOT found...
            else
            {
                // The fallback keeps the number visible: value 7 with no valid item gives "7?".
                returnValue = argument.ToString() + '?';

                Log.Error(this, "No valid description found for enum item with the value " + argument);
            }
            return returnValue;
        }

        /// <returns>description associated with value.</returns>
        public string Evaluate(IU32DataType argument)
        {
            // The 32-bit value passes straight through; the smaller overloads below widen to uint,
            // so a U8 holding 0xFF is looked up as 255.
            return Evaluate(argument.Value);
        }

        /// <returns>description associated with value.</returns>
        public string Evaluate(IU16DataType argument)
        {
            return Evaluate((uint)argument.Value);
        }

        /// <returns>description associated with value.</returns>
        public string Evaluate(IU8DataType argument)
        {
            return Evaluate((uint)argument.Value);
        }

        /// <summary>
        /// Evaluates the description associated with a value.
        /// </summary>
        /// <param name="argument">value to get description for</param>
        /// <returns>returns the description associated with value, if no entry is found 
        /// it returns the converted value.</returns>
        public string Evaluate(CoDIAValue argument)
        {
            // Types are tested in the order U8, U16, U32, so a value implementing more than one
            // interface takes the first matching branch.
            if (argument is IU8DataType)
            {
                return Evaluate(argument as IU8DataType);
            }
            else if (argument is IU16DataType)
            {
                return Evaluate(argument as IU16DataType);
            }
            else if (argument is IU32DataType)
            {
                return Evaluate(argument as IU32DataType);
            }
            // Any other value type falls through to its ToString text plus '?', with no lookup and
            // no log entry; a null argument fails every is test and throws NullReferenceException
            // here.
            return argument.ToString() + '?';
        }
    }

    /// <summary>
    /// Renders a bit-field value as the '|'-joined descriptions of its set bits, matching each
    /// single-bit weight against item values.
    /// </summary>
    public class EDDBitEnumeration
    {
        protected IResourceManager _Store;
        /// <summary>
        /// Walked with foreach; an item matches only when its Value equals one bit weight, and
        /// Validity is not consulted.
        /// </summary>
        protected IBitEnumItemsList _List;

        /// <param name="list">list collection object containing assigned descriptors and helps.</param>
        /// <param name="store">locale string resource manager</param>
        public EDDBitEnumeration(IBitEnumItemsList list, IResourceManager store)
        {
            _Store = store;
            _List = list;
        }

        /// <returns>description associated with value.</returns>
        public string Evaluate(uint argument)
        {
            // Builds the text from the least significant bit upward; for example 0 gives "", and 5
            // with an item for 1 described as "Open" and none for 4 gives "Open|4?".
            string returnValue = "";
            int i = 0;
            // val steps through 1, 2, 4 up to 0x80000000; the next shift pushes that bit out and
            // makes val 0, which ends the loop after 32 passes.
            uint val = 1;

            // Process 32 bits
            while (val > 0)
            {
                // if bit set ?
                if ((val & argument) > 0)
                {
                    // The separator is written only before the second and later entries, so the
                    // text never starts or ends with '|'.
                    if (returnValue != string.Empty)
                    {
                        returnValue += '|';
                    }

                    // Determine Bit description...
                    // Test if bit has an appropriate flag
                    bool noTagFound = true;
                    // A linear scan for each set bit: the first item with this exact weight wins,
                    // and an item whose value has several bits set never matches any single bit.
                    foreach (IBitEnumListItem item in _List)
                    {
                        if (item.Value == val)
                        {
                            returnValue += _Store.GetString(item.Description);
                            noTagFound = false;
                            break;
                        }
                    }
                    // if no matching Tag was found...
                    if (noTagFound)
                    {
                        // Get value description and add "?"
                        returnValue += val + "?";
                    }
                }
                // Shift to next bit..
                val = val << 1;
                i++;
            }

            // Entries appear from lowest to highest bit weight, whatever the list order.
            return returnValue;
        }

        /// <returns>description associated with value.</returns>
        public string Evaluate(IU32DataType argument)
        {
            return Evaluate(argument.Value);
        }

        /// <returns>description associated with value.</returns>
        public string Evaluate(IU16DataType argument)
        {
            return Evaluate((uint)argument.Value);
        }

        /// <returns>description associated with value.</returns>
        public string Evaluate(IU8DataType argument)
        {
            return Evaluate((uint)argument.Value);
        }

        /// <returns>description associated with value.</returns>
        public string Evaluate(CoDIAValue argument)
        {
            if (argument is IU8DataType)
            {
                return Evaluate(argument as IU8DataType);
            }
            else if (argument is IU16DataType)
            {
                return Evaluate(argument as IU16DataType);
            }
            else if (argument is IU32DataType)
            {
                return Evaluate(argument as IU32DataType);
            }
            return argument.ToString() + '?';
        }
    }

    /// <summary>
    /// Adds XML output to EDDEnumeration: items are rendered through a template by the document
    /// builder instead of returned as plain descriptions.
    /// </summary>
    public class EDDEnumerationXml : EDDEnumeration
    {
        /// <summary>
        /// Renders every item for this class, including the fragments produced by List.
        /// </summary>
        protected XMLDocumentBuilder _Builder;

        /// <param name="list">list collection object containing assigned descriptors and helps.</param>
        /// <param name="store">locale string resource manager</param>
        /// <param name="builder">template based builder for creating static descriptors and helps.</param>
        public EDDEnumerationXml(IEnumItemsList list, IResourceManager store, XMLDocumentBuilder builder)
            : base(list, store)
        {
            _Builder = builder;
        }


        /// <returns>xml document description associated with value.</returns>
        public string Evaluate(int argument, string template)
        {
            // Unlike the base Evaluate, this scans the whole list itself and takes the first item
            // whose Value equals the argument, without checking Validity or logging duplicates.
            foreach (IEnumListItem item in _List)
            {
                if (item.Value == argument)
                {
                    XMLDocument document = Evaluate(item, template);
                    // If the builder returns null, the result is a null string, which callers must
                    // tell apart from the "n?" fallback.
                    return document == null ? null : document.ToString();
                }
            }
            // No matching item: value 3 gives "3?", and no log entry is written in this path.
            return argument.ToString() + '?';
        }

        /// <returns>xml document description associated with value.</returns>
        public string Evaluate(IU32DataType argument, string template)
        {
            // Each width is cast to int before the list scan, so a U16 holding 0x100 is compared
            // as 256.
            return Evaluate((int)argument.Value, template);
        }

        /// <returns>xml document description associated with value.</returns>
        public string Evaluate(IU16DataType argument, string template)
        {
            return Evaluate((int)argument.Value, template);
        }

        /// <returns>xml document description associated with value.</returns>
        public string Evaluate(IU8DataType argument, string template)
        {
            return Evaluate((int)argument.Value, template);
        }

        /// <returns>xml document description associated with value.</returns>
        public string Evaluate(CoDIAValue argument, string template)
        {
            if (argument is IU8DataType)
            {
                return Evaluate(argument as IU8DataType, template);
            }
            else if (argument is IU16DataType)
            {
                return Evaluate(argument as IU16DataType, template);
            }
            else if (argument is IU32DataType)
            {
                return Evaluate(argument as IU32DataType, template);
            }
            return argument.ToString() + '?';
        }

        /// <param name="builder">XML document builder.</param>
        /// <param name="template">valid XML fragment template, e.g. "&lt;Item Index=&quot;$(Index)&quot;&gt;&lt;Name&gt;$(Name)&lt;/Name&gt;&lt;Description&gt;$(Descriptor)&lt;/Description&gt;&lt;/Item&gt;"</param>
        /// <returns>XML fragment containing a list of Enum-Items.</returns>
        public XMLDocument[] List(XMLDocumentBuilder builder, string template)
        {
            // Collects one fragment per valid item, in list order.
            System.Collections.ArrayList fragments = new System.Collections.ArrayList();
            foreach(IEnumListItem item in _List)
			{
                // Invalid items are skipped, so the array can be shorter than the list or empty.
                if(item.Validity)
                {
                    XMLDocument fragment = Evaluate(item, template);
                    // One null fragment aborts the whole list and returns null rather than a
                    // partial array.
                    if(fragment == null) return null;
                    fragments.Add(fragment);
                }
            }
            // With no valid items this is an empty XMLDocument array, not null.
            return (XMLDocument[])fragments.ToArray(typeof (XMLDocument));
        }

        public XMLDocument Evaluate(IEnumListItem item, string template)
        {
            // Fills the template placeholders: $(Index) gets the raw value, $(Name) the localized
            // description and $(Descriptor) the localized help, each escaped by XMLListParameters.
            return _Builder.GetDocument(
                template
                , new XMLListParameters(
                    item.Value.ToString()
                  , _Store.GetString(item.Description)
                  , _Store.GetString(item.Help)));
        }
    }

    /// <summary>
    /// Bit-field counterpart of EDDEnumerationXml: each set bit is rendered through the template,
    /// and the results are joined with '|'.
    /// </summary>
    public class EDDBitEnumerationXml : EDDBitEnumeration
    {
        protected XMLDocumentBuilder _Builder;

        /// <param name="list">list collection object containing assigned descriptors and helps.</param>
        /// <param name="store">locale string resource manager</param>
        /// <param name="builder">template based builder for creating static descriptors and helps.</param>
        public EDDBitEnumerationXml(IBitEnumItemsList list, IResourceManager store, XMLDocumentBuilder builder)
            : base(list, store)
        {
            _Builder = builder;
        }

        /// <returns>XML document description associated with value.</returns>
        public string Evaluate(int argument, string template)
        {
            // Uses the same 32-pass bit walk as EDDBitEnumeration.Evaluate, but a matched bit
            // contributes a whole XML document string.
            string returnValue = "";
            int i = 0;
            // The int is reinterpreted as uint for the bit test, so in an unchecked context -1 has
            // all 32 bits set and can yield 32 entries.
            uint val = 1;

            // Process 32 bits
            while (val > 0)
            {
                // if bit set ?
                if (((uint)argument & val) > 0)
                {
                    if (returnValue != string.Empty)
                    {
                        returnValue += '|';
                    }

                    // Determine Bit description...
                    // Test if bit has an appropriate flag
                    bool noTagFound = true;
                    foreach (IBitEnumListItem item in _List)
                    {
                        if (item.Value == val)
                        {
                            XMLDocument document = Evaluate(item, template);
                            // A null document for any set bit discards everything built so far and
                            // returns null.
                            if (document == null) return null;
                            returnValue += document.ToString();
                            noTagFound = false;
                            break;
                        }
                    }
                    // if no matching Tag was found...
                    if (noTagFound)
                    {
                        // Get value description and add "?"
                        returnValue += val + "?";
                    }
                }
                // Shift to next bit..
                val = val << 1;
                i++;
            }

            // Unmatched bits appear as plain "n?" text between the XML documents, for example a
            // document for bit 1 followed by "|8?".
            return returnValue;
        }

        /// <returns>XML document description associated with value.</returns>
        public string Evaluate(IU32DataType argument, string template)
        {
            return Evaluate((int)argument.Value, template);
        }

        /// <returns>XML document description associated with value.</returns>
        public string Evaluate(IU16DataType argument, string template)
        {
            return Evaluate((int)argument.Value, template);
        }

        /// <returns>XML document description associated with value.</returns>
        public string Evaluate(IU8DataType argument, string template)
        {
            return Evaluate((int)argument.Value, template);
        }

        /// <returns>XML document description associated with value.</returns>
        public string Evaluate(CoDIAValue argument, string template)
        {
            // Uses the same U8, U16, U32 test order as the other classes; an unmatched type
            // returns its text plus '?' without touching the builder.
            if (argument is IU8DataType)
            {
                return Evaluate(argument as IU8DataType, template);
            }
            else if (argument is IU16DataType)
            {
                return Evaluate(argument as IU16DataType, template);
            }
            else if (argument is IU32DataType)
            {
                return Evaluate(argument as IU32DataType, template);
            }
            return argument.ToString() + '?';
        }

        /// <param name="builder">XML document builder.</param>
        /// <param name="template">valid XML fragment template, e.g. "&lt;Item Index=&quot;$(Index)&quot;&gt;&lt;Name&gt;$(Name)&lt;/Name&gt;&lt;Description&gt;$(Descriptor)&lt;/Description&gt;&lt;/Item&gt;"</param>
        /// <returns>XML fragment containing a list of Enum-Items.</returns>		
        public XMLDocument[] List(XMLDocumentBuilder builder, string template)
        {
            // Follows the same rules as EDDEnumerationXml.List: only valid items are used, the
            // first null fragment returns null, and no valid items give an empty array.
            System.Collections.ArrayList fragments = new System.Collections.ArrayList();
            foreach (IBitEnumListItem item in _List)
            {
                if (item.Validity)
                {
                    XMLDocument fragment = Evaluate(item, template);
                    if (fragment == null) return null;
                    fragments.Add(fragment);
                }
            }
            return (XMLDocument[])fragments.ToArray(typeof(XMLDocument));
        }

        public XMLDocument Evaluate(IBitEnumListItem item, string template)
        {
            // Uses the same placeholder mapping as the enumeration variant, so one template serves
            // both.
            return _Builder.GetDocument(
                template
                , new XMLListParameters(
                    item.Value.ToString()
                  , _Store.GetString(item.Description)
                  , _Store.GetString(item.Help)));
        }
    }

    /// <summary>
    /// Names the data-type strings written into XML output and maps EDD variable types onto them.
    /// </summary>
    public abstract class DataType
    {
        /// <summary>
        /// These literal values go into generated documents, so changing one changes the output.
        /// </summary>
        public const string Byte = "byte";
        public const string Float = "float";
        public const string Double = "double";
        public const string Signed = "int";
        public const string Unsigned = "unsigned";
        public const string Enum = "enumerator";
        public const string Bit = "bitEnumerator";
        public const string Index = "index";
        public const string Ascii = "ascii";
        public const string PackedAscii = "packedAscii";
        public const string Password = "password";
        public const string BitString = "bitString";
        public const string HexString = "hexString";
        public const string Date = "date";
        public const string Time = "time";
        public const string DateTime = "dateAndTime";
        public const string Duration = "duration";
        public const string Binary = "binary";
        public const string Structured = "structured";

        /// <summary>
        /// Tests run top to bottom and the first match wins, so a type deriving from a class tested
        /// earlier gets that class's string; a null or unlisted type returns string.Empty.
        /// </summary>
        public static string Xml(EDDVariableType edd)
        {
            if (edd is VariableType.Float)
            {
                return Float;
            }
            else if (edd is VariableType.Double)
            {
                return Double;
            }
            else if (edd is Integer)
            {
                return Signed;
            }
            else if (edd is UnsignedInteger)
            {
                return Unsigned;
            }
            else if (edd is Enumerated)
            {
                return Enum;
            }
            else if (edd is BitEnumerated)
            {
                return Bit;
            }
            else if (edd is VariableType.Index)
            {
                return Index;
            }
            else if (edd is ASCII)
            {
                return Ascii;
            }
            else if (edd is VariableType.PackedAscii)
            {
                return PackedAscii;
            }
            else if (edd is VariableType.Password)
            {
                return Password;
            }
            else if (edd is Bitstring)
            {
                return BitString;
            }
            else if (edd is VariableType.Time)
            {
                return Time;
            }
            else if (edd is DateAndTime)
            {
                return DateTime;
            }
            else if (edd is VariableType.Duration)
            {
                return Duration;
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// Names the status strings written into XML output.
    /// </summary>
    public abstract class StatusFlag
    {
        public const string Ok = "ok";
        public const string Warning = "warning";
        public const string Error = "error";
        public const string Invalid = "invalid";

        /// <summary>
        /// false gives "invalid" and true gives "ok"; this method never produces the warning or
        /// error strings.
        /// </summary>
        public static string Xml(bool valid)
        {
            if (!valid)
            {
                return Invalid;
            }
            return Ok;
        }
    }
}
