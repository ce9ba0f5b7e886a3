/*
 * Maps each Id to a localized string (a resource key plus default English text) and resolves it
 * through a caller-supplied resource manager. The lookup indexes the static table by the numeric
 * value of Id. The Id enum, the array size and the static constructor's assignments must therefore
 * be kept in step.
 */
using CoDIA.Infrastructure.Localization;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.BO.Resources
{
    /// <summary>
    /// The module's texts (messages, progress labels, placeholder values), each a localized string
    /// with its default text; the table is filled once by the static constructor.
    /// </summary>
    internal class LocalizableStrings
    {
        /// <summary>
        /// The members' order gives their numeric values, 0 to 8, which are the indexes into
        /// _Strings. A new member needs a matching entry in the static constructor and a larger
        /// array; otherwise the lookup throws or returns null.
        /// </summary>
        public enum Id
        {
            CaptionErrorMessage,
            CaptionErrorMessage_ComparisonAborted,
            ErrorMessage_AbortFileMissmatch,
            ErrorMessage_AbortHandleError,
            ErrorMessage_InternalError,
            LabelProgressOf,
            LabelProgressStep,
            String_NotDefined,
            String_NotValid
        }

        /// <summary>
        /// The resource namespace passed to every entry built in the static constructor.
        /// </summary>
        private const string ResourceNamespace = "Resources.DatasetComparisonBO.Resources.Strings";

        /// <summary>
        /// Nine entries, one per Id, indexed by (int)Id, and filled only by the static constructor.
        /// </summary>
        private static readonly LocalizedString[] _Strings;

        /// <summary>
        /// Private so the class is used only through its static members.
        /// </summary>
        private LocalizableStrings()
        {
        }

        public static string GetString(IResourceManager resManager, Id id)
        {
            // Text in the resource manager's current language, falling back to the entry's default
            // text as far as the manager supports it.
            return resManager.GetString(_Strings[(int)id]);
        }

        public static LocalizedString GetLocalizedString(IResourceManager resManager, Id id)
        {
            // Returns the table entry itself, without resolving it; the resource manager argument
            // is not read here.
            return _Strings[(int)id];
        }

        static LocalizableStrings()
        {
            // The size must equal the number of Id members (9 at present).
            _Strings = new LocalizedString[9];
            // Each entry takes, in order: the namespace, the resource key (equal to the Id name),
            // an identifier string, the default text and a description for translators.
            _Strings[(int)Id.CaptionErrorMessage] = new LocalizedString(ResourceNamespace, "CaptionErrorMessage", "d16e20e6-0af1-5afa-ae0a-ddad2fbc1024", "Dataset comparison error", "Text of the dataset comparison module");
            _Strings[(int)Id.CaptionErrorMessage_ComparisonAborted] = new LocalizedString(ResourceNamespace, "CaptionErrorMessage_ComparisonAborted", "430ebb99-f290-5b41-b723-1ffbc741ba28", "Dataset comparison aborted", "Text of the dataset comparison module");
            _Strings[(int)Id.ErrorMessage_AbortFileMissmatch] = new LocalizedString(ResourceNamespace, "ErrorMessage_AbortFileMissmatch", "57d45d96-cd41-5126-965c-00a69b6af8f6", "The file does not belong to this device or is not a full dataset; the comparison is aborted.", "Text of the dataset comparison module");
            _Strings[(int)Id.ErrorMessage_AbortHandleError] = new LocalizedString(ResourceNamespace, "ErrorMessage_AbortHandleError", "58446c3d-c0bd-5341-9b7f-2b304a892e1c", "The comparison to cancel is unknown.", "Text of the dataset comparison module");
            _Strings[(int)Id.ErrorMessage_InternalError] = new LocalizedString(ResourceNamespace, "ErrorMessage_InternalError", "c9d9bc08-1f8b-5484-931c-688b1273e1ae", "The comparison could not be started: internal error.", "Text of the dataset comparison module");
            _Strings[(int)Id.LabelProgressOf] = new LocalizedString(ResourceNamespace, "LabelProgressOf", "7ba69678-74e4-5d1a-95df-93001dd50b80", "of", "Text of the dataset comparison module");
            _Strings[(int)Id.LabelProgressStep] = new LocalizedString(ResourceNamespace, "LabelProgressStep", "c090edcf-ea5b-5fea-9788-304406c4b41c", "Step", "Text of the dataset comparison module");
            _Strings[(int)Id.String_NotDefined] = new LocalizedString(ResourceNamespace, "String_NotDefined", "984d8a5a-6a1a-50e4-ad1e-151023000811", "not defined", "Text of the dataset comparison module");
            _Strings[(int)Id.String_NotValid] = new LocalizedString(ResourceNamespace, "String_NotValid", "80b5ff5f-b923-5971-a47a-e63515d35655", "not valid", "Text of the dataset comparison module");
        }
    }
}
