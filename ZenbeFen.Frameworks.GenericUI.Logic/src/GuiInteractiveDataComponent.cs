using System;
using System.ComponentModel;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;

namespace ZenbeFen.Frameworks.GenericUI.Logic
{
	/// <summary>
	/// Base of the parts of the user interface that take part in the message exchange and work with the DTM
	/// bridge (the area logics, the managed items, the presentation components; written from their uses in
	/// 014). <see cref="Initialize(IGuiInteractionManager)"/> registers <see cref="InteractionClient"/> at the
	/// interaction manager; <see cref="Initialize(IDtmBridge)"/> (or a received
	/// <see cref="IGuiInitializeDataControlMessage"/>) hands over the bridge, runs <see cref="OnInitialized"/>
	/// and raises <see cref="Initialized"/>.
	/// </summary>
	public class GuiInteractiveDataComponent : Component, IGuiInteractionClient, IGuiDataComponent, IDisposedProperty
	{
		private IGuiInteractionManager _InteractionManager;
		private IGuiInteractionClient _RegisteredClient;
		private IDtmBridge _DtmBridge;
		private bool _IsInitialized;
		private bool _IsDisposed;

		public event EventHandler Initialized;

		protected virtual IGuiInteractionClient InteractionClient
		{
			get { return this; }
		}

		public IDtmBridge DtmBridge
		{
			get { return _DtmBridge; }
		}

		public bool IsInitialized
		{
			get { return _IsInitialized; }
		}

		public bool IsDisposed
		{
			get { return _IsDisposed; }
		}

		protected IGuiInteractionManager InteractionManager
		{
			get { return _InteractionManager; }
		}

		public void Initialize(IGuiInteractionManager manager)
		{
			if (_InteractionManager != null && _RegisteredClient != null)
			{
				_InteractionManager.UnregisterClient(_RegisteredClient);
			}
			_InteractionManager = manager;
			_RegisteredClient = InteractionClient;
			if (_InteractionManager != null)
			{
				_InteractionManager.RegisterClient(_RegisteredClient);
			}
		}

		public void Initialize(IDtmBridge dtmBridge)
		{
			_DtmBridge = dtmBridge;
			_IsInitialized = true;
			OnInitialized();
		}

		/// <summary>Runs once the bridge is known; raises <see cref="Initialized"/>.</summary>
		protected virtual void OnInitialized()
		{
			EventHandler handler = Initialized;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		/// <summary>Sends a message to every client of the interaction manager (the bridge's user interface if none is set).</summary>
		public void SendMessage(IGuiMessage message)
		{
			IGuiInteractionManager manager = _InteractionManager;
			if (manager == null && _DtmBridge != null)
			{
				manager = _DtmBridge.DtmUserInterface;
			}
			if (manager != null)
			{
				manager.SendMessage(message);
			}
		}

		/// <summary>The base handles the initialisation message of the bus: a component not yet initialised takes the bridge.</summary>
		public virtual void ReceiveMessage(IGuiMessage message)
		{
			IGuiInitializeDataControlMessage initializeMessage = message as IGuiInitializeDataControlMessage;
			if (initializeMessage != null && !_IsInitialized && initializeMessage.DtmBridge != null)
			{
				Initialize(initializeMessage.DtmBridge);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && !_IsDisposed)
			{
				if (_InteractionManager != null && _RegisteredClient != null)
				{
					_InteractionManager.UnregisterClient(_RegisteredClient);
				}
				_InteractionManager = null;
				_RegisteredClient = null;
			}
			_IsDisposed = true;
			base.Dispose(disposing);
		}
	}
}
