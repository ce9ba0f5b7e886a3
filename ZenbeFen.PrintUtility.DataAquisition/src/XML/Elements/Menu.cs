using CoDIA.Extension.EDDDataTypes.ListItem;
using List = CoDIA.Extension.EDDDataTypes.List;

namespace ZenbeFen.PrintUtility.DataAquisition.XML.Elements
{
    public partial class Menu
    {
        /// <summary>
        /// Converts a menu's item list as read from the plugin into the template's items: menus,
        /// parameters and images, each with its reference name as ID and its validity and
        /// printability. Text lines of the menu have no element and are left out. Returns null
        /// for null, else a MenuItems (with an empty array for an empty list), so a menu whose
        /// list has been read is not read again.
        /// </summary>
        public static MenuItems ConvertFromMenuItemsList(List.MenuItemsList list)
        {
            if (list == null)
            {
                return null;
            }

            MenuListItem[] entries = list.GetCompleteList();
            bool[] validities = list.GetValidities();
            bool[] printable = list.GetIsPrintableFlags();
            System.Collections.Generic.List<Item> items = new System.Collections.Generic.List<Item>();
            for (int i = 0; i < entries.Length; i++)
            {
                Item item = null;
                if (entries[i] is MenuMenuListItem)
                {
                    item = new MenuItem();
                }
                else if (entries[i] is ParameterMenuListItem)
                {
                    item = new ParameterItem();
                }
                else if (entries[i] is ImageMenuListItem)
                {
                    item = new ImageItem();
                }

                if (item != null)
                {
                    item.ID = ((ComplexMenuListItem)entries[i]).Name.Value;
                    item.IsVisible = validities[i];
                    item.IsPrintable = printable[i];
                    items.Add(item);
                }
            }

            MenuItems result = new MenuItems();
            result.Item = items.ToArray();
            return result;
        }
    }
}
