using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Xml;

// ZenbeFen.Frameworks.Configuration: the company's configuration framework (not in the repository),
// written from its callers in 007, 012 and 014. A configuration is a tree of named entities read from an
// XML file: <Section Name=".."> holds <Section>, <Value Name=".." Type="Boolean|Int32|String|..">text</Value>,
// <Color Name="..">White or #RRGGBB</Color>, <Class Name=".." Assembly=".." Type=".."/> and
// <Font Name=".." Family=".." Size=".."/>.
namespace ZenbeFen.Frameworks.Configuration
{
	public abstract class ConfigurationEntity
	{
		private readonly string _Name;

		protected ConfigurationEntity(string name)
		{
			_Name = name;
		}

		public string Name
		{
			get { return _Name; }
		}
	}

	public class Section : ConfigurationEntity
	{
		private readonly ConfigurationEntity[] _Items;

		public Section(string name, ConfigurationEntity[] items) : base(name)
		{
			_Items = items ?? new ConfigurationEntity[0];
		}

		/// <summary>The entity of that name, or null.</summary>
		public ConfigurationEntity this[string name]
		{
			get
			{
				foreach (ConfigurationEntity item in _Items)
				{
					if (item.Name == name) return item;
				}
				return null;
			}
		}

		public bool Contains(string name)
		{
			return this[name] != null;
		}

		public ConfigurationEntity[] ItemsList
		{
			get { return (ConfigurationEntity[])_Items.Clone(); }
		}

		/// <summary>Reads a configuration file; its root element is the returned section.</summary>
		public static Section Load(string fileName)
		{
			XmlDocument document = new XmlDocument();
			document.Load(fileName);
			return (Section)Read(document.DocumentElement);
		}

		private static ConfigurationEntity Read(XmlElement element)
		{
			string name = element.GetAttribute("Name");
			switch (element.LocalName)
			{
				case "Section":
					ArrayList items = new ArrayList();
					foreach (XmlNode child in element.ChildNodes)
					{
						if (child is XmlElement) items.Add(Read((XmlElement)child));
					}
					return new Section(name, (ConfigurationEntity[])items.ToArray(typeof(ConfigurationEntity)));
				case "Value":
					TypeCode typeCode = element.HasAttribute("Type") ? (TypeCode)Enum.Parse(typeof(TypeCode), element.GetAttribute("Type")) : TypeCode.String;
					return new ValueItem(name, Convert.ChangeType(element.InnerText, typeCode, CultureInfo.InvariantCulture), typeCode);
				case "Color":
					return new ColorItem(name, ColorTranslator.FromHtml(element.InnerText.Trim()));
				case "Class":
					return new ClassItem(name, element.GetAttribute("Assembly"), element.GetAttribute("Type"));
				case "Font":
					return new FontItem(name, new Font(element.GetAttribute("Family"), float.Parse(element.GetAttribute("Size"), CultureInfo.InvariantCulture)));
				default:
					throw new FormatException("Unknown configuration element <" + element.LocalName + "> (" + name + ").");
			}
		}
	}

	public class ValueItem : ConfigurationEntity
	{
		private readonly object _Value;
		private readonly TypeCode _TypeCode;

		public ValueItem(string name, object value, TypeCode typeCode) : base(name)
		{
			_Value = value;
			_TypeCode = typeCode;
		}

		public object Value
		{
			get { return _Value; }
		}

		public TypeCode TypeCode
		{
			get { return _TypeCode; }
		}
	}

	public class ColorItem : ConfigurationEntity
	{
		private readonly Color _Value;

		public ColorItem(string name, Color value) : base(name)
		{
			_Value = value;
		}

		public Color Value
		{
			get { return _Value; }
		}
	}

	/// <summary>A class named by its assembly and full type name.</summary>
	public class ClassItem : ConfigurationEntity
	{
		private readonly string _AssemblyName;
		private readonly string _TypeName;

		public ClassItem(string name, string assemblyName, string typeName) : base(name)
		{
			_AssemblyName = assemblyName;
			_TypeName = typeName;
		}

		public string AssemblyName
		{
			get { return _AssemblyName; }
		}

		public string TypeName
		{
			get { return _TypeName; }
		}
	}

	public class FontItem : ConfigurationEntity
	{
		private readonly Font _Value;

		public FontItem(string name, Font value) : base(name)
		{
			_Value = value;
		}

		public Font Value
		{
			get { return _Value; }
		}
	}

	/// <summary>
	/// Names one entity of a configuration: the entity of this name in the section its parent item names.
	/// </summary>
	public class NavigationItem
	{
		private readonly string _Name;
		private readonly NavigationItem _Parent;

		public NavigationItem(string name, NavigationItem parent)
		{
			_Name = name;
			_Parent = parent;
		}

		public string Name
		{
			get { return _Name; }
		}

		public ConfigurationEntity Value
		{
			get { return GetValue(); }
		}

		/// <summary>The entity, or null when the parent section or the entity is missing.</summary>
		protected virtual ConfigurationEntity GetValue()
		{
			Section section = (_Parent == null) ? null : _Parent.GetValue() as Section;
			return (section == null) ? null : section[_Name];
		}
	}
}
