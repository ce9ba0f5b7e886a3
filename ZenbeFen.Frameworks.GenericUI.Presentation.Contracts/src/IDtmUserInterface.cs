using System;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;

namespace ZenbeFen.Frameworks.GenericUI.Presentation
{
	/// <summary>
	/// Main DTM user interface interface. Use CreateDtmUserInterfaceBuilder to attach to DTM.
	/// </summary>
	/// <remarks>
	/// After attaching you should call InitialzeUserInerface to initialize layout.
	/// </remarks>
	public interface IDtmUserInterface:
		IGuiContainer,
		IDisposedProperty,
		IGuiInteractionManager
	{
		/// <summary>
		/// Initilizes user interface components.
		/// </summary>
		void InitializeUserInterface();

		DtmBridge.IDtmBridge GetDtmBridge();

		/// <summary>
		/// Notifies subscribers when the user interface has been initialized.
		/// </summary>
		event System.EventHandler UserInterfaceInitialized;

		/// <summary>
		/// Creates Dtm user interface builder which should be used to create this user interface.
		/// </summary>
		IDtmUserInterfaceBuilder CreateDtmUserInterfaceBuilder();

		/// <summary>
		/// Gets the root menu manager.
		/// </summary>
		IEddMenuManager DtmRootMenuManager
		{
			// Get-only root menu manager owned by the user interface; clients use it rather than
			// replacing it.
			get;
		}

		/// <summary>
		/// Gets Gui lock level to track if GUI is locked or not.
		/// </summary>
		int GuiLockLevel
		{
			// Counts nested locks: each BeginGuiLock adds one and each EndGuiLock removes one, so
			// two begins need two ends to reach zero.
			get;
		}

		/// <summary>
		/// Notifies subscribers when GuiLockLevel has been changed.
		/// </summary>
		event System.EventHandler GuiLockLevelChanged;

		/// <summary>
		/// Indicates that Gui State is loaded and the lock level is increred by one.
		/// </summary>
		void BeginGuiLock();

		/// <summary>
		/// Indicates that Gui State is unloaded and and the lock level is dicrered by one.
		/// </summary>
		void EndGuiLock();

		/// <summary>
		/// Gets samle content used during configuration of online protector.
		/// </summary>
		/// <returns>Sample content for online protector.</returns>
		System.Drawing.Image GetContentForOnlineProtector();

		/// <summary>
		/// Gets implementation of ISynchronizeInvoke2.
		/// </summary>
		ISynchronizeInvoke2 SynchronizeInvoke
		{
			// Used to marshal calls onto the user interface thread, as controls must be touched
			// from the thread that created them.
			get;
		}
	}

	/// <summary>
	/// Helper interface used to build and attach Dtm user interface.
	/// </summary>
	public interface IDtmUserInterfaceBuilder
	{
		/// <summary>
		/// Initializes user interface with specified dtm bridge.
		/// </summary>
		/// <param name="dtmBridge">Dtm bridge to create user interface for.</param>
		/// <remarks>
		/// Uses the default layout form information added to the configuration key (DtmConfiguration.UserInterface)
		/// see IConfigurationManager.
		/// </remarks>
		void InitializeUserInterface(DtmBridge.IDtmBridge dtmBridge);

		/// <summary>
		/// Initializes user interface with specified dtm bridge and user interface layout.
		/// </summary>
		/// <param name="dtmBridge">Dtm bridge to create user interface for.</param>
		/// <param name="userInterfaceLayout">Configuration sub-keyname to load the layout data from.</param>
		/// <remarks>
		/// Uses the dtm bridge creates clients layout form.
		/// </remarks>
		void InitializeUserInterface(DtmBridge.IDtmBridge dtmBridge, string userInterfaceLayout);
	}
}
