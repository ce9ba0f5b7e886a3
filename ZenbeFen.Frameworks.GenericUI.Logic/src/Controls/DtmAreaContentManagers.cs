/*
 * Two menu managers and an area logic supply content to parts of the user interface. The
 * identification manager shows its root menu as the content item and keeps two logos. The toolbar
 * manager turns each new root menu into toolbar buttons. The action area logic holds the button
 * array its control shows. Each raises its own change events, and a root change raises the base
 * RootMenuItemChanged before the subclass reacts.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ZenbeFen.Frameworks.GenericUI.Logic.Components;
using ZenbeFen.Frameworks.GenericUI.Logic.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;

// The content managers and the action area logic that the area logics and 008 use (missing from the folder;
// written from their users).
namespace ZenbeFen.Frameworks.GenericUI.Logic.Controls
{
	/// <summary>The menu shown in the identification area, and its logos.</summary>
	public class DtmIdentificationAreaContentManager : EddMenuManager
	{
		private Image _LogoLeftSide;
		private Image _LogoRightSide;

		public event EventHandler ContentItemChanged;
		public event EventHandler LogoLeftSideChanged;
		public event EventHandler LogoRightSideChanged;

		public IEddManagedMenuItem ContentItem
		{
			get { return RootMenuItem; }
		}

		public Image LogoLeftSide
		{
			get { return _LogoLeftSide; }
			// The event fires on every assignment, even when the same image is set again.
			set { _LogoLeftSide = value; Raise(LogoLeftSideChanged); }
		}

		public Image LogoRightSide
		{
			get { return _LogoRightSide; }
			set { _LogoRightSide = value; Raise(LogoRightSideChanged); }
		}

		/// <summary>
		/// The base event is raised first, so listeners of RootMenuItemChanged hear of the new root
		/// before ContentItemChanged fires.
		/// </summary>
		protected override void OnRootMenuItemChanged()
		{
			base.OnRootMenuItemChanged();
			Raise(ContentItemChanged);
		}

		private void Raise(EventHandler handler)
		{
			if (handler != null) handler(this, EventArgs.Empty);
		}
	}

	/// <summary>Puts the methods of a menu on the toolbar as buttons (labelled by the method) that run the method.</summary>
	public class DtmToolBarContentManager : EddMenuManager
	{
		private readonly DtmToolBarLogic _ToolBar;
		private readonly List<IGuiBarButtonItem> _Buttons = new List<IGuiBarButtonItem>();

		public DtmToolBarContentManager(DtmToolBarLogic toolBar)
		{
			_ToolBar = toolBar;
		}

		protected override void OnRootMenuItemChanged()
		{
			base.OnRootMenuItemChanged();
			// The buttons of the previous root are removed before new ones are built, so a menu
			// switch leaves no buttons of the old menu.
			RemoveButtons();
			if (RootMenuItem == null) return;
			foreach (IEddManagedItem item in RootMenuItem.ChildItems)
			{
				EddManagedMethodItem methodItem = item as EddManagedMethodItem;
				// Children that are not methods, or whose method entity is null, get no button.
				// For example, a root with a menu, a variable and two methods yields two buttons.
				if (methodItem == null || methodItem.Entity == null) continue;
				EddMethod method = methodItem.Entity;
				IGuiBarButtonItem button = _ToolBar.Items.CreateButtonItemWithText(method.EntityName, method.Label);
				// Each loop pass declares its own method local, so each button runs the method it
				// was created for.
				button.Click += delegate { method.Execute(); };
				_ToolBar.Items.Add(button);
				_Buttons.Add(button);
			}
		}

		private void RemoveButtons()
		{
			foreach (IGuiBarButtonItem button in _Buttons)
			{
				// Only buttons still on the toolbar are removed; the list is cleared either way.
				if (_ToolBar.Items.Contains(button)) _ToolBar.Items.Remove(button);
			}
			_Buttons.Clear();
		}

		protected override void Dispose(bool disposing)
		{
			// Once the toolbar is disposed its items are not touched, and the button list is left
			// as it is.
			if (disposing && !_ToolBar.IsDisposed) RemoveButtons();
			base.Dispose(disposing);
		}
	}

	/// <summary>The logic of the action area (008's DtmActionArea): the buttons it shows.</summary>
	public class DtmActionAreaLogic : GuiInteractiveDataComponent
	{
		private readonly IDtmActionArea _Control;
		private IGuiButton[] _ActionButtons = new IGuiButton[0];

		public DtmActionAreaLogic(IDtmActionArea control)
		{
			_Control = control;
		}

		protected override IGuiInteractionClient InteractionClient
		{
			// Messages go to the control when it is an interaction client, otherwise to this
			// logic.
			get { return _Control as IGuiInteractionClient ?? this; }
		}

		public event EventHandler ActionButtonsChanged;

		public IGuiButton[] ActionButtons
		{
			get { return _ActionButtons; }
			set
			{
				// Null is stored as an empty array, so readers of ActionButtons never get null.
				_ActionButtons = value ?? new IGuiButton[0];
				EventHandler handler = ActionButtonsChanged;
				if (handler != null) handler(this, EventArgs.Empty);
			}
		}
	}
}
