/*
 * Holds the screen's texts as static LocalizedString fields, built once when the class is first
 * used. Each entry passes the shared resource namespace, a key equal to its field name, its own
 * identifier string, an English default text and the same description.
 */
using CoDIA.Infrastructure.Localization;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.GUI.Resources
{
    /// <summary>
    /// The comparison screen's texts, each a localized string with its default text.
    /// </summary>
    internal static class Strings
    {
        /// <summary>
        /// One namespace for every entry; the keys below tell the texts apart inside it.
        /// </summary>
        private const string ResourceNamespace = "Resources.DatasetComparisonGUI.Resources.Strings";

        /// <summary>
        /// The second argument is the key and must stay equal to the field name, as in every entry
        /// below.
        /// </summary>
        internal static readonly LocalizedString ButtonCancel = new LocalizedString(ResourceNamespace, "ButtonCancel", "2d0512ee-88b2-5617-8a7a-d3cb1b01094e", "Cancel", "Text of the dataset comparison screen");
        internal static readonly LocalizedString CompareButton = new LocalizedString(ResourceNamespace, "CompareButton", "267c8dbe-1c3b-5198-a2d1-03b7ff02e09a", "Compare", "Text of the dataset comparison screen");
        /// <summary>
        /// The next four entries give the choices of what to compare: offline dataset, online
        /// dataset or file, two at a time.
        /// </summary>
        internal static readonly LocalizedString CompareOfflineFile = new LocalizedString(ResourceNamespace, "CompareOfflineFile", "dc0af5de-64cd-5d0b-a4b0-941d66526f45", "Offline dataset with file", "Text of the dataset comparison screen");
        internal static readonly LocalizedString CompareOfflineOnline = new LocalizedString(ResourceNamespace, "CompareOfflineOnline", "02fff88c-5b08-5720-be3c-9f4a3e7f971a", "Offline dataset with online dataset", "Text of the dataset comparison screen");
        internal static readonly LocalizedString CompareOnlineFile = new LocalizedString(ResourceNamespace, "CompareOnlineFile", "1143abb5-d8fa-5e1d-a667-9ea36d86545c", "Online dataset with file", "Text of the dataset comparison screen");
        internal static readonly LocalizedString CompareTwoFiles = new LocalizedString(ResourceNamespace, "CompareTwoFiles", "c5f5e057-88a4-56e1-b2a8-88252a0321e1", "File with file", "Text of the dataset comparison screen");
        /// <summary>
        /// The five header labels end with a colon, since a value is shown after them.
        /// </summary>
        internal static readonly LocalizedString HeaderLabelDeviceName = new LocalizedString(ResourceNamespace, "HeaderLabelDeviceName", "d3825699-4972-51f7-a00f-608966248b67", "Device name:", "Text of the dataset comparison screen");
        internal static readonly LocalizedString HeaderLabelDeviceRev = new LocalizedString(ResourceNamespace, "HeaderLabelDeviceRev", "5fc4e9d8-ecdb-57e3-863b-a3a016db8c88", "Device revision:", "Text of the dataset comparison screen");
        internal static readonly LocalizedString HeaderLabelDeviceTag = new LocalizedString(ResourceNamespace, "HeaderLabelDeviceTag", "b06da373-4f2b-5969-a093-d2f001a0ab6b", "Device tag:", "Text of the dataset comparison screen");
        internal static readonly LocalizedString HeaderLabelDeviceType = new LocalizedString(ResourceNamespace, "HeaderLabelDeviceType", "68943f81-3eaf-5ed4-ac31-3abd7082f233", "Device type:", "Text of the dataset comparison screen");
        internal static readonly LocalizedString HeaderLabelFwVers = new LocalizedString(ResourceNamespace, "HeaderLabelFwVers", "57e8d8db-abad-533d-a6c2-27617a208eba", "Firmware version:", "Text of the dataset comparison screen");
        /// <summary>
        /// The labels for the first and second dataset.
        /// </summary>
        internal static readonly LocalizedString LabelDataset1 = new LocalizedString(ResourceNamespace, "LabelDataset1", "f6165c7f-87e6-5ac3-b839-b3659efba7d4", "Dataset 1:", "Text of the dataset comparison screen");
        internal static readonly LocalizedString LabelDataset2 = new LocalizedString(ResourceNamespace, "LabelDataset2", "d94252cb-9948-52e0-b7af-ef9969b216db", "Dataset 2:", "Text of the dataset comparison screen");
        /// <summary>
        /// The words for the comparison outcome: different, not comparable and equal.
        /// </summary>
        internal static readonly LocalizedString LabelDifferent = new LocalizedString(ResourceNamespace, "LabelDifferent", "09663541-c42a-5fed-91d0-dced39f4ee0c", "different", "Text of the dataset comparison screen");
        /// <summary>
        /// The label for the mode choice.
        /// </summary>
        internal static readonly LocalizedString LabelMode = new LocalizedString(ResourceNamespace, "LabelMode", "b2efdc43-994e-5ca1-a149-91ae84de256d", "Mode:", "Text of the dataset comparison screen");
        internal static readonly LocalizedString LabelNonComparable = new LocalizedString(ResourceNamespace, "LabelNonComparable", "fd6b85b4-db90-517f-a3ea-6ec698de6a1c", "not comparable", "Text of the dataset comparison screen");
        /// <summary>
        /// The names of the two kinds of dataset.
        /// </summary>
        internal static readonly LocalizedString LabelOfflineDataset = new LocalizedString(ResourceNamespace, "LabelOfflineDataset", "445c9e28-5536-510c-8419-7af8fa571471", "Offline dataset", "Text of the dataset comparison screen");
        internal static readonly LocalizedString LabelOnlineDataset = new LocalizedString(ResourceNamespace, "LabelOnlineDataset", "db7e7b9e-f515-572e-a8bc-191c163c2db5", "Online dataset", "Text of the dataset comparison screen");
        /// <summary>
        /// The label and checkbox text for filtering the result down to its differences.
        /// </summary>
        internal static readonly LocalizedString LabelShow = new LocalizedString(ResourceNamespace, "LabelShow", "db284d59-e5d0-5398-b3f1-9208ed722344", "Show:", "Text of the dataset comparison screen");
        internal static readonly LocalizedString LabelShowOnlyDifferences = new LocalizedString(ResourceNamespace, "LabelShowOnlyDifferences", "e178d977-ec75-5e07-940c-50a3f355a6d8", "Show only differences", "Text of the dataset comparison screen");
        /// <summary>
        /// Its key says similar, but its default text is the word equal.
        /// </summary>
        internal static readonly LocalizedString LabelSimilar = new LocalizedString(ResourceNamespace, "LabelSimilar", "297b406a-f1e5-551b-90e7-f35f8b3db563", "equal", "Text of the dataset comparison screen");
        /// <summary>
        /// The column captions of the result tree: file, parameter, offline and online.
        /// </summary>
        internal static readonly LocalizedString TreeListFileColumnCaption = new LocalizedString(ResourceNamespace, "TreeListFileColumnCaption", "ecc7ef4a-6cbc-5594-a47a-9864bd58204d", "File", "Text of the dataset comparison screen");
        internal static readonly LocalizedString TreeListLabelColumnCaption = new LocalizedString(ResourceNamespace, "TreeListLabelColumnCaption", "a57c70c7-aae4-5d0d-8834-d95e8cef81eb", "Parameter", "Text of the dataset comparison screen");
        internal static readonly LocalizedString TreeListOfflineColumnCaption = new LocalizedString(ResourceNamespace, "TreeListOfflineColumnCaption", "3798ba83-c537-5a3e-ab41-7157bd8a8036", "Offline", "Text of the dataset comparison screen");
        internal static readonly LocalizedString TreeListOnlineColumnCaption = new LocalizedString(ResourceNamespace, "TreeListOnlineColumnCaption", "1209fdd6-761e-5dc7-b367-25f4ad41ffab", "Online", "Text of the dataset comparison screen");
    }
}
