using System;
using ZenbeFen.Components.CoDIABased.DatasetComparison.BO.StateMachine.StateMachineSignals;
using ZenbeFen.Components.CoDIABased.DatasetComparison.BO.Services;
using ZenbeFen.Components.CoDIABased.DatasetComparison.BO.ScreenLayout;
using ZenbeFen.Components.CoDIABased.DatasetComparison.Service.ComparisonTree;
using ZenbeFen.Components.CoDIABased.EH.OneClickPrint.Services;
using ZenbeFen.Components.CoDIABased.EH.OneClickPrint.Services.OneClickPrintCatalogService;
using ZenbeFen.Components.CoDIABased.EH.OneClickPrint.Services.OneClickPrintService;
using CoDIA.BasicDataTypes;
using CoDIA.Infrastructure.RequestIdentifiers;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Infrastructure.Localization;
using CoDIA.Infrastructure.AsynchronousExecution;
using CoDIA.Infrastructure.AsynchronousExecution.Implementation;
using CoDIA.Infrastructure.Logging;
using ZenbeFen.Components.CoDIABased.DatasetComparison.BO.Managers;
using ZenbeFen.Components.CoDIABased.DatasetComparison.BO.PrintEngine;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.BO.StateMachine.PrintStateMachine
{		
	/// <summary>
	/// Class represents action layer of the PrintStateMachine
	/// </summary>
	internal class PrintStateMachineActionLayer
	{
		#region Class members

		#region Private members

		/// <summary>
		/// Enumeration of values that determines whether print page.
		/// </summary>
		private enum PrintPage {Yes, No}

		/// <summary>
		/// Determines whether print page
		/// </summary>
		private PrintPage _printPage;

		/// <summary>
		/// Variable contains handle managed by the one-click-print service.
		/// All requests that change current handle will be rejected.
		/// </summary>
		private ComparisonPrintHandle _Handle;

		/// <summary>
		/// Stores reference to the current one-click-print service consumer.
		/// </summary>
		private OneClickPrintProvidedService _OneClickPrintProvidedService;

		/// <summary>
		/// Refers to the print engine instance used for preparing page for printing.
		/// </summary>
		private DatasetPrintEngine _DatasetPrintEngine;

		/// <summary>
		/// Determines whether next page is available.
		/// </summary>
		private Boolean _IsNextPageAvailable;

		/// <summary>
		/// Stores reference to the current print item.
		/// </summary>
		private OneClickPrintItem _PrintItem;

		/// <summary>
		/// This member is used for monitoring user's activity during print job.
		/// </summary>
		private UserActionsManager _UserActionsManager;

		/// <summary>
		/// Refers to the print catalog manager.
		/// </summary>
		private PrintCatalogManager _PrintCatalogManager;

		/// <summary>
		/// Refers to the state machine connector.
		/// </summary>
		private StateMachineConnector _StateMachineConnector;

		/// <summary>
		/// Contains tree for printing.
		/// </summary>
		private ComparisonTreeContainer _PrintData;

		/// <summary>
		/// Determines whether print only differences.
		/// </summary>
		private Boolean _PrintOnlyDifferences;
			
		/// <summary>
		/// Refers to the resource manager.
		/// </summary>
		private IResourceManager _ResourceManager;

		#endregion

		#endregion

		#region Construction/destruction

		/// <summary>
		/// Constructor.
		/// </summary>
		internal PrintStateMachineActionLayer (										
			StateMachineConnector stateMachineConnector, 
			PrintCatalogManager printCatalogManager,
			IResourceManager resourceManager)
		{
			// Check given parameters.
			DbC.RequireParameterNotNull (this, stateMachineConnector);
			// Only the connector and catalog manager are checked; the resource manager may be null
			// and is passed as is to each new DatasetPrintEngine.
			DbC.RequireParameterNotNull (this, printCatalogManager);
			
			_StateMachineConnector = stateMachineConnector;
			_PrintCatalogManager = printCatalogManager;
			_ResourceManager = resourceManager;

			// One manager lives for the whole lifetime of the action layer, so a cancel flag stays
			// set until Reset is called.
			_UserActionsManager = new UserActionsManager ();	

			// Set initial values.
			_Handle = null;
			_OneClickPrintProvidedService = null;
			_IsNextPageAvailable = false;
			_DatasetPrintEngine = null;
			_PrintItem = null;
			_printPage = PrintPage.No;
			_PrintData = null;
			_PrintOnlyDifferences = false;
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Gets sender of the given signal.
		/// </summary>
		/// <param name="signalContainer">Given signal container</param>
		/// <returns>Signal sender or RuntimeErrorException in case of null value.</returns>
		private OneClickPrintProvidedService getProvidedService (SignalContainer signalContainer)
		{
			// The sender must be the one-click-print provided service; any other sender fails the
			// Ensure check instead of returning null.
			DbC.RequireParameterNotNull (this, signalContainer);

			OneClickPrintProvidedService oneClickPrintProvidedService = signalContainer.Sender as OneClickPrintProvidedService;
			DbC.Ensure (this, oneClickPrintProvidedService != null, "Invalid signal sender is found.");

			return oneClickPrintProvidedService;
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// Sets the print data.
		/// </summary>
		/// <param name="printData">Given print data</param>
		/// <param name="printOnlyDifferences">Indicates whether print only differences</param>
		internal void SetPrintData (ComparisonTreeContainer printData, Boolean printOnlyDifferences)
		{
			_PrintData = printData;
			_PrintOnlyDifferences = printOnlyDifferences;
		}

		#region Error processing methods

		/// <summary>
		/// Sends "PrintingBusy" error back to the service consumer.
		/// </summary>
		/// <param name="signalContainer">Given signal container</param>
		internal void SendPrintingBusyError (SignalContainer signalContainer)
		{
			// Get provided service object.
			OneClickPrintProvidedService client = getProvidedService (signalContainer);

			// Check signal type.
			if (signalContainer.StateMachineSignal == Signals.OneClickPrintPort.OneClickPrintService.PreparePrint.Request)
			{
				// It is necessary to send ProvidedService event.
				client.Client.PreparePrintResponse (signalContainer.SignalIdentifier, new PrintingBusyException (), null);
			}

			// Check signal type.
			if (signalContainer.StateMachineSignal == Signals.OneClickPrintPort.OneClickPrintService.PrintNextPage.Request)
			{
				// It is necessary to send ProvidedService event.
				client.Client.PrintNextPageResponse (signalContainer.SignalIdentifier, new PrintingBusyException ());
			}
		}

		/// <summary>
		/// Sends "PrintNotStarted" error back to the service consumer.
		/// </summary>
		/// <param name="signalContainer">Given signal container</param>
		internal void SendPrintNotStartedError (SignalContainer signalContainer)
		{
			// Get provided service object.
			OneClickPrintProvidedService client = getProvidedService (signalContainer);

			// Check signal type.
			if (signalContainer.StateMachineSignal == Signals.OneClickPrintPort.OneClickPrintService.Cancel.Request)
			{
				// It is necessary to send ProvidedService event.
				client.Client.CancelResponse (signalContainer.SignalIdentifier, new PrintNotStartedException ());
			}

			// Check signal type.
			if (signalContainer.StateMachineSignal == Signals.OneClickPrintPort.OneClickPrintService.PrintNextPage.Request)
			{
				// It is necessary to send ProvidedService event.
				client.Client.PrintNextPageResponse (signalContainer.SignalIdentifier, new PrintNotStartedException ());
			}
		}

		#endregion

		/// <summary>
		/// Processes the "Cancel" request.
		/// </summary>
		/// <param name="signalContainer">Given signal container</param>
		/// <param name="generatePrintFinishedNotification">Indicates whether it is necessary to generate a "PrintFinishedNotification".</param>
		internal void ProcessCancel (SignalContainer signalContainer, Boolean generatePrintFinishedNotification)
		{
			// Get sender object.
			OneClickPrintProvidedService serviceProvider = getProvidedService (signalContainer);

			// Cancel current print job.
			_UserActionsManager.Cancel ();

			// Send response back to the consumer.
			serviceProvider.Client.CancelResponse (signalContainer.SignalIdentifier, CoDIAException.Success);
			
			// Pass false when the caller raises PrintFinishedNotification itself; with false the
			// cancel flag stays set until the next print job is prepared.
			if (generatePrintFinishedNotification)
			{
				// The finished notification carries a PrintCanceledException even though the
				// cancel response itself reported success.
				OneClickPrintException exceptionToReturn = new PrintCanceledException ();

				// Send print finished notification back to the service consumer.
				_StateMachineConnector.SendSignalToStateMachine (
					StateMachineType.PrintStateMachine,  
					0,							
					this,							
					Signals.OneClickPrintPort.OneClickPrintService.PrintFinishedNotification,
					new Object [] {_Handle, exceptionToReturn});

				// Clear all internal cache.
				_UserActionsManager.Reset ();
			}
		}

		/// <summary>
		/// Sequence for the preparing print job
		/// </summary>
		[SynchronousExecutionAllowed]
		private void Sequence_PreparePrint_Impl (SequenceContext context, SignalContainer signalContainer)
		{
			// A negative position means the coroutine never started this sequence, so there is no
			// state to resume from.
			if (context.ExecutionPosition < 0)
			{
				throw new ExecutionNotStartedException ();
			}

			// Each local below matches a value the coroutine pushes to the context; on resume they
			// are popped in the reverse order: parameters, printPage, item, exception.
			context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
			CoDIAException exceptionToReturn;
			OneClickPrintItem oneClickPrintItem = null;
			PrintStateMachineActionLayer.PrintPage printPage = PrintStateMachineActionLayer.PrintPage.No;
			Object [] parameters = null;

			// Get data from the sequence context.				
			if (context.ExecutionPosition != 0)
			{
				// The pop order must mirror the push order, or the casts below will throw
				// InvalidCastException.
				parameters = (Object []) context.PopObject ();
				printPage = (PrintStateMachineActionLayer.PrintPage) context.PopObject ();
				oneClickPrintItem = (OneClickPrintItem) context.PopObject ();
				exceptionToReturn = (CoDIAException) context.PopObject ();
			}

			// Check position.
			if (context.ExecutionPosition > 0)
			{
				// The sequence has one position, 0. Any resume past it means the sequence has
				// already run to completion.
				throw new ExecutionFinishedException ();
			}

			// Check print data for NULL. If data is available, it is not necessary to print it.
			DbC.Assert (this, _PrintData != null, "Print job has been started thought there is no print data available.");

			// Get service provider which is represented by the provided service.
			_OneClickPrintProvidedService = getProvidedService (signalContainer);

			// The prepare request carries exactly one argument, a print item identifier or null.
			// The item itself is always taken from the catalog manager below.
			DbC.Require (this, signalContainer.Arguments.Length == 1, "Invalid amount of signal parameters.");
			DbC.Require (this, signalContainer.Arguments [0] == null || signalContainer.Arguments [0] is PrintItemIdentifier, "Invalid type of signal parameter.");
			
			// Get print item identifier.
			PrintItemIdentifier printItemIdentifier = (PrintItemIdentifier) signalContainer.Arguments [0];

			// Check whether user wants to print pages.
			_printPage = PrintPage.Yes;
			// Because _printPage was just set to Yes, the switch below always takes the Yes
			// branch; the No branch is reached only if that assignment changes.
			Log.Debug (this, "Prepare printing.");
			
			// Get item information from the print catalog.
			oneClickPrintItem = _PrintCatalogManager.OCPItem;

			// Store print item for the completion.
			_PrintItem = oneClickPrintItem;

			// Update status.
			_PrintCatalogManager.SetStatus (oneClickPrintItem.PrintItemId, PrintStatus.Queued);

			// Clear any cancel request left from a previous job.
			_UserActionsManager.Reset ();

			// Create print engine.
			_DatasetPrintEngine = new DatasetPrintEngine (_ResourceManager);

			// Check print page mode.
			printPage = _printPage;
			// On Yes the item moves from Queued to Printing and the engine starts; on No the item
			// stays Queued and an initialization error is returned.
			switch (printPage)
			{						
				case PrintPage.Yes:
					{
						// Set "OK" mode.
						exceptionToReturn = CoDIAException.Success;
						// Setting the Printing status before StartPrint means that if StartPrint
						// throws, the catalog already shows Printing.
						_PrintCatalogManager.SetStatus (oneClickPrintItem.PrintItemId, PrintStatus.Printing);

						// Start new print job
						_DatasetPrintEngine.StartPrint (
							oneClickPrintItem.Configuration.PrintPageOrientation == PrintPageOrientation.Landscape, 
							_PrintData, 
							_PrintOnlyDifferences);
							
						// We should print even the first page.
						_IsNextPageAvailable = true;
						// _IsNextPageAvailable is true before any page is rendered, so the first
						// PrintNextPage request is accepted.
						break;
					}
		
				// If print page is not determined, set error code.
				default:
				case PrintPage.No:
					// A failure here still creates a handle and sends it to the consumer, followed
					// by a PrintFinishedNotification carrying the same error.
					exceptionToReturn = new PrintInitializationFailedException ("Unknown print item identifier");
					break;
			}

			// Construct new handle.
			_Handle = new ComparisonPrintHandle ();
			
			// Send response back to the consumer.
			_OneClickPrintProvidedService.Client.PreparePrintResponse (
				signalContainer.SignalIdentifier, 
				exceptionToReturn, 
				_Handle);

			// Inform remote side that print job was finished.
			_OneClickPrintProvidedService.Client.PrintPreparingFinishedNotification (_Handle, exceptionToReturn);

			// On success the state machine moves on to reading parameters. On failure, finishing
			// is signalled at once so the handle and the engine are released.
			if (exceptionToReturn.IsSuccess ())
			{
				// Report success
				_StateMachineConnector.SendSignalToStateMachine (
					StateMachineType.PrintStateMachine,  
					0,							
					this,							
					Signals.SequenceSignals.PrintingStateMachines.ReadParameters.Succeeded);
			}
			else
			{
				// Send failed notification immediately.
				_StateMachineConnector.SendSignalToStateMachine (
					StateMachineType.PrintStateMachine,  
					0,							
					this,							
					Signals.OneClickPrintPort.OneClickPrintService.PrintFinishedNotification,
					new Object [] {_Handle, exceptionToReturn});
			}

			// This is the last position in this SRL.
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;			
		}

		/// <summary>
		/// Sequence for applying print parameters.
		/// </summary>
		[SynchronousExecutionAllowed]
		[SequenceImplementationFound]
		private void Sequence_PreparePrint_Proxy (SequenceContext context)
		{
			// Slot 0 of the sequence parameters is the SignalContainer that Sequence_PreparePrint
			// passes to ExecuteSequence.
			Object [] parameters = context.SequenceParameters;
			Sequence_PreparePrint_Impl (context, (SignalContainer) parameters [0]);
		}

		/// <summary>
		/// Default method for calling sequences.
		/// </summary>
		internal void Sequence_PreparePrint (SequenceContext context, SignalContainer signalContainer)
		{
			// Create sequence routine delegate.
			SequenceFunction sequenceFunctionToCall = new SequenceFunction (Sequence_PreparePrint_Proxy);

			// Create sequence context instance if it is null.
			if (context == null)
			{
				// A null context starts a fresh run. A context from a finished run is disposed and
				// is rejected below.
				context = new SequenceContext ();
			}

			// Check whether context is not disposed.
			if (context.IsDisposed ())
			{
				// A disposed context cannot be reused; the caller must pass null or a new context.
				throw new ObjectDisposedException (
					"SequenceContext", 
					"Sequence execution is already finished and SequenceContext object is disposed. " +
					"Re-create the SequenceContext object or set it to null to start sequence again.");
			}
			
			// Store model instance.
			context.ContextInformation.SequenceFunction = sequenceFunctionToCall;

			// Execute sequence in synchronous manner.
			CoRoutine.ExecuteSequence (context, new Object [] {signalContainer});
		}
			
		/// <summary>
		/// Processes the "PrintFinishedNotification" signal.
		/// </summary>
		/// <param name="signalContainer">Given signal container</param>
		 internal void FinishPrinting (SignalContainer signalContainer)
		{
			// Check parameters.
			DbC.RequireParameterNotNull (this, signalContainer);
			// Arguments are the handle and the result exception, in that order. Neither may be
			// null, because the 'is' checks fail on null.
			DbC.Require (this, signalContainer.Arguments.Length == 2, "Invalid amount of signal parameters.");
			DbC.Require (this, signalContainer.Arguments [0] is OneClickPrintHandle, "Invalid type of signal parameter.");
			DbC.Require (this, signalContainer.Arguments [1] is CoDIAException, "Invalid type of signal parameter.");

			OneClickPrintHandle handle = signalContainer.Arguments [0] as OneClickPrintHandle;
			CoDIAException exceptionToReturn = signalContainer.Arguments [1] as CoDIAException;

			// Take information.
			OneClickPrintProvidedService client = _OneClickPrintProvidedService;
			// Local copies are taken before the fields are cleared, so the status update and the
			// consumer notification still reach the job that just ended.
			OneClickPrintItem printItem = _PrintItem;
			// _Handle is cleared first. The signal sent at the end therefore carries a null handle
			// rather than the finished one.
			_Handle = null;
			if (_DatasetPrintEngine != null)
			{
				// The engine is disposed and dropped here, so a later PrintNextPage needs a new
				// PreparePrint to create one.
				_DatasetPrintEngine.Dispose ();
				_DatasetPrintEngine = null;
			}
			_IsNextPageAvailable = false;
			_OneClickPrintProvidedService = null;
			_PrintItem = null;
			
			// Update status.
			if (exceptionToReturn.IsSuccess ())
			{
				// setPrintItemStatus skips the update when the catalog is not initialized or no
				// item was stored.
				setPrintItemStatus (printItem, PrintStatus.Completed);
			}
			else
			{
				setPrintItemStatus (printItem, PrintStatus.Aborted);
			}

			// Send notification back to the consumer.
			client.Client.PrintFinishedNotification (handle, exceptionToReturn);

			// Report information.
			_StateMachineConnector.SendSignalToStateMachine (
				StateMachineType.PrintStateMachine,  
				0,							
				this,							
				Signals.OneClickPrintPort.OneClickPrintService.PrintFinishedNotification,
				new Object[] {_Handle, exceptionToReturn});
		}

		/// <summary>
		/// Processes the "PagePrintedNotification" signal.
		/// </summary>
		/// <param name="signalContainer">Given signal container</param>
		internal void ProcessPrintNextPage (SignalContainer signalContainer)
		{
			// Take signal sender.
			CoDIAException responseException = CoDIAException.Success;
			// Arguments are the handle and the page; either may be null at this point. A null page
			// is rejected only after the response has been sent.
			OneClickPrintProvidedService serviceProvider = getProvidedService (signalContainer);

			// Check parameters.
			DbC.Require (this, signalContainer.Arguments.Length == 2, "Invalid amount of signal parameters.");
			// The handle is compared by reference with _Handle, so only the handle from the latest
			// prepare is accepted.
			DbC.Require (this, signalContainer.Arguments [0] == null || signalContainer.Arguments [0] is OneClickPrintHandle, "Invalid type of signal parameter.");
			DbC.Require (this, signalContainer.Arguments [1] == null || signalContainer.Arguments [1] is OneClickPrintPage, "Invalid type of signal parameter.");

			// Take information.
			OneClickPrintHandle currentHandle = signalContainer.Arguments [0] as OneClickPrintHandle;
			// A null page or a mismatched handle still produces a PagePrintedNotification,
			// carrying the error.
			OneClickPrintPage printPage = signalContainer.Arguments [1] as OneClickPrintPage;

			// Handle must match to the current one.
			if (responseException.IsSuccess () && _Handle != currentHandle)
			{
				// Only a handle mismatch affects the immediate PrintNextPageResponse. Later
				// failures are reported only in the page-printed notification.
				Log.Error (this, "Cannot print the next page. Handle is invalid.");
				responseException = new InvalidHandleException ();
			}
			else
			{
				Log.Debug (this, "Print the next page.");
			}

			// Send response back to the remote side.
			serviceProvider.Client.PrintNextPageResponse (signalContainer.SignalIdentifier, responseException);

			//
			// General validness checks
			//
			if (responseException.IsSuccess () && printPage == null)
			{
				// Each check below overwrites the previous error, so when several apply,
				// cancellation takes priority, then page unavailability.
				responseException = new CannotPrintPageException ("Invalid value for OneClickPrintPage parameter found.");
			}

			// This guard stops a second page request before the engine has reported that another
			// page exists.
			if (_IsNextPageAvailable == false)
			{
				// An invalid handle can be replaced here by this error, which then hides the
				// InvalidHandleException from CheckPrintState.
				responseException = new CannotPrintPageException ("Next page is not available.");
			}

			// Check cancel request.
			if (_UserActionsManager.IsCanceled)
			{
				// Cancellation is checked only here, between pages, so a page already being
				// rendered is not interrupted.
				responseException = new PrintCanceledException ();
			}

			// This is required to conform with the protocol.
			_IsNextPageAvailable = false;

			//
			// Print next page
			//
			if (responseException.IsSuccess ())
			{
				// The flag was cleared just above, so a throwing engine leaves no page marked as
				// available.
				try
				{
					// The engine reports through the out parameter whether another page follows;
					// this flag becomes HasNextPage in the sequence information.
					_DatasetPrintEngine.PrintNextPage (printPage.Page.PrintContext, out _IsNextPageAvailable);
				}
				catch (Exception exception2BThrown)
				{
					// Engine failures become a page error instead of propagating, so the state
					// machine still receives its notification.
					responseException = new CannotPrintPageException ("Unexpected error in print engine.", exception2BThrown);
					_IsNextPageAvailable = false;
				}			
			}

			// Fill print sequence information parameter
			OneClickPrintSequenceInformation printSequenceInformation = new OneClickPrintSequenceInformation (_IsNextPageAvailable);

			// Send notification back to the client.					
			_StateMachineConnector.SendSignalToStateMachine (
				StateMachineType.PrintStateMachine,  
				0,							
				this,							
				Signals.OneClickPrintPort.OneClickPrintService.PagePrintedNotification,
				new Object [] {currentHandle, responseException, printSequenceInformation});	
				
			// Send event to the outside service consumer.
			serviceProvider.Client.PagePrintedNotification (currentHandle, responseException, printSequenceInformation);
		}
		
		/// <summary>
		/// Processes the "CheckPrintState" signal. This signal is used by the state machine 
		/// for asynchronous processing of print jobs.
		/// </summary>
		/// <param name="signalContainer">Given signal container</param>
		internal void CheckPrintState (SignalContainer signalContainer)
		{
			// Check parameters.
			Log.Debug (this, "Check print state");
			// Arguments are the handle (may be null), the result exception, and the sequence
			// information, in that order.
			Boolean isFinished = false;
		
			DbC.Require (this, signalContainer.Arguments.Length == 3, "Invalid amount of signal parameters.");
			DbC.Require (this, signalContainer.Arguments [0] == null || signalContainer.Arguments [0] is OneClickPrintHandle, "Invalid type of signal parameter.");
			DbC.Require (this, signalContainer.Arguments [1] is CoDIAException, "Invalid type of signal parameter.");
			DbC.Require (this, signalContainer.Arguments [2] is OneClickPrintSequenceInformation, "Invalid type of signal parameter.");

			// Take information.
			OneClickPrintHandle handle = signalContainer.Arguments [0] as OneClickPrintHandle;
			CoDIAException exceptionToReturn = signalContainer.Arguments [1] as CoDIAException;
			OneClickPrintSequenceInformation printSequenceInformation = signalContainer.Arguments [2] as OneClickPrintSequenceInformation;

			// Check cancel request.
			if (_UserActionsManager.IsCanceled)
			{
				// A cancel that happens after a page succeeded still ends the job as canceled.
				exceptionToReturn = new PrintCanceledException ();
			}

			// Check whether it is necessary to notify outside consumer.
			if (exceptionToReturn.IsSuccess ())
			{
				// Check whether next pages are available.
				if (printSequenceInformation.HasNextPage == false)
				{
					// On success the job ends only when no next page exists. Any error always ends
					// it.
					isFinished = true;
				}
			}
			else
			{
				// An InvalidHandleException came from a request for some other handle, so it must
				// not finish the active job.
				isFinished = true;
			}

			// Check whether it is necessary to notify client.
			if (isFinished && (exceptionToReturn is InvalidHandleException) == false)
			{
				// Success has been reported. Generate notification.					
				_StateMachineConnector.SendSignalToStateMachine (
					StateMachineType.PrintStateMachine,  
					0,
					this,							
					Signals.OneClickPrintPort.OneClickPrintService.PrintFinishedNotification,
					new Object [] {handle, exceptionToReturn});
			}
		}	

		#region Private metods

		/// <summary>
		/// Sets print item status.
		/// </summary>
		/// <param name="item">Given print item</param>
		/// <param name="status">Print status to be set</param>
		private void setPrintItemStatus (OneClickPrintItem item, PrintStatus status)
		{
			// Status updates are skipped when the catalog manager is not initialized or no item
			// was stored.
			if (_PrintCatalogManager.IsInitialized && item != null)
			{
				_PrintCatalogManager.SetStatus (item.PrintItemId, status);
			}
		}

		#endregion

		#endregion	
	}
}
