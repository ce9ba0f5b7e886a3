using System;
using System.Runtime.InteropServices;

namespace ZenbeFen.Components.CoDIAbased.RENVENIA.AboutBoxDialog.UserInterface
{
  /// <summary>
  /// Contains the port aliases of the AboutBoxDialog
  /// </summary>
  [StructLayout(LayoutKind.Sequential,
                Pack         = 1,
                Size         = 1)]
  internal struct PortAlias
  {
    #region Public constants

    /// <summary>
    /// Provides the PortAlias identifying our BO data access port
    /// </summary>
    public const String BODataAccessPort = "GuiBODataPort";
    
    /// <summary>
    /// Provides the PortAlias identifying our DM data access port
    /// </summary>
    public const String DMDataAccessPort = "GuiDMDataPort";

    /// <summary>
    /// Provides the PortAlias identifying our messaging port
    /// </summary>
    public const String MessagingPort = "MessagingPort";

    /// <summary>
    /// Provides the PortAlias identifying our function execution port
    /// </summary>
    public const String FunctionExecutionPort = "FunctionExecutionPort";

    #endregion
  }
}
