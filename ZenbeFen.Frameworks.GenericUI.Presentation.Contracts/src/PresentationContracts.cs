/*
 * Declares more control contracts: data controls, which are controls that also initialise from a
 * DTM bridge, tab controls with a page navigator, and the menu presentation component. That
 * component holds its menu control, child presentation elements, column count and a settable
 * parent layout container.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;

// Contracts of folder 012's namespace Presentation that the folder lacks; written from their users.
namespace ZenbeFen.Frameworks.GenericUI.Presentation
{
	public interface IGuiDataControl : IGuiControl, IGuiDataComponent
	{
	}

	public interface IEddChartControl : IGuiControl { }
	public interface IEddGridControl : IGuiControl { }
	public interface IEddEditDisplayButton : IGuiButton { }

	/// <summary>
	/// Selection can be changed either with the SelectedTab setter or by index with SelectTab.
	/// </summary>
	public interface IGuiTabControl : IGuiContainer
	{
		bool TabHeaderVisible { get; set; }
		IGuiTabPage SelectedTab { get; set; }
		int TabCount { get; }
		IGuiTabPage GetTabPage(int index);
		void SelectTab(int index);
		event EventHandler Disposed;
	}

	public interface IGuiTabControlPagesNavigator : IGuiControl
	{
		void Initialize(IDtmBridge dtmBridge);
		void Bind(IGuiTabControl tabControl);
		void JumpToFirstPage();
	}

	public interface IEddMenuPresentationComponent : IEddEntityPresentationComponent
	{
		IEddMenuControl MenuControl { get; }
		IEddPresentationComponent[] PresentationElements { get; }
		bool UseLabelOverEditorLayout { get; }
		bool CanRenderButtonsOnDisplayArea { get; }
		/// <summary>
		/// One of only two settable members here, so rendering of the child elements can be
		/// switched by the holder.
		/// </summary>
		bool CanRenredPresentationElements { get; set; }
		int ColumnCount { get; }
		/// <summary>
		/// Settable, so nesting of menu layouts is assigned from outside.
		/// </summary>
		IEddMenuLayout ParentLayoutContainer { get; set; }
	}
}
