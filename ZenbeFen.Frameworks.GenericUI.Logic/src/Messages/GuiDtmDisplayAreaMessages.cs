using System.Collections;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages.Implementation;

// The display area's messages that are missing from the folder (written from their senders and receivers in
// 014 and 008).
namespace ZenbeFen.Frameworks.GenericUI.Logic.Messages
{
	/// <summary>Opens the menu path given by names (the first name is a menu of the current root).</summary>
	public class GuiDtmDisplayAreaOpenMenuMessage : GuiMessageBase
	{
		private readonly ArrayList _Menus;

		public GuiDtmDisplayAreaOpenMenuMessage(ArrayList menus)
		{
			_Menus = menus;
		}

		public ArrayList Menus
		{
			get { return _Menus; }
		}
	}

	/// <summary>Asks the display area for the menu it shows and its selected tab; the display area fills them in.</summary>
	public class GuiDtmDisplayAreaGetCurrentMenuMessage : GuiMessageBase
	{
		public IEddManagedMenuItem CurrentMenu { get; set; }

		public IEddManagedMenuItem SelectedTab { get; set; }
	}

	/// <summary>Asks the display area to select the first parameter it shows.</summary>
	public class GuiDtmDisplayAreaSelectFirstParameter : GuiMessageBase
	{
	}

	/// <summary>Asks the display area whether images are shown; the display area fills the answer in.</summary>
	public class GuiDtmDisplayAreaGetImagesVisibilityMessage : GuiMessageBase, IGuiDtmDisplayAreaGetImagesVisibilityMessage
	{
		public GuiDtmDisplayAreaGetImagesVisibilityMessage(IGuiInteractionClient source) : base(source)
		{
			ImagesVisibile = true;
		}

		public bool ImagesVisibile { get; set; }
	}

	/// <summary>Shows or hides the display area's images (the toolbar's toggle).</summary>
	public class GuiDtmDisplayAreaToggleImagesVisibilityMessage : GuiMessageBase, IGuiDtmDisplayAreaToggleImagesVisibilityMessage
	{
		public GuiDtmDisplayAreaToggleImagesVisibilityMessage(IGuiInteractionClient source, bool visible) : base(source)
		{
			Visible = visible;
		}

		public bool Visible { get; private set; }
	}

	/// <summary>Asks the display area to show its root menu again (home button).</summary>
	public class GuiDtmDisplayAreaSelectRootMenuMessage : GuiMessageBase, IGuiDtmDisplayAreaSelectRootMenuMessage
	{
		public GuiDtmDisplayAreaSelectRootMenuMessage(IGuiInteractionClient source) : base(source)
		{
		}
	}

	/// <summary>Synchronises the navigation with an item given by its id path (the item first, the root last).</summary>
	public class GuiDtmDisplayNavigationSynchronizeVariableMessage : GuiMessageBase
	{
		private readonly int[] _SelectedItemIdPath;

		public GuiDtmDisplayNavigationSynchronizeVariableMessage(IGuiInteractionClient source, int[] selectedItemIdPath) : base(source)
		{
			_SelectedItemIdPath = selectedItemIdPath;
		}

		public int[] SelectedItemIdPath
		{
			get { return _SelectedItemIdPath; }
		}
	}

	/// <summary>Asks the navigation area for its root menu; the navigation area fills it in.</summary>
	public class GuiDtmGetRootMenuMessage : GuiMessageBase
	{
		public IEddManagedMenuItem RootMenuItem { get; set; }
	}

	/// <summary>Shows a form embedded in the display area.</summary>
	public class GuiDtmShowEmbeddedFormMessage : GuiMessageBase
	{
		public GuiDtmShowEmbeddedFormMessage(IGuiInteractionClient source, object embeddedForm, bool modal, object locationContext, System.Drawing.Point desiredLocation)
			: base(source)
		{
			EmbeddedForm = embeddedForm;
			Modal = modal;
			LocationContext = locationContext;
			DesiredLocation = desiredLocation;
		}

		public object EmbeddedForm { get; private set; }
		public bool Modal { get; private set; }
		public object LocationContext { get; private set; }
		public System.Drawing.Point DesiredLocation { get; private set; }
	}

	/// <summary>Tells the display area that the column sizes of a tab page changed.</summary>
	public class EddColumnSizeChangedMessage : GuiMessageBase
	{
		public EddColumnSizeChangedMessage(IGuiInteractionClient source, IEddMenuTabPage selectedTabPage) : base(source)
		{
			SelectedTabPage = selectedTabPage;
		}

		public IEddMenuTabPage SelectedTabPage { get; private set; }
	}

	/// <summary>Asks the user interface to show a help file at a context.</summary>
	public class GuiDtmShowHelpMessage : GuiMessageBase
	{
		public GuiDtmShowHelpMessage(IGuiInteractionClient source, string helpFilePath, string helpContext) : base(source)
		{
			HelpFilePath = helpFilePath;
			HelpContext = helpContext;
		}

		public string HelpFilePath { get; private set; }
		public string HelpContext { get; private set; }
	}
}
