/*
 * Data-free message built with no sender, so its meaning rests on its type alone.
 */
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages.Implementation;

namespace ZenbeFen.Frameworks.GenericUI.Logic.Messages
{
  public class GuiDtmToolBarAddItemsFromConfigurationMessage: GuiMessageBase
  {

    public GuiDtmToolBarAddItemsFromConfigurationMessage()
      : base()
    {
    }
  }
}
