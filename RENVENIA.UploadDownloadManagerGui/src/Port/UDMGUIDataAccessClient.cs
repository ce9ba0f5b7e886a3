using System;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Infrastructure.Localizing;
using CoDIA.Infrastructure.Logging;
using CoDIA.Services.AbstractService;
using CoDIA.Services.Implementation;
using CoDIA.Services.Implementation.Clients;
using CoDIA.Services.Implementation.Clients.Application.DataAccess.DataAccessService;
using CoDIA.Services.Application.DataAccess;
using CoDIA.Services.Application.DataAccess.DataAccessService;
using CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules;

namespace RENVENIA.UploadDownloadManagerGui.Port
{
    /// <summary>
    /// General data access client for the software framework.
    /// </summary>
    public class UDMGUIDataAccessClient : ServiceBase, IDataAccessClient
    {
        #region class data

        /// <summary>
        /// True for the parameterless constructor; the two-argument constructor takes the value
        /// from the caller.
        /// </summary>
        private bool _boIsSingleton;
        private string _Name;
        private string _PortAliasName;
        /// <summary>
        /// Stays null when the parameterless constructor is used.
        /// </summary>
        private readonly Type _RegistrationType;

        /// <summary>
        /// Server-side representation of client.
        /// </summary>
        private IDataAccessServer _DataAccessServer;

        #endregion

        #region IDataAccessClient members

        /// <summary>
        /// Occurs when SetAccessModeResponse is received.
        /// </summary>
        internal event ServiceEventHandler SetAccessModeResponseEvent;

        /// <summary>
        /// Occurs when ReadDataObjectsResponse is received.
        /// </summary>
        internal event ServiceEventHandler ReadDataObjectsResponseEvent;

        /// <summary>
        /// Occurs when WriteDataObjectsResponse is received.
        /// </summary>
        internal event ServiceEventHandler WriteDataObjectsResponseEvent;

        /// <summary>
        /// Occurs when CommitResponse is received.
        /// </summary>
        internal event ServiceEventHandler CommitResponseEvent;

        /// <summary>
        /// Occurs when RollbackResponse is received.
        /// </summary>
        internal event ServiceEventHandler RollbackResponseEvent;

        /// <summary>
        /// Occurs when FreezeResponse is received.
        /// </summary>
        internal event ServiceEventHandler FreezeResponseEvent;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="UDMGUIDataAccessClient"/> class of singlton mode
        /// </summary>
        public UDMGUIDataAccessClient()
        {
            _boIsSingleton = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UDMGUIDataAccessClient"/> class of multi mode
        /// </summary>
        public UDMGUIDataAccessClient(bool boIsSingleton, Type registrationType)
        {
            _boIsSingleton = boIsSingleton;
            _RegistrationType = registrationType;
        }

        #region IServiceClient members

        /// <summary>
        /// Sets the data access server.
        /// </summary>
        /// <value>The data access server.</value>
        public IDataAccessServer ExternalRequiredDataAccessServer
        {
            set
            {
                // Every request method below calls through this server, so it must be set before
                // any request is sent or they throw on null.
                _DataAccessServer = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is singleton.
        /// </summary>
        /// <value><c>true</c> if this instance is singleton; otherwise, <c>false</c>.</value>
        public bool IsSingleton
        {
            get { return _boIsSingleton; }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        /// <summary>
        /// Gets or sets the name of the service alias.
        /// </summary>
        /// <value>The name of the service alias.</value>
        public string ServiceAliasName
        {
            get { return _PortAliasName; }
            set { _PortAliasName = value; }
        }

        /// <summary>
        /// Gets the type of the registration.
        /// </summary>
        /// <value>The type of the registration.</value>
        public Type RegistrationType
        {
            get { return _RegistrationType; }
        }

        #endregion
    

        /// <summary>
        /// Receives SetAccessModeResponse information.
        /// Triggers corresponding event.
        /// </summary>
        /// <param name="requestID">The request ID.</param>
        /// <param name="result">The result of operation. Fatal error specifies failure of whole operation.</param>
        public void SetAccessModeResponse(int requestID, CoDIAException result)
        {
            // Trigger corresponding event
            if (SetAccessModeResponseEvent != null)
            {
                // With no subscriber the response is dropped silently; the same holds for every
                // response method in this class.
                SetAccessModeResponseEvent(this, requestID, result);
            }
        }

        /// <summary>
        /// Receives ReadDataObjectsResponse information.
        /// Triggers corresponding event.
        /// </summary>
        /// <param name="requestID">The request ID.</param>
        /// <param name="result">The result of operation. Fatal error specifies failure of whole operation.</param>
        /// <param name="dataObjects">The data objects.</param>
        public void ReadDataObjectsResponse(int requestID, CoDIAException result, ReadResponseData[] dataObjects)
        {
            // Trigger corresponding event
            if (ReadDataObjectsResponseEvent != null)
            {
                // The data objects are forwarded as received, with no check of result, so
                // subscribers must inspect result themselves.
                ReadDataObjectsResponseEvent(this, requestID, result, dataObjects);
            }
        }

        /// <summary>
        /// Receives WriteDataObjectsResponse information.
        /// Triggers corresponding event.
        /// </summary>
        /// <param name="requestID">The request ID.</param>
        /// <param name="result">The result of operation. Fatal error specifies failure of whole operation.</param>
        /// <param name="clientReferences">The client references.</param>
        public void WriteDataObjectsResponse(int requestID, CoDIAException result, int[] clientReferences)
        {
            // Trigger corresponding event
            if (WriteDataObjectsResponseEvent != null)
            {
                // clientReferences is passed on unchanged so subscribers can match the response to
                // the objects they wrote.
                WriteDataObjectsResponseEvent(this, requestID, result, clientReferences);
            }
        }

        /// <summary>
        /// Receives CommitResponse information.
        /// Triggers corresponding event.
        /// </summary>
        /// <param name="requestID">The request ID.</param>
        /// <param name="result">The result of operation. Fatal error specifies failure of whole operation.</param>
        public void CommitResponse(int requestID, CoDIAException result)
        {
            // Trigger corresponding event
            if (CommitResponseEvent != null)
            {
                CommitResponseEvent(this, requestID, result);
            }
        }

        /// <summary>
        /// Receives RollbackResponse information.
        /// Triggers corresponding event.
        /// </summary>
        /// <param name="requestID">The request ID.</param>
        /// <param name="result">The result of operation. Fatal error specifies failure of whole operation.</param>
        public void RollbackResponse(int requestID, CoDIAException result)
        {
            // Trigger corresponding event
            if (RollbackResponseEvent != null)
            {
                RollbackResponseEvent(this, requestID, result);
            }
        }

        /// <summary>
        /// Receives FreezeResponse information.
        /// Triggers corresponding event.
        /// </summary>
        /// <param name="requestID">The request ID.</param>
        /// <param name="result">The result of operation. Fatal error specifies failure of whole operation.</param>
        public void FreezeResponse(int requestID, CoDIAException result)
        {
            // Trigger corresponding event
            if (FreezeResponseEvent != null)
            {
                FreezeResponseEvent(this, requestID, result);
            }
        }

        /// <summary>
        /// Sends FreezeRequest information.
        /// </summary>
        /// <param name="requestID">The request ID.</param>
        internal void FreezeRequest(int requestID)
        {
            // Freeze, write, commit and rollback all use the same requestID scheme; the matching
            // response carries that id back.
            _DataAccessServer.FreezeRequest(requestID);
        }

        /// <summary>
        /// Sends WriteDataObjectsRequest information.
        /// </summary>
        /// <param name="requestID">The request ID.</param>
        /// <param name="writeRequestData">The write request data to send.</param>
        internal void WriteDataObjectsRequest(int requestID, WriteRequestData[] writeRequestData)
        {
            // The response arrives asynchronously through WriteDataObjectsResponse, not as a
            // return value here.
            _DataAccessServer.WriteDataObjectsRequest(requestID, writeRequestData);
        }

        /// <summary>
        /// Sends CommitRequest information.
        /// </summary>
        /// <param name="requestID">The request ID.</param>
        internal void CommitRequest(int requestID)
        {
            // Commit and rollback are sent as separate requests; their results come back through
            // CommitResponseEvent and RollbackResponseEvent.
            _DataAccessServer.CommitRequest(requestID);
        }

        /// <summary>
        /// Sends ReadDataObjectsRequest information.
        /// </summary>
        /// <param name="requestID">The request ID.</param>
        /// <param name="dataReferences">The references to read data from CoDIA.</param>
        internal void ReadDataObjectsRequest(int requestID, DataReference[] dataReferences)
        {
            // Read results come back through ReadDataObjectsResponseEvent with the same requestID.
            _DataAccessServer.ReadDataObjectsRequest(requestID, dataReferences);
        }

        /// <summary>
        /// Sends SetAccessModeRequest information.
        /// </summary>
        /// <param name="requestID">The request ID.</param>
        /// <param name="accessMode">The access mode to use.</param>
        internal void SetAccessModeRequest(int requestID, DataAccessMode accessMode)
        {
            // The access mode is applied on the server; its outcome arrives through
            // SetAccessModeResponseEvent.
            _DataAccessServer.SetAccessModeRequest(requestID, accessMode);
        }

        /// <summary>
        /// Sends RollbackRequest information.
        /// </summary>
        /// <param name="requestID">The request ID.</param>
        internal void RollbackRequest(int requestID)
        {
            _DataAccessServer.RollbackRequest(requestID);
        }
    }
}
