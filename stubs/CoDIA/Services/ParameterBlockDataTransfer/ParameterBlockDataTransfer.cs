// Stand-in for CoDIA's parameter block data transfer service contract (CoDIA.Extension.Services.
// Application.Communication.ParameterBlockDataTransferService) and its client class: reads many data
// objects of a device in one block. The device model here offers no such port; a module uses it
// only when its configuration names a transfer configuration.
using System;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Services.AbstractService;
using CoDIA.Services.Application.DataAccess;

namespace CoDIA.Extension.Services.Application.Communication.ParameterBlockDataTransferService
{
    public class ParameterBlockDataTransferConfiguration
    {
        public ParameterBlockDataTransferConfiguration(string configuration) { Configuration = configuration; }

        public string Configuration { get; private set; }
    }

    public class BlockDataTransferHandle
    {
    }

    public interface IParameterBlockDataTransferServer : IAbstractServer
    {
        void OpenBlockDataPortRequest(int requestID, ParameterBlockDataTransferConfiguration configuration);

        void ReadBlockDataRequest(int requestID, BlockDataTransferHandle handle, DataReference[] dataReferences);

        void CloseBlockDataPortRequest(int requestID, BlockDataTransferHandle handle);
    }

    public interface IParameterBlockDataTransferClient : IAbstractClient
    {
        void OpenBlockDataPortResponse(int requestID, CoDIAException result, BlockDataTransferHandle handle);

        void ReadBlockDataResponse(int requestID, CoDIAException result, DataContainer[] data);

        void CloseBlockDataPortResponse(int requestID, CoDIAException result);

        void ProgressNotification(CoDIAException result, uint progress);

        void AbortNotification(CoDIAException result, BlockDataTransferHandle handle);
    }
}

namespace CoDIA.Extension.Services.Implementation.Application.Communication.ParameterBlockDataTransferService.ParameterBlockDataTransferClientData
{
    using CoDIA.Extension.Services.Application.Communication.ParameterBlockDataTransferService;

    public class OpenBlockDataPortResponse : AsyncResult
    {
        public OpenBlockDataPortResponse(CoDIAException result, BlockDataTransferHandle handle) : base(result) { Handle = handle; }

        public BlockDataTransferHandle Handle { get; private set; }
    }

    public class ReadBlockDataResponse : AsyncResult
    {
        public ReadBlockDataResponse(CoDIAException result, DataContainer[] data) : base(result) { Data = data ?? new DataContainer[0]; }

        public DataContainer[] Data { get; private set; }
    }
}

namespace CoDIA.Extension.Services.Implementation.Application.Communication.ParameterBlockDataTransferService
{
    using CoDIA.Extension.Services.Application.Communication.ParameterBlockDataTransferService;
    using CoDIA.Extension.Services.Implementation.Application.Communication.ParameterBlockDataTransferService.ParameterBlockDataTransferClientData;

    /// <summary>The client a consumer hands to the transfer server: answers resume the waiting sequence.</summary>
    public class ParameterBlockDataTransferClient : IParameterBlockDataTransferClient
    {
        public delegate void ProgressNotificationHandler(CoDIAException result, uint progress);

        public delegate void AbortNotificationHandler(CoDIAException result, BlockDataTransferHandle handle);

        public event ProgressNotificationHandler ProgressNotification;

        public event AbortNotificationHandler AbortNotification;

        public void OpenBlockDataPortResponse(int requestID, CoDIAException result, BlockDataTransferHandle handle)
        {
            CoRoutine.ContinueSequence(requestID, new OpenBlockDataPortResponse(result, handle));
        }

        public void ReadBlockDataResponse(int requestID, CoDIAException result, DataContainer[] data)
        {
            CoRoutine.ContinueSequence(requestID, new ReadBlockDataResponse(result, data));
        }

        public void CloseBlockDataPortResponse(int requestID, CoDIAException result)
        {
            CoRoutine.ContinueSequence(requestID, new AsyncResult(result));
        }

        void IParameterBlockDataTransferClient.ProgressNotification(CoDIAException result, uint progress)
        {
            if (ProgressNotification != null) ProgressNotification(result, progress);
        }

        void IParameterBlockDataTransferClient.AbortNotification(CoDIAException result, BlockDataTransferHandle handle)
        {
            if (AbortNotification != null) AbortNotification(result, handle);
        }
    }
}
