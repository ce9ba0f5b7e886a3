using System;
using System.Xml;

// The custom style of an EDD menu or variable (the EddCustomStyle assembly is not in the repository; written
// from its users in 008 and 014). The style is an XML element such as
// <Style Plugin="PluginName" BaseStyle="Page"/>: a plugin presents the item, shown as a page, a group or a
// plugin panel of its own.
namespace ZenbeFen.EddCustomStyle
{
	public class TopLevelObjectStyle
	{
		public TopLevelObjectStyle()
		{
			PluginName = string.Empty;
			BaseStyle = string.Empty;
		}

		/// <summary>Reads a style element; text that is empty or no XML gives the default style (no plugin).</summary>
		public static TopLevelObjectStyle FromXml(string xml)
		{
			TopLevelObjectStyle style = new TopLevelObjectStyle();
			if (string.IsNullOrEmpty(xml) || xml.TrimStart().StartsWith("<") == false)
			{
				return style;
			}
			try
			{
				XmlDocument document = new XmlDocument();
				document.LoadXml(xml);
				XmlElement root = document.DocumentElement;
				style.PluginName = root.GetAttribute("Plugin");
				style.BaseStyle = root.GetAttribute("BaseStyle");
			}
			catch (XmlException)
			{
			}
			return style;
		}

		public string PluginName { get; private set; }

		public string BaseStyle { get; private set; }

		public bool IsPluginDefined
		{
			get { return PluginName.Length > 0; }
		}

		public bool IsBaseStylePage
		{
			get { return string.Equals(BaseStyle, "Page", StringComparison.OrdinalIgnoreCase); }
		}

		public bool IsBaseStyleGroup
		{
			get { return string.Equals(BaseStyle, "Group", StringComparison.OrdinalIgnoreCase); }
		}

		public bool IsBaseStylePlugin
		{
			get { return !IsBaseStylePage && !IsBaseStyleGroup; }
		}
	}

	/// <summary>The style text of an EDD item and the plugin style read from it.</summary>
	public class EddStyleInfo
	{
		private readonly string _Style;

		public EddStyleInfo(string style)
		{
			_Style = style ?? string.Empty;
		}

		public string Style
		{
			get { return _Style; }
		}

		public TopLevelObjectStyle GetPluginStyle()
		{
			return TopLevelObjectStyle.FromXml(_Style);
		}
	}
}
