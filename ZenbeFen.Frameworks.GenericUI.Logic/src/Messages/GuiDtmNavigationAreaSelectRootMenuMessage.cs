/*
 * Message asking the navigation area to select its root menu; unlike most messages here it
 * implements the interface directly instead of deriving from GuiMessageBase, so it keeps its own
 * source. Its OtherMenuSelected flag starts false and, having a public setter, can be changed
 * after construction by whoever holds the message.
 */
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages.Implementation;

namespace ZenbeFen.Frameworks.GenericUI.Logic.Messages
{
    #region Class: GuiDtmNavigationAreaSelectRootMenuMessage

    public class GuiDtmNavigationAreaSelectRootMenuMessage : IGuiDtmNavigationAreaSelectRootMenuMessage
    {

        #region Public Methods, Properties and Events

        private IGuiInteractionClient _source;
        private bool _OtherMenuSelected;

        /// <summary>
        /// Constructor
        /// <param name="source">The instance of the component that is responsible for sending the message.</param>
        /// </summary>
        public GuiDtmNavigationAreaSelectRootMenuMessage(IGuiInteractionClient source)
        {
            _source = source;
            _OtherMenuSelected = false;
        }

        /// <summary>
        /// Returns the sender given to the constructor, which is not checked and may be null.
        /// </summary>
        public IGuiInteractionClient Source
        {
            get
            {
                return _source;
            }
        }

        public bool OtherMenuSelected
        {
            get
            {
                return _OtherMenuSelected;
            }
            set
            {
                _OtherMenuSelected = value;
            }
        }
        #endregion
    }
    #endregion

}
