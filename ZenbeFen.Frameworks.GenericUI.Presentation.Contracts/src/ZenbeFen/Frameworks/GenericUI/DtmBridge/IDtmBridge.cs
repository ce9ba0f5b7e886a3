/*
 * One object per DTM that the user interface asks for configuration, resources, factories, DTM
 * state, functions by id and observers. IsInitialized and the disposed state inherited from
 * IDisposedProperty are the flags a caller can test before reaching the rest.
 */
using System;
using System.ComponentModel;
using global::CoDIA.Infrastructure.Localization;
using ZenbeFen.Frameworks.GenericUI.Commands;
using ZenbeFen.Frameworks.GenericUI.Configuration;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.DtmDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities;
using ZenbeFen.Frameworks.GenericUI.GenericInterfaces.Common;
using ZenbeFen.Frameworks.GenericUI.Observers;
using ZenbeFen.Frameworks.GenericUI.Presentation;

// GenericUI DtmBridge: what the user interface gets from the DTM (configuration, factories, DTM state,
// observers of EDD values).
namespace ZenbeFen.Frameworks.GenericUI.DtmBridge
{
	public interface IDtmBridge : IDisposedProperty
	{
		bool IsInitialized { get; }
		bool PrivateDialogsAllowed { get; }
		IGuiConfiguration GuiConfiguration { get; }
		IResourceManager ResourceManager { get; }
		IDtmUserInterface DtmUserInterface { get; }
		IGuiControlFactory GuiControlFactory { get; }
		IDtmInfo DtmInfo { get; }
		IDtmCommandFactory DtmCommandFactory { get; }
		IEddCommandFactory EddCommandFactory { get; }
		IObserverManager ObserverManager { get; }
		IDtmFunction DtmFunction(string functionId);
	}

	/// <summary>Creates the observers of EDD entities' properties.</summary>
	public interface IObserverManager
	{
		/// <summary>
		/// ISynchronizeInvoke lets a consumer test InvokeRequired and move a call onto the owning
		/// thread with Invoke or BeginInvoke.
		/// </summary>
		ISynchronizeInvoke GetObserverUpdatesConsumerSynchronizingObject();
		/// <summary>
		/// The Type is of the kind IObservableProperty.GetExpectedObserverType returns, so a
		/// property can request the observer type it expects.
		/// </summary>
		IObserver CreateObserver(IEddEntity entity, Type observerType);
	}

	public interface IDtmPluginConnector
	{
		void Release();
	}
}
