/*
 * Gathers three lists of name/value pairs: process and system facts, the module configuration, and
 * the assemblies loaded in the current application domain. These are rendered either as plain text
 * or as an indented XML fragment. The configuration and assembly lists are sorted ordinally by
 * key, while the system list keeps its fixed order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;

using CoDIA.Services.Application.DataAccess.DataAccessService;

namespace ZenbeFen.Components.CoDIAbased.RENVENIA.AboutBoxDialog.EnvironmentInformation
{
  /// <summary>
  /// Collects the environment the DTM runs in: operating system, runtime, cultures, the program that
  /// loaded the DTM, the module configuration and the loaded assemblies with their versions.
  /// </summary>
  internal class EnvironmentInformationHost
  {
    #region fields

    private IDataAccessServer _DataAccessServer;
    private Hashtable _ModuleConfig;

    #endregion

    #region ctor

    internal EnvironmentInformationHost(IDataAccessServer dataAccessServer, Hashtable moduleConfig)
    {
      _DataAccessServer = dataAccessServer;
      _ModuleConfig = moduleConfig;
    }

    #endregion

    #region methods

    /// <summary>
    /// The information as an XML fragment (&lt;EnvironmentInformation&gt;) or as plain text, one
    /// "name: value" line each.
    /// </summary>
    internal string GetInformation(OutputFormat format)
    {
      List<KeyValuePair<string, string>> system = new List<KeyValuePair<string, string>>();
      system.Add(new KeyValuePair<string, string>("OperatingSystem", Environment.OSVersion.VersionString));
      system.Add(new KeyValuePair<string, string>("RuntimeVersion", Environment.Version.ToString()));
      system.Add(new KeyValuePair<string, string>("Is64BitProcess", Environment.Is64BitProcess.ToString()));
      system.Add(new KeyValuePair<string, string>("Culture", CultureInfo.CurrentCulture.Name));
      system.Add(new KeyValuePair<string, string>("UICulture", CultureInfo.CurrentUICulture.Name));
      Assembly program = Assembly.GetEntryAssembly();
      // GetEntryAssembly can return null, for example when the process was started from unmanaged
      // code; the domain's friendly name is used then. Otherwise the name and version are joined
      // with a space.
      system.Add(new KeyValuePair<string, string>("Program", program == null ? AppDomain.CurrentDomain.FriendlyName : program.GetName().Name + " " + program.GetName().Version));

      List<KeyValuePair<string, string>> config = new List<KeyValuePair<string, string>>();
      if (_ModuleConfig != null)
      {
        foreach (DictionaryEntry entry in _ModuleConfig)
        {
          // Convert.ToString turns keys and values of any type into text, so a configuration of
          // mixed types can be listed.
          config.Add(new KeyValuePair<string, string>(Convert.ToString(entry.Key), Convert.ToString(entry.Value)));
        }
        // Ordinal comparison sorts by character code, so upper-case keys come first: "Zeta" sorts
        // before "alpha".
        config.Sort((a, b) => string.CompareOrdinal(a.Key, b.Key));
      }

      List<KeyValuePair<string, string>> assemblies = new List<KeyValuePair<string, string>>();
      foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
      {
        AssemblyName name = assembly.GetName();
        // Each loaded assembly gives one pair, so two assemblies of the same name both appear, and
        // sorting places them side by side.
        assemblies.Add(new KeyValuePair<string, string>(name.Name, name.Version.ToString()));
      }
      assemblies.Sort((a, b) => string.CompareOrdinal(a.Key, b.Key));

      if (format == OutputFormat.PlainText)
      {
        StringBuilder text = new StringBuilder();
        // The plain text has no headings: system lines, configuration lines and assembly lines
        // follow one another in that order.
        foreach (List<KeyValuePair<string, string>> list in new[] { system, config, assemblies })
        {
          foreach (KeyValuePair<string, string> pair in list)
          {
            text.AppendFormat("{0}: {1}{2}", pair.Key, pair.Value, Environment.NewLine);
          }
        }
        return text.ToString();
      }

      StringWriter output = new StringWriter(CultureInfo.InvariantCulture);
      XmlWriterSettings settings = new XmlWriterSettings();
      // Fragment conformance lets the writer emit the element without an XML declaration.
      settings.ConformanceLevel = ConformanceLevel.Fragment;
      settings.Indent = true;
      settings.IndentChars = "    ";
      // Disposing the writer flushes it into the StringWriter, which is why the output is read
      // only after the using block.
      using (XmlWriter writer = XmlWriter.Create(output, settings))
      {
        writer.WriteStartElement("EnvironmentInformation");
        foreach (KeyValuePair<string, string> pair in system)
        {
          writer.WriteElementString(pair.Key, pair.Value);
        }
        WriteList(writer, "ModuleConfiguration", "Attribute", "Key", "Value", config);
        WriteList(writer, "Assemblies", "Assembly", "Name", "Version", assemblies);
        writer.WriteEndElement();
      }
      return output.ToString();
    }

    private static void WriteList(XmlWriter writer, string listName, string itemName, string keyName, string valueName, List<KeyValuePair<string, string>> items)
    {
      writer.WriteStartElement(listName);
      foreach (KeyValuePair<string, string> pair in items)
      {
        writer.WriteStartElement(itemName);
        writer.WriteAttributeString(keyName, pair.Key);
        writer.WriteAttributeString(valueName, pair.Value);
        writer.WriteEndElement();
      }
      writer.WriteEndElement();
    }

    #endregion
  }
}
