using System;
using System.Collections.Generic;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.Logic.Components;
using ZenbeFen.Frameworks.GenericUI.Logic.Messages;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;

namespace ZenbeFen.Frameworks.GenericUI.Logic.Controls
{
	/// <summary>
	/// The message bus of a DTM user interface (missing from the folder; written from its user, 011's
	/// DtmUserInterfaceBase). A message reaches every registered client synchronously, the sender too, so a
	/// request message comes back filled in. <see cref="InitializeUserInterface"/> builds the areas through
	/// the user interface's builder, creates the root menu manager, hands every client the bridge
	/// (<see cref="GuiInitializeDataControlMessage"/>) and raises <see cref="UserInterfaceInitialized"/>.
	/// </summary>
	public class DtmUserInterfaceLogic : IGuiInteractionManager, IDisposable
	{
		private readonly IDtmUserInterface _UserInterface;
		private readonly List<IGuiInteractionClient> _Clients = new List<IGuiInteractionClient>();
		private EddMenuManager _DtmRootMenuManager;
		private bool _IsDisposed;

		public DtmUserInterfaceLogic(IDtmUserInterface userInterface)
		{
			DbC.RequireParameterNotNull(this, userInterface);
			_UserInterface = userInterface;
		}

		public event EventHandler UserInterfaceInitialized;

		public IEddMenuManager DtmRootMenuManager
		{
			get { return _DtmRootMenuManager; }
		}

		public void RegisterClient(IGuiInteractionClient client)
		{
			DbC.RequireParameterNotNull(this, client);
			lock (_Clients)
			{
				if (!_Clients.Contains(client)) _Clients.Add(client);
			}
		}

		public void UnregisterClient(IGuiInteractionClient client)
		{
			lock (_Clients)
			{
				_Clients.Remove(client);
			}
		}

		/// <summary>Hands the message to each client registered when it is sent, in the order they registered.</summary>
		public void SendMessage(IGuiMessage message)
		{
			DbC.RequireParameterNotNull(this, message);
			IGuiInteractionClient[] clients;
			lock (_Clients)
			{
				clients = _Clients.ToArray();
			}
			foreach (IGuiInteractionClient client in clients)
			{
				bool stillRegistered;
				lock (_Clients)
				{
					stillRegistered = _Clients.Contains(client);
				}
				if (stillRegistered) client.ReceiveMessage(message);
			}
		}

		public void InitializeUserInterface()
		{
			DbC.Require(this, !_IsDisposed, "The user interface logic is disposed.");
			IDtmBridge dtmBridge = _UserInterface.GetDtmBridge();
			DbC.Assert(this, dtmBridge != null, "The user interface has no DTM bridge.");
			IDtmUserInterfaceBuilder builder = _UserInterface.CreateDtmUserInterfaceBuilder();
			if (builder != null)
			{
				builder.InitializeUserInterface(dtmBridge);
			}
			if (_DtmRootMenuManager == null)
			{
				_DtmRootMenuManager = new EddMenuManager();
				// The navigation areas learn each new root menu from the bus.
				_DtmRootMenuManager.RootMenuItemChanged += delegate { SendMessage(new GuiDtmRootMenuMessage(_DtmRootMenuManager.RootMenuItem)); };
			}
			_DtmRootMenuManager.Initialize(_UserInterface);
			_DtmRootMenuManager.Initialize(dtmBridge);
			SendMessage(new GuiInitializeDataControlMessage(dtmBridge));
			Log.Info(this, "The user interface is initialised.");
			EventHandler handler = UserInterfaceInitialized;
			if (handler != null) handler(_UserInterface, EventArgs.Empty);
		}

		public void Dispose()
		{
			if (_IsDisposed) return;
			_IsDisposed = true;
			if (_DtmRootMenuManager != null)
			{
				_DtmRootMenuManager.Dispose();
				_DtmRootMenuManager = null;
			}
			lock (_Clients)
			{
				_Clients.Clear();
			}
		}
	}
}
