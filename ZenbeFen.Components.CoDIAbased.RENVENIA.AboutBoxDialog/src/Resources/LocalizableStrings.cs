/*
 * A static lookup table that maps each Id value to a LocalizedString descriptor, built once in the
 * static constructor. GetString uses the enum's integer value as the array index and asks the
 * supplied resource manager for the text. The private constructor prevents instances, so all
 * access goes through GetString.
 */
using CoDIA.Infrastructure.Localization;

namespace ZenbeFen.Components.CoDIAbased.RENVENIA.AboutBoxDialog.Resources {

    internal class LocalizableStrings {
		#region enum Id
		/// <summary>
		/// The members' order sets their integer values, which double as array indexes. Reordering
		/// or inserting members must be matched in the static constructor.
		/// </summary>
		public enum Id {
            CopyToClipboardButton,
            CreatedWithLabel,
            DtmStudioCodiaLabel,
            CopyrightLabel,
            /// <summary>
            /// This member keeps its spelling as it stands, while the entry stored at its index
            /// uses the key "ManufacturerLabel".
            /// </summary>
            ManufactuerLabel,
            NameLabel,
            VersionLabel,
            DateLabel,
            SetupInfoGroupLabel,
            DtmInfoGroupLabel,
            DeviceTypeInfoGroupLabel,

		    /// <summary>
		    /// Equals 11, the number of members before it. No descriptor is stored for it.
		    /// </summary>
		    LastIndex
		}                
        #endregion
		
		#region private members

        private static LocalizedString[] _Strings;

        #endregion

        #region ctor
        private LocalizableStrings() {
        }
        #endregion

        #region methods
        /// <summary>
        /// For example, Id.VersionLabel is 6, so _Strings[6] is read. A cast value outside 0 to 11
        /// throws IndexOutOfRangeException.
        /// </summary>
        public static string GetString(IResourceManager resManager, Id id)
        {
            LocalizedString locString = _Strings[(int)id];
            string returnString = resManager.GetString(locString);
            return returnString;
        }
        #endregion

        #region static ctor
        static LocalizableStrings() {
            // Twelve slots are allocated and indexes 0 to 10 are filled below, so slot 11, the one
            // LastIndex maps to, stays null.
            _Strings = new LocalizedString[12];
            // Every entry shares the same first argument and a description text, and carries a key
            // string, a fixed identifier string and an English display text.
            _Strings[(int)Id.CopyToClipboardButton] = new LocalizedString("Resources.AboutBoxDialog.Resources.Strings", "CopyToClipboardButton", "e5a6618d-0a99-480d-bb01-14ec9e70a7e4", "Copy To Clipboard", "Text of button in AboutBox Panel");
            _Strings[(int)Id.CreatedWithLabel] = new LocalizedString("Resources.AboutBoxDialog.Resources.Strings", "CreatedWithLabel", "24fd1f69-cf1b-4525-a812-9a552ef87314", "This DTM was created with", "Text of Label in AboutBox Panel");
            _Strings[(int)Id.DtmStudioCodiaLabel] = new LocalizedString("Resources.AboutBoxDialog.Resources.Strings", "DtmStudioCodiaLabel", "b0cc19d5-408c-416b-94f6-95c93a248756", "DTMstudio CoDIA", "Text of Label in AboutBox Panel");
            _Strings[(int)Id.CopyrightLabel] = new LocalizedString("Resources.AboutBoxDialog.Resources.Strings", "CopyrightLabel", "533db21c-ae7f-4d7e-8bce-659fa9109c67", "Copyright © 2013 Northwind Systems", "Text of Label in AboutBox Panel");
            _Strings[(int)Id.ManufactuerLabel] = new LocalizedString("Resources.AboutBoxDialog.Resources.Strings", "ManufacturerLabel", "984888f7-74ee-4269-b5f3-f7ed2865a222", "Manufacturer", "Text of Label in AboutBox Panel");
            _Strings[(int)Id.NameLabel] = new LocalizedString("Resources.AboutBoxDialog.Resources.Strings", "NameLabel", "cd1b71ef-4a6f-43a3-ae40-e4da0867f6e0", "Name", "Text of Label in AboutBox Panel");
            _Strings[(int)Id.VersionLabel] = new LocalizedString("Resources.AboutBoxDialog.Resources.Strings", "VersionLabel", "f1139e0e-6d89-424f-951c-7bc4975d1a57", "Version", "Text of Label in AboutBox Panel");
            _Strings[(int)Id.DateLabel] = new LocalizedString("Resources.AboutBoxDialog.Resources.Strings", "DateLabel", "6ecd3bcd-cb0c-415b-92f3-12a460eb6ade", "Date", "Text of Label in AboutBox Panel");
            _Strings[(int)Id.SetupInfoGroupLabel] = new LocalizedString("Resources.AboutBoxDialog.Resources.Strings", "SetupInfoGroupLabel", "a90ce6ff-3da1-4b8d-b604-4453f08f1f71", "Setup Information", "Text of Label in AboutBox Panel");
            _Strings[(int)Id.DtmInfoGroupLabel] = new LocalizedString("Resources.AboutBoxDialog.Resources.Strings", "DtmInfoGroupLabel", "20c3324d-a0dd-4e90-9966-72fe2f25d2b2", "DTM Information", "Text of Label in AboutBox Panel");
            _Strings[(int)Id.DeviceTypeInfoGroupLabel] = new LocalizedString("Resources.AboutBoxDialog.Resources.Strings", "DeviceTypeInfoGroupLabel", "be906c39-3d7b-49e6-b86b-d14d8eee5489", "Device Type Information", "Text of Label in AboutBox Panel");
        }
        #endregion
    }
}
