/*
 * Message naming a menu and an access type, built without a sender, for adding toolbar items from
 * that menu.
 */
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages.Implementation;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;

namespace ZenbeFen.Frameworks.GenericUI.Logic.Messages
{
    public class GuiDtmToolBarAddItemsFromMenuMessage : GuiMessageBase
    {
        private readonly string _ToolBarMenuName;
        private readonly EddAccessType _ToolBarMenuAccessType;

        /// <summary>
        /// Neither argument is checked, so a null or empty menu name reaches the receiver
        /// unchanged.
        /// </summary>
        public GuiDtmToolBarAddItemsFromMenuMessage(string toolBarMenuName, EddAccessType toolBarMenuAccessType)
        {
            _ToolBarMenuName = toolBarMenuName;
            _ToolBarMenuAccessType = toolBarMenuAccessType;
        }

        public string ToolBarMenuName
        {
            get
            {
                return this._ToolBarMenuName;
            }
        }

        public EddAccessType ToolBarMenuAccessType
        {
            get
            {
                return this._ToolBarMenuAccessType;
            }
        }
    }
}
