using System;

namespace ZenbeFen.Components.CoDIAbased.RENVENIA.AboutBoxDialog.EnvironmentInformation
{
  /// <summary>
  /// Contains all supported output formats of the environment information
  /// </summary>
  internal enum OutputFormat
  {
    /// <summary>
    /// Environment information is output as plain text
    /// </summary>
    PlainText = 0,

    /// <summary>
    /// Environment information is output as XML
    /// </summary>
    XML
  }
}
