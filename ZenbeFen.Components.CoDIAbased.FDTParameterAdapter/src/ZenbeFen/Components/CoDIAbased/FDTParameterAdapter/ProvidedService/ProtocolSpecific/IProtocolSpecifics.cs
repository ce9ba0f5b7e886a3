using CoDIA.Frameworks.BasicDataObjects;

using CoDIA.Infrastructure;
using CoDIA.Infrastructure.Types;
using CoDIA.Infrastructure.Localization;
using CoDIA.Infrastructure.AsynchronousExecution;

using CoDIA.Services.Application.DataAccess.DataAccessService;
using CoDIA.Services.Extension.Fdt.Application.DataAccess.FdtChannelParameterService;
using CoDIA.Services.Extension.Fdt.Topology;

namespace ZenbeFen.Components.CoDIAbased.FDTParameterAdapter.ProvidedService.ProtocolSpecific
{
  /// <summary>
  /// Protocol-dependent operations; the Sequence methods run as coroutines on the context they are
  /// given, and results come back through that context.
  /// </summary>
  public interface IProtocolSpecifics
  {
    /// <summary>
    /// Reads the bus information document for the main component.
    /// </summary>
    void Sequence_GetBusInformationXMLDocument(SequenceContext context, FDTParameterAdapter main);
    /// <summary>
    /// Writes the given bus information document back.
    /// </summary>
    void Sequence_SetBusInformationXMLDocument(SequenceContext context, FDTParameterAdapter main, string xmlDoc);
    /// <summary>
    /// Collects the process channel identifiers.
    /// </summary>
    void Sequence_GetProcessChannelIdentifiers(SequenceContext context, FDTParameterAdapter main);
    /// <summary>
    /// Reads channel parameters for one DTM channel.
    /// </summary>
    void Sequence_GetChannelParameterRequest(SequenceContext context, FDTParameterAdapter main, DtmChannel dtmChannel, GetRequestParameter parameter);
    /// <summary>
    /// Writes channel parameters for one DTM channel.
    /// </summary>
    void Sequence_SetChannelParameterRequest(SequenceContext context, FDTParameterAdapter main, DtmChannel dtmChannel, SetRequestParameter parameter);
    /// <summary>
    /// returns Device tag from the otions dataset
    /// </summary>
    /// <returns>current value of tag in dataset 'Options'</returns>
    string GetFdtTag();

    /// <summary>
    /// Sets the current value of tag in Dataset 'Options'
    /// </summary>
    /// <param name="tag">Value to be set</param>
    void SetFdtTag(string tag);

    /// <summary>
    /// Retrieves datacontainer for exported variables dataset
    /// </summary>
    /// <returns>DataObjectContainer, null if error occurred</returns>
    BasicDataObjectContainerBase GetDatasetContainer();
  }

  namespace CIPChannelParameterSchemaContainer
  {
    /// <summary>
    /// Same members as the Profibus enum but a separate type; values do not convert implicitly
    /// between them.
    /// </summary>
    public enum logic { positive, negative }
  }

  namespace ProfibusChannelParameterSchemaContainer
  {
    /// <summary>
    /// Same member names as the CIP enum but a distinct type.
    /// </summary>
    public enum logic { positive, negative }
  }
}
