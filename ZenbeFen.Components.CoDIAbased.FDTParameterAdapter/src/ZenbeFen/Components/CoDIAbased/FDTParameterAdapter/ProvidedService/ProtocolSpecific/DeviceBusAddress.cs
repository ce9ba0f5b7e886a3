/*
 * Provides the protocol-specific operations the adapter calls, for device DTMs addressed by a
 * single byte. The address and the FDT tag live in a persistent, data-access-writable data set.
 * Getting bus information builds one XML element from the configured element and attribute names
 * and fills a template; setting it parses the address back out of a given document. Each sequence
 * runs at once through the local Run helper, and subclasses only choose the element and attribute
 * names.
 */
using System.Reflection;
using System.Utilities;
using System.Xml;
using CoDIA.Frameworks.BasicDataObjects;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.AsynchronousExecution.Implementation;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Infrastructure.Logging;
using CoDIA.Infrastructure.Text.xml.TemplateBasedXmlBuilder;
using CoDIA.Services.Extension.Fdt.Application.DataAccess.FdtChannelParameterService;
using CoDIA.Services.Extension.Fdt.Topology;

namespace ZenbeFen.Components.CoDIAbased.FDTParameterAdapter.ProvidedService.ProtocolSpecific
{
  /// <summary>
  /// A device DTM on a bus with one numeric device address: the bus information is the FDT element
  /// that holds the address (HART: SlaveAddress/@slaveAddress, Profibus: MasterSlaveBus/@busAddress),
  /// wrapped in BusInformation; the FDT tag is the bus data set's Tag. A device DTM has no process
  /// channels and serves no channel parameters.
  /// </summary>
  public abstract class DeviceBusAddress : IProtocolSpecifics
  {
    public class BusSpecificData : BasicDataObjectContainerBase
    {
      [Persistent]
      [DAWritable]
      public StringDataObject Tag;
      [Persistent]
      [DAWritable]
      [U8Default(0)]
      public U8DataObject Address;
    }

    private readonly BusSpecificData _datasetContainer;
    private readonly string _element;
    private readonly string _attribute;

    protected DeviceBusAddress(string element, string attribute)
    {
      _element = element;
      _attribute = attribute;
      _datasetContainer = new BusSpecificData();
      // The container is initialized in the constructor, so Tag and Address exist before any
      // sequence or GetFdtTag call.
      _datasetContainer.InitializeFull("BusParameters");
    }

    private static void Run(SequenceContext context, SequenceFunction function)
    {
      // A caller may pass null; the sequence then runs in a fresh context whose result that caller
      // cannot read.
      if (context == null) context = new SequenceContext();
      context.ContextInformation.SequenceFunction = function;
      CoRoutine.ExecuteSequence(context);
    }

    public void Sequence_GetBusInformationXMLDocument(SequenceContext context, FDTParameterAdapter main)
    {
      Run(context, delegate(SequenceContext c)
      {
        XmlTag tag = new XmlTag(_element);
        // For HART with address 5, the element is SlaveAddress with attribute slaveAddress set to
        // 5. Its text is handed as FDTBusParameters to the Bus.xml.host template.
        tag.Attributes.Add(_attribute, _datasetContainer.Address.Value);
        XMLDocumentBuilder builder = new XMLDocumentBuilder(Assembly.GetExecutingAssembly(), ModuleInformation.Template);
        c.SetSequenceResult(CoDIAException.Success, builder.GetDocument("Bus.xml.host", new FDTBusParameters(tag.ToString())).ToString());
      });
    }

    public void Sequence_SetBusInformationXMLDocument(SequenceContext context, FDTParameterAdapter main, string xmlDoc)
    {
      Run(context, delegate(SequenceContext c)
      {
        XmlDocument document = new XmlDocument();
        // With no XmlResolver, LoadXml does not fetch external entities or DTDs named in the
        // incoming document.
        document.XmlResolver = null;
        document.LoadXml(xmlDoc);
        // The element is matched by local name anywhere below the BusInformation root, so
        // namespace prefixes and nesting depth do not matter. The first match is used.
        XmlElement address = document.SelectSingleNode("/BusInformation//*[local-name()='" + _element + "']") as XmlElement;
        byte value;
        // byte.TryParse rejects a missing attribute, negatives and values above 255 such as "300".
        // Each of these leaves the stored address unchanged and ends the sequence with an error.
        if (address == null || !byte.TryParse(address.GetAttribute(_attribute), out value))
        {
          Log.Error(this, "Cannot set " + _element + ": " + xmlDoc);
          c.SetSequenceResult(new CoDIAException("No " + _element + "/@" + _attribute + " in the bus information"));
          return;
        }
        _datasetContainer.Address.Value = value;
        c.SetSequenceResult(CoDIAException.Success);
      });
    }

    public void Sequence_GetProcessChannelIdentifiers(SequenceContext context, FDTParameterAdapter main)
    {
      // The single result object is an empty string array, which FDTParameterDataAccess.Read joins
      // into an empty identifier list.
      Run(context, delegate(SequenceContext c) { c.SetSequenceResult(CoDIAException.Success, new object[] { new string[0] }); });
    }

    public void Sequence_GetChannelParameterRequest(SequenceContext context, FDTParameterAdapter main, DtmChannel dtmChannel, GetRequestParameter parameter)
    {
      Run(context, delegate(SequenceContext c) { c.SetSequenceResult(new InvalidParameterException("ChannelParameterService not implemented for " + GetType().Name + ".")); });
    }

    public void Sequence_SetChannelParameterRequest(SequenceContext context, FDTParameterAdapter main, DtmChannel dtmChannel, SetRequestParameter parameter)
    {
      Run(context, delegate(SequenceContext c) { c.SetSequenceResult(new InvalidParameterException("ChannelParameterService not implemented for " + GetType().Name + ".")); });
    }

    public string GetFdtTag() { return _datasetContainer.Tag.Value; }

    public void SetFdtTag(string tag) { _datasetContainer.Tag.Value = tag; }

    public BasicDataObjectContainerBase GetDatasetContainer() { return _datasetContainer; }
  }

  /// <summary>A HART device: its polling (slave) address.</summary>
  public class HART : DeviceBusAddress
  {
    public HART() : base("SlaveAddress", "slaveAddress") { }
  }

  /// <summary>A Profibus device: its bus address.</summary>
  public class Profibus : DeviceBusAddress
  {
    public Profibus() : base("MasterSlaveBus", "busAddress") { }
  }

  /// <summary>A device on the CDI service interface: its interface address.</summary>
  public class CDI : DeviceBusAddress
  {
    public CDI() : base("CDI", "address") { }
  }
}
