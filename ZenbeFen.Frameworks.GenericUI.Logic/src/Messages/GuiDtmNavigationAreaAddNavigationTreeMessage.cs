using System.Drawing;
using CoDIA.Infrastructure.DesignByContract;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages.Implementation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;

namespace ZenbeFen.Frameworks.GenericUI.Logic.Messages
{
	#region Class: GuiDtmNavigationAreaAddNavigationTreeMessage

	/// <summary>
	/// Message that asks the navigation area to add a tree built from the container of a root menu
	/// item.
	/// </summary>
	public class GuiDtmNavigationAreaAddNavigationTreeMessage: GuiMessageBase, IGuiDtmNavigationAreaAddNavigationTreeMessage
	{

		#region Public Methods, Properties and Events

		private readonly IEddManagedMenuItem _RootMenuItem;
		private readonly bool _SelectTree;
		private readonly Image _TreeIcon;
		private readonly string _TreeCaption;


		/// <summary>
		/// Constructor
		/// <param name="source">The instance of the component that is responsible for sending the message.</param>
		/// <param name="rootMenuItem">Reference to the root menu item whose container is used to populate the navigation tree.</param>
		/// <param name="selectTree">Instructs the recipient whether to select the navigation tree or not.</param>
		/// <param name="treeIcon">Image to be displayed as the tree's icon inside the tree's tab item if within a tabbed container, null otherwise.</param>
		/// <param name="treeCaption">Text to be displayed as the tree's caption inside the tree's tab item if within a tabbed container, null otherwise.</param>
		/// </summary>
		public GuiDtmNavigationAreaAddNavigationTreeMessage(IGuiInteractionClient source, IEddManagedMenuItem rootMenuItem, bool selectTree, Image treeIcon, string treeCaption) : base(source)
		{
			// The root menu item is the only required argument, because the tree is filled from
			// it; the icon and caption may be null when the tree is not shown inside a tabbed
			// container.
			DbC.RequireParameterNotNull(this,  rootMenuItem);

			_RootMenuItem = rootMenuItem;
			_SelectTree = selectTree;
			_TreeIcon = treeIcon;
			_TreeCaption = treeCaption;
		}
		
		/// <summary>
		/// Constructor, without client of Gui Interaction as source
		/// <param name="rootMenuItem">Reference to the root menu item whose container is used to populate the navigation tree.</param>
		/// <param name="selectTree">Instructs the recipient whether to select the navigation tree or not.</param>
		/// <param name="treeIcon">Image to be displayed as the tree's icon inside the tree's tab item if within a tabbed container, null otherwise.</param>
		/// <param name="treeCaption">Text to be displayed as the tree's caption inside the tree's tab item if within a tabbed container, null otherwise.</param>
		/// </summary>
		public GuiDtmNavigationAreaAddNavigationTreeMessage(IEddManagedMenuItem rootMenuItem, bool selectTree, Image treeIcon, string treeCaption)
		{
			// Same check as the constructor with a source, so a message without a root item can
			// never be created either way.
			DbC.RequireParameterNotNull(this,  rootMenuItem);
			_RootMenuItem = rootMenuItem;
			_SelectTree = selectTree;
			_TreeIcon = treeIcon;
			_TreeCaption = treeCaption;
		}

		/// <summary>
		/// This property provides the reference to the root menu item whose container is used to populate the navigation tree.
		/// </summary>
		public IEddManagedMenuItem RootMenuItem
		{
			get
			{
				return this._RootMenuItem;
			}
		}

		/// <summary>
		/// This property provides the flag if the navigation tree should be selected.
		/// </summary>
		public bool SelectTree
		{
			get
			{
				return this._SelectTree;
			}
		}

		/// <summary>
		/// This property provides the reference to the image that represents the navigation tree.
		/// </summary>
		public Image TreeIcon
		{
			get
			{
				return this._TreeIcon;
			}
		}

		/// <summary>
		/// This property provides the text that represents the tree.
		/// </summary>
		public string TreeCaption
		{
			get
			{
				return this._TreeCaption;
			}
		}


		#endregion

	}

	#endregion

}
