/*
 * Declares the interfaces of presentation components, the objects that wrap one managed item in
 * the user interface. Every component joins the interaction-client role, the data-component role
 * (set up through Initialize with a DTM bridge) and disposal. It also carries a settable Parent
 * and layout-change events. Sizable, variable, method, static text and separator components extend
 * that base with their own parts. A menu manager selects a root menu by name and access type.
 */
using System;
using System.Drawing;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;

// Contracts of folder 012's namespace Presentation.Components that the folder lacks; written from their users.
namespace ZenbeFen.Frameworks.GenericUI.Presentation.Components
{
	/// <summary>
	/// IsDisposed is declared here next to IDisposable, so callers can test a component before
	/// touching it after disposal.
	/// </summary>
	public interface IEddPresentationComponent : IGuiInteractionClient, IGuiDataComponent, IDisposable
	{
		IEddManagedItem ManagedItem { get; }
		IEddPresentationComponent Parent { get; set; }
		void RequestLayoutChangedEvent();
		event EventHandler LayoutChanged;
		event EventHandler LayoutControllerChanged;
		void AssignLayoutController(IGuiLayoutController layoutController);
		bool IsDisposed { get; }
	}

	public interface IEddSizablePresentationComponent : IEddPresentationComponent
	{
		EddSize Size { get; }
		event EventHandler SizeChanged;
	}

	public interface IEddMenuManager
	{
		/// <summary>
		/// Takes the same pair of values that IDtmSettings exposes as RootMenu and RootMenuAccess.
		/// </summary>
		void SetRootMenuByName(string rootMenuName, EddAccessType accessType);
		IEddManagedMenuItem RootMenuItem { get; }
		bool DisplayVariablesInNavigationArea { get; }
	}

	/// <summary>
	/// Adds no members, so an implementer owes only the union of IGuiDataControl and
	/// IGuiInteractionClient.
	/// </summary>
	public interface IDtmNavigationAreaBase : IGuiDataControl, IGuiInteractionClient
	{
	}

	public interface IEddVariablePresentationComponent : IEddEntityPresentationComponent
	{
		IGuiLabel Label { get; }
		IGuiPictureBox StatusIcon { get; }
		IGuiPictureBox SourceIcon { get; }
		IEddVariableValueEditor Editor { get; }
		IGuiLabel Unit { get; }
	}

	public interface IEddMethodPresentationComponent : IEddEntityPresentationComponent
	{
		IEddMethodButton Button { get; }
	}

	public interface IEddStaticTextPresentationComponent : IEddPresentationComponent
	{
		IEddStaticText StaticText { get; }
	}

	public interface IEddSeparatorPresentationComponent : IEddPresentationComponent
	{
		bool IsRowBreak { get; }
	}
}
