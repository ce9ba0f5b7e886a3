/*
 * Supplies a localized two-entry No/Yes choice list, where the nested enum holds the raw codes and
 * GetList pairs each with a position and display text.
 */
namespace ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07
{
    using global::CoDIA.Extension.EDDDataTypes.List;
    using global::CoDIA.Extension.EDDDataTypes.ListItem;
    using global::CoDIA.Extension.Frameworks.EDDDataObjects.Attributes;
    using global::CoDIA.Infrastructure.Localization;

    public class NoYes_ENUM16 : IEDDEnumerationListProvider
    {
        public enum NoYes_ENUM16_List : uint
        {
            NoYes_No  = 32979,
            NoYes_Yes = 33138
        }

        public EnumItemsList GetList()
        {
            // Each item repeats its enum member's raw code, so position 0 carries 32979 (No) and 1
            // carries 33138 (Yes); changing a code means changing both places.
            EnumItemsList enumItemsList = new EnumItemsList(new IEnumListItem[]
            {
                new EnumListItem(0, 32979u, new LocalizedString("DeviceModelResources", "No", "584d971b-051a-0f01-f2e4-251322171143", "No", "-", new object[0])),
                new EnumListItem(1, 33138u, new LocalizedString("DeviceModelResources", "Yes", "6c5e8180-781a-0f01-f2e4-251322171c39", "Yes", "-", new object[0]))
            });
            return enumItemsList;
        }
    }
}
