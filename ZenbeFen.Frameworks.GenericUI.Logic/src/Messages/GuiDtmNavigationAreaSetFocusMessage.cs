/*
 * Message without data that implements IGuiMessage directly; its Source is always null, so
 * receivers cannot tell who sent it.
 */
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;
using CoDIA.Infrastructure.DesignByContract;

namespace ZenbeFen.Frameworks.GenericUI.Logic.Messages
{
	#region Class: GuiDtmNavigationAreaSetFocusMessage
	public class GuiDtmNavigationAreaSetFocusMessage: IGuiMessage
	{
    #region Public Methods, Properties and Events

    
    public IGuiInteractionClient Source
    {
      get
      {
        return null;
      }
    }
        
    public GuiDtmNavigationAreaSetFocusMessage()
		{
		}

		#endregion
	}
	#endregion

}
