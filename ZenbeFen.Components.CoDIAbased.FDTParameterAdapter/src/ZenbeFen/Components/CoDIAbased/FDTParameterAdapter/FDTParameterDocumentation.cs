/*
 * Connects the FDT documentation base to the parameter adapter port. The data access and base
 * subscription servers are read from the port on every access, so they follow its connection
 * state. When a document is finished, its text and result code are written into the sequence
 * context carried by a FunctionHandle, and other handle types are ignored. Progress reports are
 * dropped, and a menu item passes Check exactly when its Validity flag is set.
 */
using System;
using System.Xml.Serialization;

using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Infrastructure.Text.xml.TemplateBasedXmlBuilder;

using CoDIA.Services.Application.DataAccess.DataAccessService;
using CoDIA.Services.Application.DataAccess.BaseSubscriptionService;
using CoDIA.Services.Application.Documentation.FDTDocumentationService.Implementation.Common;
using CoDIA.Services.Application.UserInteraction.FunctionExecutionService;
using CoDIA.Service.Application.UserInteraction.FunctionExecutionService.Utilities;
using CoDIA.Services.Application.UserInteraction.FunctionExecutionService.MessageGeneration;

using CoDIA.Extension.EDDDataTypes.ListItem;

namespace ZenbeFen.Components.CoDIAbased.FDTParameterAdapter
{
  [Serializable]
  public class FDTParameterDocumentation : FDTDocumentation
  {
    /// <summary>
    /// The port given to the constructor. Both server properties read through it, so they return
    /// null while the port holds no services.
    /// </summary>
    FDTParameterAdapter _Port;

    protected override IDataAccessServer DataAccess
    {
      get { return _Port.DataAccess; }
    }

    protected override IBaseSubscriptionServer BaseSubscription
    {
      get { return _Port.BaseSubscription; }
    }

  public FDTParameterDocumentation(FDTParameterAdapter port)
      :
    base(port)
  {
      _Port = port;
  }

    protected override void DocumentNotification(CoDIAException code, FunctionInstanceHandle handle, XMLDocument document)
    {
        // Only a FunctionHandle carries a sequence context to complete. The document's text
        // becomes that sequence's result, so document must not be null here.
        if (handle is FDTParameterDocumentation.FunctionHandle)
        {
            ((FDTParameterDocumentation.FunctionHandle)handle).Context.SetSequenceResult(code, document.ToString());
        }
    }

    protected override void ProgressNotification(FunctionInstanceHandle handle, uint mul, uint div)
    {
      // progress not implemented
    }

    protected override bool Check(MenuListItem item)
    {
      return item.Validity;
    }

    /// <summary>
    /// This class inherits from FunctionHashHandle. It contains one field that is the SequenceContext.
    /// </summary>
    [Serializable]
    public class FunctionHandle : FunctionHashHandle
    {
      /// <summary>
      /// The sequence waiting for the generated document. DocumentNotification sets its result.
      /// </summary>
      private SequenceContext _Context;

      public FunctionHandle(SequenceContext context)
      {
        _Context = context;
      }

      public SequenceContext Context
      {
        get { return _Context; }
      }
    }
  }
}
