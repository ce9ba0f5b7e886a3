/*
 * Defines one parameter set per FDT documentation XML template: bus, variable, menu, display,
 * variant, unit and range. Each set fills placeholders such as $(Name) or $(Value). Each
 * constructor registers every placeholder its template uses. Free text goes through Escape, while
 * XMLDocument values, pre-built attribute strings and node text pass through unchanged. Optional
 * parts such as byte length, write access, unit descriptor and ranges are rendered as whole
 * attribute or element text, or as null or empty when absent. That way each placeholder receives
 * either a complete fragment or nothing.
 */
using System;
using System.Collections.Generic;
using CoDIA.Utilities;
using CoDIA.Infrastructure.Text.xml.TemplateBasedXmlBuilder;

using CoDIA.Service.Application.UserInteraction.FunctionExecutionService.Utilities;

namespace ZenbeFen.Components.CoDIAbased.FDTParameterAdapter
{
  class FDTBusParameters : XMLDocumentEscapeParameters
  {
    internal FDTBusParameters(String content)
    {
      // Content is not escaped here, so the caller must supply text that is already valid at that
      // point in the template.
      AddParameter("$(Content)", content);
    }
  }

  class FDTVariableParameters : XMLDocumentEscapeParameters
  {
    internal FDTVariableParameters(String name, String descriptor, String node, String status, 
      String display, XMLDocument variant, XMLDocument unit, XMLDocument[] ranges, Object bWritable)
    {
      AddParameter("$(Name)", Escape(name));
      AddParameter("$(Descriptor)", Escape(descriptor));
      // Node goes in unescaped, unlike the text values around it.
      AddParameter("$(Node)", node);
      AddParameter("$(Value)", Escape(display));
      AddParameter("$(Variant)", variant);
      AddParameter("$(Unit)", unit);
      // A null or empty array gives a null Ranges value. Otherwise all ranges are wrapped in one
      // fdt:Ranges element, so two range documents become a single fdt:Ranges holding both.
      if (ranges != null && ranges.Length > 0)
      {
        AddParameter("$(Ranges)", new XMLDocumentFragment("fdt:Ranges", ranges).ToString());
      }
      else
      {
        AddParameter("$(Ranges)", (String)null);
      }

      // A null bWritable leaves the attribute out. Otherwise it must be a boxed bool, since any
      // other object makes the cast throw, and its escaped form replaces the $ in the
      // fdt:writeAccess attribute.
      AddParameter("$(Writable)", bWritable == null ? null : Writable.Replace("$", Escape((bool)bWritable)));
      AddParameter("$(Status)", Escape(status));
    }
    private const String Writable = "fdt:writeAccess=\"$\"";
  }

  class FDTMenuParameters : XMLDocumentEscapeParameters
  {
    internal FDTMenuParameters(XMLDocument[] elements, String name, String descriptor)
    {
      AddParameter("$(Name)", Escape(name));
      AddParameter("$(Descriptor)", Escape(descriptor));
      AddParameter("$(Elements)", elements);
    }
  }

  class FDTDisplayParameters : XMLDocumentEscapeParameters
  {
    internal FDTDisplayParameters(String display)
    {
      AddParameter("$(Value)", Escape(display));
    }
  }

  class FDTVariantParameters : XMLDocumentEscapeParameters
  {
    /// <summary>
    /// A value of 0 leaves the byteLength attribute out, e.g. 16 gives byteLength="16".
    /// </summary>
    String ByteLength(uint argument)
    {
      if (argument != 0)
      {
        return "byteLength=\"" + argument + "\"";
      }
      return null;
    }

    internal FDTVariantParameters(String type, uint byteLength, String display, String format, XMLDocument[] list)
    {
      AddParameter("$(Type)", type);
      AddParameter("$(Length)", ByteLength(byteLength));
      AddParameter("$(Format)", Escape(format));
      // The display value comes escaped, or as the entry XML of an enumeration, and goes in as given.
      AddParameter("$(Value)", display);
      AddParameter("$(List)", list);
    }
  }

  class FDTUnitParameters : XMLDocumentEscapeParameters
  {
    private const String Descriptor = "descriptor=\"$\"";

    internal FDTUnitParameters(String unit)
    {
      AddParameter("$(Unit)", Escape(unit));
      // Without a descriptor the placeholder is set to an empty string, so no descriptor attribute
      // text is inserted.
      AddParameter("$(Descriptor)", String.Empty);
    }

    internal FDTUnitParameters(String unit, String descriptor)
    {
      AddParameter("$(Unit)", Escape(unit));
      // The escaped descriptor replaces the $, so a descriptor of mm gives descriptor="mm".
      AddParameter("$(Descriptor)", Descriptor.Replace("$", Escape(descriptor)));
    }
  }

  class FDTRangeParameters : XMLDocumentEscapeParameters
  {
    internal FDTRangeParameters(String low, String high)
    {
      AddParameter("$(Low)", Escape(low));
      AddParameter("$(High)", Escape(high));
    }
  }
}
