using System;
using System.Collections.Generic;
using CoDIA.BasicDataTypes;
using CoDIA.Frameworks.BasicDataObjects;
using CoDIA.Frameworks.BasicDataObjects.Framework;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Services.Application.DataAccess;
using CoDIA.Services.Application.DataAccess.DataAccessService;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService;

namespace ZenbeFen.Components.CoDIAbased.FDTParameterAdapter
{
  /// <summary>
  /// The FDT parameters the frame reads and writes through FDTParameterPort: the FDT tag, the bus
  /// information document, the exported variables (the module's configuration value) and the
  /// process-channel identifiers (separated by ';'), all through the protocol object; any other name
  /// is a data object of the module's bus data set ("BusParameters.Tag"). Answers go to the client; after
  /// a write the subscribers of the adapter's FDT parameters are told the new values.
  /// </summary>
  public class FDTParameterDataAccess : IDataAccessServer
  {
    private readonly IDataAccessClient _Client;
    private readonly FDTParameterPort _Port;

    public FDTParameterDataAccess(DataAccessClient client, FDTParameterPort port)
    {
      _Client = client;
      _Port = port;
    }

    /// <summary>Runs one protocol sequence to its end and gives its result.</summary>
    internal static AsyncResult Run(Action<SequenceContext> sequence)
    {
      SequenceContext context = new SequenceContext();
      sequence(context);
      return context.ExecutionResult.Result;
    }

    /// <summary>The value of one FDT parameter or bus data object; null for an unknown name.</summary>
    internal static CoDIAValue Read(FDTParameterAdapter main, string name, out CoDIAException error)
    {
      error = CoDIAException.Success;
      AsyncResult result;
      switch (name)
      {
        case ModuleInformation.Tag:
          return new StringValue(main._ProtocolSpecific.GetFdtTag());
        case ModuleInformation.Bus:
          result = Run(c => main._ProtocolSpecific.Sequence_GetBusInformationXMLDocument(c, main));
          error = result.ResponseCode;
          return new StringValue(result.ToObject() as string);
        case ModuleInformation.Device:
          return new StringValue(main.GetConfigAttribute(ModuleInformation.DeviceKey) ?? ModuleInformation.DeviceDefaultValue);
        case ModuleInformation.ProcessChannelIdentifiers:
          result = Run(c => main._ProtocolSpecific.Sequence_GetProcessChannelIdentifiers(c, main));
          error = result.ResponseCode;
          return new StringValue(string.Join(";", (result.ToObject() as string[]) ?? new string[0]));
        default:
          IBasicObject dataObject = ((FDTParameterStore)main.ModuleDataset).DataObjectContainer.Treenode.FindDataObject(name);
          if (dataObject == null) error = new CoDIAException("Unknown FDT parameter " + name);
          return dataObject == null ? null : dataObject.VariantValue;
      }
    }

    public void ReadDataObjectsRequest(int requestID, DataReference[] dataReferences)
    {
      List<ReadResponseData> answers = new List<ReadResponseData>();
      foreach (DataReference reference in dataReferences)
      {
        CoDIAException error;
        CoDIAValue value = Read(_Port.Main, reference.DataObjectReference.Value, out error);
        if (!error.IsSuccess())
        {
          _Client.ReadDataObjectsResponse(requestID, error, answers.ToArray());
          return;
        }
        answers.Add(new ReadResponseData(value, reference.ClientReference, null));
      }
      _Client.ReadDataObjectsResponse(requestID, CoDIAException.Success, answers.ToArray());
    }

    public void WriteDataObjectsRequest(int requestID, WriteRequestData[] writeRequestData)
    {
      FDTParameterAdapter main = _Port.Main;
      List<int> written = new List<int>();
      CoDIAException error = CoDIAException.Success;
      foreach (WriteRequestData request in writeRequestData)
      {
        string name = request.DataObjectReference.Value;
        if (name == ModuleInformation.Tag)
        {
          main._ProtocolSpecific.SetFdtTag(request.Value.ToString());
        }
        else if (name == ModuleInformation.Bus)
        {
          error = Run(c => main._ProtocolSpecific.Sequence_SetBusInformationXMLDocument(c, main, request.Value.ToString())).ResponseCode;
        }
        else
        {
          ValueObject dataObject = ((FDTParameterStore)main.ModuleDataset).DataObjectContainer.Treenode.FindDataObject(name) as ValueObject;
          if (dataObject != null && dataObject.IsDAWritable) dataObject.VariantValue = request.Value;
          else error = new CoDIAException("FDT parameter " + name + " cannot be written");
        }
        if (!error.IsSuccess()) break;
        written.Add(request.ClientReference);
      }
      _Client.WriteDataObjectsResponse(requestID, error, written.ToArray());
      if (written.Count > 0) FDTParameterBaseSubscription.Publish(main);
    }
  }
}
