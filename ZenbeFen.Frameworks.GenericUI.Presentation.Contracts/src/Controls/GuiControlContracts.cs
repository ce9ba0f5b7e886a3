/*
 * Declares the contracts of the user interface controls. IGuiControl is the base for every control
 * and gives name, enabled and visible state, click and change events, and disposal. Containers add
 * AddControl, and labels, picture boxes, buttons, tab pages and group boxes add their own text and
 * look. Toolbar items form a separate hierarchy under IGuiBarItem, with no disposal contract.
 * GuiBarItemCollection both stores a bar's items and acts as the factory for new items, so an
 * implementation only supplies the Create methods and CloneUnbound.
 */
using System;
using System.Collections;
using System.Drawing;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;

// GenericUI Presentation.Controls: the contracts of the controls the user interface is built from (008 has
// the WinForms controls); missing from folder 012, written from their users.
namespace ZenbeFen.Frameworks.GenericUI.Presentation.Controls
{
	/// <summary>
	/// Used both to create the toolbar help item and by the command factory's show-help command.
	/// </summary>
	public enum HelpOrigin
	{
		Gui,
		DTM,
		Device,
		Variable,
	}

	public enum GuiPictureBoxSizeMode
	{
		Normal,
		ActualSize,
		Stretch,
		CenterImage,
		Zoom,
	}

	/// <summary>
	/// Static is the only member, so it is also default(GuiBarBehaviour).
	/// </summary>
	public enum GuiBarBehaviour
	{
		Static,
	}

	/// <summary>Settings of the progress item of the status bar.</summary>
	public class GuiBarProgressItemSettings
	{
	}

	/// <summary>
	/// Through IDisposedProperty every control exposes IsDisposed, but IGuiControl itself declares
	/// no Disposed event.
	/// </summary>
	public interface IGuiControl : IDisposable, IDisposedProperty
	{
		string Name { get; set; }
		bool Enabled { get; set; }
		bool Visible { get; set; }
		event EventHandler Click;
		event EventHandler EnabledChanged;
		event EventHandler VisibleChanged;
	}

	public interface IGuiContainer : IGuiControl
	{
		void AddControl(IGuiControl control);
	}

	public interface IGuiLabel : IGuiControl
	{
		bool AutoSize { get; set; }
		string Text { get; set; }
		string ToolTip { get; set; }
		bool LinkEnabled { get; set; }
		event EventHandler LinkClicked;
		event EventHandler TextChanged;
	}

	public interface IGuiPictureBox : IGuiControl
	{
		Image Image { get; set; }
		GuiPictureBoxSizeMode SizeMode { get; set; }
		string AccessibleDescription { get; set; }
		string ToolTip { get; set; }
		bool DrawBorder { get; set; }
		/// <summary>
		/// Picture boxes, like IGuiTabControl, declare their own Disposed event, because the base
		/// control contract has none.
		/// </summary>
		event EventHandler Disposed;
	}

	public interface IGuiButton : IGuiControl
	{
		string Text { get; set; }
		string ToolTip { get; set; }
		bool AutoSize { get; set; }
		event EventHandler TextChanged;
	}
	public interface IGuiPanel : IGuiContainer { }
	public interface IGuiSplitter : IGuiControl { }
	public interface IGuiForm : IGuiContainer { }
	public interface IGuiTabPage : IGuiContainer
	{
		event EventHandler TextChanged;
	}
	public interface IGuiGroupBox : IGuiContainer
	{
		bool DrawBorder { get; set; }
		bool ShowCaption { get; set; }
		event EventHandler TextChanged;
	}
	public interface IGuiLayoutController { }
	public interface IDtmActionArea : IGuiControl { }
	public interface IDtmStatusBar : IGuiControl { }
	public interface IEddGraphControl : IGuiControl { }

	/// <summary>
	/// Bar items do not derive from IGuiControl: they have their own Name, Visible and Enabled, and
	/// only button items raise Click.
	/// </summary>
	public interface IGuiBarItem
	{
		string Name { get; set; }
		bool BeginGroup { get; set; }
		Image Glyph { get; set; }
		bool Visible { get; set; }
		bool Enabled { get; set; }
	}

	public interface IGuiBarButtonItem : IGuiBarItem
	{
		bool TextVisible { get; set; }
		string Tooltip { get; set; }
		event EventHandler Click;
	}

	public interface IGuiBarComboBoxItem : IGuiBarItem { }

	public interface IGuiBarControl : IGuiControl
	{
		GuiBarBehaviour BarBehaviour { get; }
		GuiBarItemCollection Items { get; }
	}

	/// <summary>
	/// The items of a bar control. The bar control's implementation (008) creates the items it shows;
	/// an unbound clone holds the same items and creates items for the same bar.
	/// </summary>
	public abstract class GuiBarItemCollection : IEnumerable
	{
		/// <summary>
		/// The list is private, so a subclass can change the contents only through the base Add,
		/// Insert and Remove. The indexer's cast holds because only IGuiBarItem values ever enter
		/// the list.
		/// </summary>
		private readonly ArrayList _Items = new ArrayList();

		public int Count
		{
			get { return _Items.Count; }
		}

		public IGuiBarItem this[int index]
		{
			// An index outside 0..Count-1 throws ArgumentOutOfRangeException from ArrayList.
			get { return (IGuiBarItem)_Items[index]; }
		}

		public bool Contains(IGuiBarItem item)
		{
			// ArrayList.Contains compares with Equals, which is reference identity unless an item
			// overrides it.
			return _Items.Contains(item);
		}

		/// <summary>
		/// An override that attaches the item to a bar must still call base.Add. Without it, Count,
		/// the indexer and enumeration never see the item.
		/// </summary>
		public virtual void Add(IGuiBarItem item)
		{
			// Duplicates are not checked, so adding one item twice stores it twice.
			_Items.Add(item);
		}

		public virtual void Insert(int index, IGuiBarItem item)
		{
			// Valid indices are 0..Count, where Count appends at the end. Any other index throws
			// ArgumentOutOfRangeException.
			_Items.Insert(index, item);
		}

		public virtual void Remove(IGuiBarItem item)
		{
			// Only the first occurrence is removed, and an item that is absent is ignored without
			// an exception.
			_Items.Remove(item);
		}

		public IEnumerator GetEnumerator()
		{
			// Enumerates a shallow copy, so a foreach loop may Add or Remove without an
			// InvalidOperationException. For example, items 1 and 2 are still both visited when
			// item 2 is removed during the loop, and an item added during the loop is not visited.
			return ((ArrayList)_Items.Clone()).GetEnumerator();
		}

		public abstract GuiBarItemCollection CloneUnbound();
		/// <summary>
		/// Each Create method returns a new item but does not add it; callers add it with Add or
		/// Insert.
		/// </summary>
		public abstract IDtmToolBarGotoHomeItem CreateDtmToolBarGotoHomeItem(IGuiInteractionClient source, string onlineFunctionId, string offlineFunctionId);
		public abstract IDtmToolBarToggleNavigationAreaVisibilityItem CreateDtmToolBarToggleNavigationAreaVisibilityItem();
		public abstract IDtmToolBarToggleIdentificationAreaVisibilityItem CreateDtmToolBarToggleIdentificationAreaVisibilityItem();
		public abstract IDtmToolBarToggleDisplayAreaImagesVisibilityItem CreateDtmToolBarToggleDisplayAreaImagesVisibilityItem();
		public abstract IDtmToolBarShowHelpItem CreateDtmToolBarShowHelpItem(HelpOrigin helpOrigin);
		public abstract IGuiBarComboBoxItem CreateEddComboBoxItem(string name, string parameterName);
		public abstract IGuiBarButtonItem CreateButtonItem(string name);
		public abstract IGuiBarButtonItem CreateButtonItemWithText(string name, string text);
	}

	public interface IEddMenuButton : IEddMenuControl, IGuiButton { }
	public interface IEddMenuPanel : IEddMenuControl, IGuiPanel, IEddMenuLayout { }
	public interface IEddMenuBarControl : IEddMenuControl, IGuiBarControl { }

	public interface IEddMenuTabPage : IEddMenuControl, IGuiTabPage
	{
		/// <summary>
		/// Settable, so the tab page's component link is assigned after the page exists.
		/// </summary>
		IEddPresentationComponent PresentationComponent { get; set; }
	}

	public interface IEddVariableUnknownValuePresenter : IEddVariableValueEditor { }
}

// The special toolbar items (the toolbar and identification area logics of 014 test for them by type).
namespace ZenbeFen.Frameworks.GenericUI.Presentation
{
	using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;

	/// <summary>
	/// These interfaces add no members to IGuiBarItem; they only let code recognise the items that
	/// the collection's Create methods return.
	/// </summary>
	public interface IDtmToolBarGotoHomeItem : IGuiBarItem { }
	public interface IDtmToolBarShowHelpItem : IGuiBarItem { }
	public interface IDtmToolBarToggleNavigationAreaVisibilityItem : IGuiBarItem { }
	public interface IDtmToolBarToggleIdentificationAreaVisibilityItem : IGuiBarItem { }
	public interface IDtmToolBarToggleDisplayAreaImagesVisibilityItem : IGuiBarItem { }
}
