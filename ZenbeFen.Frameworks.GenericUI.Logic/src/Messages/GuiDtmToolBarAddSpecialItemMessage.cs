/*
 * Message carrying a type and optional string arguments for a special toolbar item; the type is
 * required.
 */
using System;
using CoDIA.Infrastructure.DesignByContract;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages.Implementation;

namespace ZenbeFen.Frameworks.GenericUI.Logic.Messages
{
  public class GuiDtmToolBarAddSpecialItemMessage: GuiMessageBase
  {

    private readonly Type _SpecialItemType;
    private readonly string[] _Arguments;

    /// <summary>
    /// Casting null to string[] makes the params call pass a null array rather than an empty one,
    /// so Arguments is null here.
    /// </summary>
    public GuiDtmToolBarAddSpecialItemMessage(Type specialItemType) : this(specialItemType, (string[])null)
    {
    }

    /// <summary>
    /// An array passed directly is kept by reference, so later edits to the caller's array show
    /// through Arguments.
    /// </summary>
    public GuiDtmToolBarAddSpecialItemMessage(Type specialItemType, params string[] arguments)
    {
      DbC.RequireParameterNotNull(this, specialItemType);

      _SpecialItemType = specialItemType;
      _Arguments = arguments;
    }

    public Type SpecialItemType
    {
      get
      {
        return _SpecialItemType;
      }
    }

    public string[] Arguments
    {
      get
      {
        return _Arguments;
      }
    }
  }
}
