using System;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;


namespace ZenbeFen.Components.CoDIAbased.FDTParameterAdapter.XmlSchemaContainer.FdtDataTypesSchemaContainer
{
	/// <summary>
	///  The class holds all static schema file names. 
	/// </summary>
	public abstract class SchemaNames
	{
		private SchemaNames()
		{}

		//Namespace of the schemas.
		public const string fdt = "x-schema:FDTDataTypesSchema.xml";

		/// <summary>
		/// The file names are internal to this class, and only the namespace constant is public.
		/// </summary>
		private struct SchemaFileNames
		{
			internal const string fdtDataTypesSchema = "FDTDataTypesSchema.xml";
		}		
	}

	/// <summary>
	/// The type provides additional attributes to support subsituteType in FDT datasets. 
	/// [fdt:FDTDataTypesSchema.xml v02000000]
	/// </summary>	
	public class SubstituteType :
		FdtElementBase
	{
		/// <summary>
		/// A parameterless constructor is needed so XmlSerializer can create the instance.
		/// </summary>
		public SubstituteType()
		{}

		public SubstituteType(
			substituteType substituteType)
		{

			this.substituteType = substituteType;
		}

		[XmlAttribute]
		public substituteType substituteType;
	}

	/// <summary>
	/// The type adds read and write xml attributes to a base type. Base type of FFH1FDT elements. 
	/// [fdt:FDTDataTypesSchema.xml v02000000]
	/// </summary>
	public abstract class FdtRWBase :
		FdtElementBase
	{
		// readAccess and writeAccess are ignored per default
		// if neither readAccess nor writeAccess are set
		[XmlIgnore]
		public bool readAccess = true;

		/// <summary>
		/// These two bools are kept out of the XML. Only the string properties below carry them.
		/// </summary>
		[XmlIgnore]
		public bool writeAccess;

		// XmlSerializer doen't support boolean attributes
		// therefore readAccess and writeAccess are handled as strings "0" or "1"
		[XmlAttribute("readAccess", 
		 	 	Namespace=SchemaNames.fdt)]
		[DefaultValue("1")]
	 	public string readAccessSerialize
		{
			get 
			{
				if (readAccess)
					return "1";	
				else
					return "0";	
			}

			set
			{
				readAccess = XmlConvert.ToBoolean(value);
			}
		}

		[XmlAttribute("writeAccess", 
		 	 	Namespace=SchemaNames.fdt)]
		[DefaultValue("0")]
	 	public string writeAccessSerialize
		{
			get 
			{
				if (writeAccess)
					return "1";	
				else
					return "0";	
			}

			set
			{
				writeAccess = XmlConvert.ToBoolean(value);
			}
		}
	}

	/// <summary>
	/// Defines the version information. 
	/// [fdt:FDTDataTypesSchema.xml v02000000]
	/// </summary>
	public class VersionInformation :
		FdtRWBase
	{
		public VersionInformation()
		{}

		public VersionInformation(
			string name)
		{

			this.name = name;
		}

		[XmlAttribute]
		public string name;

		[XmlAttribute]
		public string vendor;

		[XmlAttribute]
		public string version;

		[XmlAttribute]
		public string date;

		[XmlAttribute]
		public string descriptor;
	}



	/// <summary>
	/// Defines a floating-point number, special number INF (Infinity) and NaN. 
	/// [fdt:FDTDataTypesSchema.xml v02000000]
	/// </summary>
	public class NumberData :
		FdtElementBase
	{

		public NumberData()
		{}

		public NumberData(
			string number)
		{

			this.number = number;
		}

		[XmlAttribute]
		public string number;
	}

	/// <summary>
	/// Defines a character string. 
	/// [fdt:FDTDataTypesSchema.xml v02000000]
	/// </summary>
	public class StringData :
		FdtElementBase
	{
		public StringData()
		{}

		public StringData(
			string @string)
		{

			this.@string = @string;
		}

		[XmlAttribute]
		public string @string;
	}

	/// <summary>
	/// Defines a point in time that can be used in a variable. 
	/// [fdt:FDTDataTypesSchema.xml v02000000]
	/// </summary>
	public class TimeData :
		FdtElementBase
	{
		// time is defined as xs:string in InterchangeFormat schema
		public TimeData()
		{}

		public TimeData(
			string time)
		{

			this.time = time;
		}

		public string time;
	}		


	/// <summary>
	/// Defines a binary data. 
	/// [fdt:FDTDataTypesSchema.xml v02000000]
	/// </summary>
	public class BinaryVariable :
		FdtElementBase
	{
		public BinaryVariable()
		{}

		public BinaryVariable(
			byte[] binData)
		{

			this.binData = binData;
		}

		/// <summary>
		/// Written as hexBinary, so each byte becomes two hex digits. For example, {0x0A, 0xFF} is
		/// written as "0AFF".
		/// </summary>
		[XmlAttribute(DataType="hexBinary")]
		public byte[] binData;
	}



	/// <summary>
	/// Defines an enumerator entry. 
	/// [fdt:FDTDataTypesSchema.xml v02000000]
	/// </summary>
	public class EnumeratorEntry :
		FdtElementBase
	{
		public EnumeratorEntry()
		{}

		public EnumeratorEntry(
			uint index,
			string name)
		{

			this.index = index;
			this.name = name;
		}

		// index and name *must* be set when writing, 
		// so no default value is assigned to them  
		[XmlAttribute]
		public uint index;

		[XmlAttribute]
		public string name;

		[XmlAttribute]
		public string descriptor;
	}
		
	/// <summary>
	/// Defines an enumerator variable. 
	/// [fdt:FDTDataTypesSchema.xml v02000000]
	/// </summary>
	public class Variable :
		FdtElementBase
	{
		public Variable()
		{}

		public Variable(
			EnumeratorEntry enumeratorEntry)
		{
			this.EnumeratorEntry = enumeratorEntry;
		}

		// EnumeratorEntry *must* be set when writing, 
		// so no default value is assigned to it    
		[XmlElement]
		public EnumeratorEntry EnumeratorEntry;
	}

	/// <summary>
	/// Defines a list of enumerator entries. 
	/// [fdt:FDTDataTypesSchema.xml v02000000]
	/// </summary>
	public class EnumeratorEntries :
		FdtElementBase
	{
		public EnumeratorEntries()
		{}

		public EnumeratorEntries(
			EnumeratorEntry[] enumeratorEntry)
		{
			this.EnumeratorEntry = enumeratorEntry;
		}

		// there must be at least one EnumeratorEntry when writing, 
		// so a default value with a single empty EnumeratorEntry
		// is assigned to it    
		[XmlElement]
		public EnumeratorEntry[] EnumeratorEntry = 
			new EnumeratorEntry[] {new EnumeratorEntry()};
	}

	/// <summary>
	/// Defines a list of  bit enumerator entries. 
	/// [fdt:FDTDataTypesSchema.xml v02000000]
	/// </summary>
	public class BitEnumeratorEntries :
		FdtElementBase
	{
		public BitEnumeratorEntries()
		{}

		public BitEnumeratorEntries(
			EnumeratorEntry[] enumeratorEntry)
		{
			this.EnumeratorEntry = enumeratorEntry;
		}

		// there must be at least one EnumeratorEntry when writing, 
		// so a default value with a single empty EnumeratorEntry
		// is assigned to it    
		[XmlElement]
		public EnumeratorEntry[] EnumeratorEntry = 
			new EnumeratorEntry[] {new EnumeratorEntry()};
	}

	/// <summary>
	/// Defines an enumerator variable. 
	/// [fdt:FDTDataTypesSchema.xml v02000000]
	/// </summary>
	public class EnumeratorVariable :
		FdtElementBase
	{
		public EnumeratorVariable()
		{
			// Starts with an empty array, so nothing is written for EnumeratorEntries unless
			// entries are added.
			EnumeratorEntries[] entries = new EnumeratorEntries[] {};
			this.EnumeratorEntries = entries;
		}

		public EnumeratorVariable(
			Variable Variable)
		{
	        EnumeratorEntries[] entries = new EnumeratorEntries[] {};
			this.EnumeratorEntries = entries;

			this.Variable = Variable;
		}

		[XmlElement]
		public Variable Variable;

		[XmlElement]
		public EnumeratorEntries[] EnumeratorEntries;

	}

	/// <summary>
	/// Defines a bit variable. 
	/// [fdt:FDTDataTypesSchema.xml v02000000]
	/// </summary>
	public class BitVariable :
		FdtElementBase
	{
		public BitVariable()
		{
			EnumeratorEntry[] entries = new EnumeratorEntry[] {};
			this.EnumeratorEntry = entries;
		}

        [XmlElement]
		public EnumeratorEntry[] EnumeratorEntry;
	}
		
	/// <summary>
	/// Defines an bit enumerator variable. 
	/// [fdt:FDTDataTypesSchema.xml v02000000]
	/// </summary>
	public class BitEnumeratorVariable :
		FdtElementBase
	{
		public BitEnumeratorVariable()
		{}

		public BitEnumeratorVariable(
			BitVariable BitVariable)
		{
			this.BitVariable = BitVariable;
		}

        [XmlElement]
		public BitVariable BitVariable;

		[XmlElement]
		public BitEnumeratorEntries BitEnumeratorEntries;
	}




	/// <summary>
	/// Defines a unit. 
	/// [fdt:FDTDataTypesSchema.xml v02000000]
	/// </summary>
	public class Unit :
		FdtRWBase
	{

		public Unit()
		{}

		public Unit(
			EnumeratorVariable EnumeratorVariable)
		{
			this.OneField = EnumeratorVariable;
		}

		public Unit(
			ChannelReference ChannelReference)
		{
			this.OneField = ChannelReference;
		}

		/// <summary>
		/// Marked XmlIgnore because it is private. It is serialized only through the OneField
		/// property.
		/// </summary>
		[XmlIgnore]
		private Object _OneField;

		/// <summary>
		/// The XML element name selects the stored type. EnumeratorVariable and ChannelReference
		/// map to the two enum members below.
		/// </summary>
		[XmlElement("EnumeratorVariable", typeof(EnumeratorVariable))]
		[XmlElement("ChannelReference", typeof(ChannelReference))]
		public object OneField
		{
			get
			{
				return _OneField;
			}

			set
			{
				_OneField = value;

				// Setting null throws NullReferenceException here. Any type whose class name is
				// not an enum member throws ArgumentException from Enum.Parse.
				string name = value.GetType().Name;
				// convert name string to FieldKindSelector enumeration
				Selector = (FieldKindSelector)Enum.Parse(typeof(FieldKindSelector), name);
			}
		}

		/// <summary>
		/// The member names must match the class names of the allowed OneField types exactly,
		/// because Selector is parsed from the type name.
		/// </summary>
		public 
		enum FieldKindSelector 
		{
			EnumeratorVariable,
			ChannelReference
		}

		[XmlIgnore]
		public FieldKindSelector Selector;
	}

	/// <summary>
	/// Defines an upper range. 
	/// [fdt:FDTDataTypesSchema.xml v02000000]
	/// </summary>
	public class UpperRange :
		FdtElementBase
	{

		public UpperRange()
		{}

		public UpperRange(
			NumberData NumberData)
		{
			this.OneField = NumberData;
		}

		public UpperRange(
			ChannelReference ChannelReference)
		{
			this.OneField = ChannelReference;
		}

		[XmlIgnore]
		private Object _OneField;

		/// <summary>
		/// NumberData and ChannelReference are the only element names accepted, and each has a
		/// member of the same name in FieldKindSelector.
		/// </summary>
		[XmlElement("NumberData", typeof(NumberData))]
		[XmlElement("ChannelReference", typeof(ChannelReference))]
		public object OneField
		{
			get
			{
				return _OneField;
			}

			set
			{
				_OneField = value;

				// A null value throws here, so the selector and the stored field never disagree.
				string name = value.GetType().Name;								
				// convert name string to FieldKindSelector enumeration
				Selector = (FieldKindSelector)Enum.Parse(typeof(FieldKindSelector), name); 
			}
		}

		public 
		enum FieldKindSelector 
		{
			NumberData,
			ChannelReference
		}

		[XmlIgnore]
		public FieldKindSelector Selector;
	}

	/// <summary>
	/// Defines a lower range. 
	/// [fdt:FDTDataTypesSchema.xml v02000000]
	/// </summary>
	public class LowerRange :
		UpperRange
	{

		public LowerRange()
		{}

		public LowerRange(
			NumberData NumberData)
		{
			this.OneField = NumberData;
		}

		public LowerRange(
			ChannelReference ChannelReference)
		{
			this.OneField = ChannelReference;
		}
	}

	/// <summary>
	/// Defines a range. 
	/// [fdt:FDTDataTypesSchema.xml v02000000]
	/// </summary>
	public class Range :
		FdtElementBase
	{
		public Range()
		{}

		public Range(
		    LowerRange LowerRange,
			UpperRange UpperRange)
		{
			this.LowerRange = LowerRange;
			this.UpperRange = UpperRange;
		}

		public LowerRange LowerRange;

		public UpperRange UpperRange;

		public Unit Unit;
	}
		
	/// <summary>
	/// Defines a ranges. 
	/// [fdt:FDTDataTypesSchema.xml v02000000]
	/// </summary>
	public class Ranges :
		FdtRWBase
	{
		public Ranges()
		{}

		public Ranges(
			Range[] Range)
		{
			this.Range = Range;
		}

		// there must be at least one Range when writing, 
		// so a default value with a single empty Range
		// is assigned to it    
        [XmlElement]
		public Range[] Range = new Range[] {new Range()};
	}
		
	/// <summary>
	/// Defines a channel reference. 
	/// [fdt:FDTDataTypesSchema.xml v02000000]
	/// </summary>
	public class ChannelReference :
		FdtElementBase
	{
		public ChannelReference()
		{}

		public ChannelReference(
			string idref)
		{

			this.idref = idref;
		}

		[XmlAttribute]
		public string idref;
	}
}
