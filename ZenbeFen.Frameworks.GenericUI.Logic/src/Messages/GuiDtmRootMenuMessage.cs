using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages.Implementation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;

namespace ZenbeFen.Frameworks.GenericUI.Logic.Messages
{
	#region Class: GuiDtmRootMenuMessage

	/// <summary>
	/// Carries the DTM root menu item; unlike the add-tree message it allows null.
	/// </summary>
	public class GuiDtmRootMenuMessage: GuiMessageBase, IGuiDtmRootMenuMessage
	{		

	#region Public Methods, Properties and Events

		private readonly IEddManagedMenuItem  _RootMenuItem;

		/// <summary>
		/// Constructor
		/// <param name="rootMenuItem">Reference to the DTM root menu item.</param>
		/// </summary>
        public GuiDtmRootMenuMessage(IEddManagedMenuItem rootMenuItem)
        {
            _RootMenuItem = rootMenuItem;
        }

        /// <summary>
        /// This property provides the reference to the root menu item.
        /// </summary>
        public IEddManagedMenuItem RootMenuItem
        {
            get
            {
                return _RootMenuItem;
            }
        }

		#endregion
	}
	#endregion

}
