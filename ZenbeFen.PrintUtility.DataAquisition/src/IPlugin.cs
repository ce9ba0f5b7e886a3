using System.Drawing;
using ZenbeFen.Frameworks.GenericUI.GenericInterfaces.CustomControl.PluginEvents;

namespace ZenbeFen.Frameworks.GenericUI.GenericInterfaces.CustomControl
{
    /// <summary>
    /// A GenericUI plugin server (for example the "Browse Tree" part server) as the print utility
    /// reads from it: values of data objects by reference, translations and images.
    /// </summary>
    public interface IPlugin
    {
        /// <summary>
        /// Starts reading the given references (a data object name, optionally with a suffix such
        /// as ".Label" or ".Flags"); returns the request id. The values arrive through
        /// OnReadMultiple, not before the caller has confirmed the id with ConfirmID.
        /// </summary>
        int ReadMultiple(string[] references);

        /// <summary>The caller has stored the request id and is ready for the reply.</summary>
        void ConfirmID(int readRequestId);

        event OnReadMultipleHandler OnReadMultiple;

        /// <summary>The text in the current language; null where it cannot be translated.</summary>
        string GetTranslatedText(string resourceNamespace, string id, string uuid, string defaultText, object[] args);

        Bitmap GetImage(string resourceNamespace, string id);
    }
}

namespace ZenbeFen.Frameworks.GenericUI.GenericInterfaces.CustomControl.PluginEvents
{
    /// <summary>
    /// The reply to IPlugin.ReadMultiple: one value (a CoDIAValue) for each reference, in the order
    /// of the references.
    /// </summary>
    public delegate void OnReadMultipleHandler(int readRequestId, bool success, object[] values);
}
