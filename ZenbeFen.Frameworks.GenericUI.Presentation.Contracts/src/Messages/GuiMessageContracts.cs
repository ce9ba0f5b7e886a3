/*
 * Declares the messages that user interface parts exchange. Every message exposes the client that
 * sent it as Source, and GuiMessageBase stores that client once at construction. The specific
 * messages carry payloads for the identification, navigation, display, toolbar and status bar
 * areas. A few expose setters (OtherMenuSelected, the Items of a get-items message,
 * ImagesVisibile), so those values can be filled in after the message is built. IGuiDataComponent
 * is also declared here, the initialise-with-bridge contract that data controls and presentation
 * components share.
 */
using System;
using System.Drawing;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;

// GenericUI Presentation.Messages: the messages the parts of the user interface send each other over the
// interaction manager (014 holds the message classes); missing from folder 012, written from their users.
namespace ZenbeFen.Frameworks.GenericUI.Presentation.Messages
{
	/// <summary>
	/// UNKNOWN is first, so an unset eReason equals UNKNOWN.
	/// </summary>
	public enum eReason
	{
		UNKNOWN,
		Other,
		RootMenuExist,
		SwitchedOn,
		WizardNotRunning,
		CreateInstance,
		RuleResult,
	}

	public interface IGuiMessage
	{
		IGuiInteractionClient Source { get; }
	}

	/// <summary>A part of the user interface that works with the DTM bridge once it is initialised.</summary>
	public interface IGuiDataComponent
	{
		IDtmBridge DtmBridge { get; }
		void Initialize(IDtmBridge dtmBridge);
		bool IsInitialized { get; }
		event EventHandler Initialized;
	}

	/// <summary>
	/// Carries the bridge that a receiver passes to IGuiDataComponent.Initialize.
	/// </summary>
	public interface IGuiInitializeDataControlMessage : IGuiMessage { IDtmBridge DtmBridge { get; } }
	public interface IGuiDtmIdentificationAreaToggleVisibilityMessage : IGuiMessage { bool Visible { get; } }

	public interface IGuiDtmIdentificationAreaUpdateContentMessage : IGuiMessage
	{
		string IdentificationAreaMenuName { get; }
		EddAccessType IdentificationAreaMenuAccessType { get; }
	}

	public interface IGuiDtmIdentificationAreaCustomUpdateContentMessage : IGuiMessage
	{
		Image LogoLeftSide { get; }
		Image LogoRightSide { get; }
		IEddManagedMenuItem Content { get; }
	}

	public interface IGuiDtmNavigationAreaAddNavigationTreeMessage : IGuiMessage
	{
		IEddManagedMenuItem RootMenuItem { get; }
		bool SelectTree { get; }
		Image TreeIcon { get; }
		string TreeCaption { get; }
	}

	public interface IGuiDtmNavigationAreaSelectRootMenuMessage : IGuiMessage { bool OtherMenuSelected { get; set; } }

	public interface IGuiDtmNavigationAreaSelectedItemMessage : IGuiMessage
	{
		IDtmNavigationTree SelectedNavigationTree { get; }
		IEddManagedItem SelectedItem { get; }
	}

	public interface IGuiDtmNavigationAreaToggleVisibilityMessage : IGuiMessage
	{
		bool NavigationAreaVisible { get; }
		eReason Reason { get; }
	}

	/// <summary>
	/// The selection is an int here, whereas the other selection messages carry an IEddManagedItem.
	/// </summary>
	public interface IGuiDtmNavigationDisplaySynchronizeMessage : IGuiMessage { int SelectedItem { get; } }
	/// <summary>
	/// Neither subinterface adds members, so menu and variable synchronisation differ only by type.
	/// </summary>
	public interface IGuiDtmNavigationDisplaySynchronizeMenuMessage : IGuiDtmNavigationDisplaySynchronizeMessage { }
	public interface IGuiDtmNavigationDisplaySynchronizeVariableMessage : IGuiDtmNavigationDisplaySynchronizeMessage { }
	public interface IGuiDtmRootMenuMessage : IGuiMessage { IEddManagedMenuItem RootMenuItem { get; } }
	public interface IGuiDtmStatusBarShowProgressMessage : IGuiMessage { GuiBarProgressItemSettings Settings { get; } }
	public interface IGuiDtmTabbedNavigationAreaSelectedItemMessage : IGuiMessage { IEddManagedItem SelectedItem { get; } }
	/// <summary>
	/// Only the get-items message has a settable collection; the add-items message is read-only.
	/// </summary>
	public interface IGuiDtmToolBarAddItemsMessage : IGuiMessage { GuiBarItemCollection Items { get; } }
	public interface IGuiDtmToolBarGetItemsMessage : IGuiMessage { GuiBarItemCollection Items { get; set; } }
	/// <summary>
	/// Removal names the items as a plain array, not as a GuiBarItemCollection.
	/// </summary>
	public interface IGuiDtmToolBarRemoveItemsMessage : IGuiMessage { IGuiBarItem[] Items { get; } }
	public interface IGuiDtmDisplayAreaGetImagesVisibilityMessage : IGuiMessage { bool ImagesVisibile { get; set; } }
	public interface IGuiDtmDisplayAreaToggleImagesVisibilityMessage : IGuiMessage { bool Visible { get; } }
	public interface IGuiDtmDisplayAreaSelectRootMenuMessage : IGuiMessage { }
}

namespace ZenbeFen.Frameworks.GenericUI.Presentation.Messages.Implementation
{
	/// <summary>Base of the GUI messages: the client that sent it, if any.</summary>
	public abstract class GuiMessageBase : IGuiMessage
	{
		/// <summary>
		/// Readonly and null when the parameterless constructor was used, so readers of Source must
		/// allow null.
		/// </summary>
		private readonly IGuiInteractionClient _Source;

		protected GuiMessageBase() : this(null) { }

		protected GuiMessageBase(IGuiInteractionClient source)
		{
			_Source = source;
		}

		public IGuiInteractionClient Source
		{
			get { return _Source; }
		}
	}
}
