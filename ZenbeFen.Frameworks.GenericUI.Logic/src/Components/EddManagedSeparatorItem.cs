/*
 * Represents a separator or end-of-group marker in a menu. The constructor reduces its five
 * accepted menu item types to two flags that the separator presentation component reads.
 * UpdateMenuItem ignores new values, so the flags keep the values set at construction.
 */
namespace ZenbeFen.Frameworks.GenericUI.Logic.Components
{
    using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
    using CoDIA.Infrastructure.DesignByContract;
    using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
    #region EDD Menu Separator Item
    public class EddManagedSeparatorItem : EddManagedItem, IEddManagedSeparatorItem
    {
        private readonly bool _IsSeparator;
        private readonly bool _IsVertical;

        public EddManagedSeparatorItem(IEddMenuItem menuItem, EddManagedMenuItem parentItem)
            : base(menuItem, parentItem)
        {
            // Any other menu item type fails this contract check, so only the five separator kinds
            // reach the flag setup below.
            DbC.Require(this, menuItem.MenuItemType == EddMenuItemType.LeftSeparator ||
                menuItem.MenuItemType == EddMenuItemType.RightSeparator ||
                menuItem.MenuItemType == EddMenuItemType.HorizontalSeparator ||
                menuItem.MenuItemType == EddMenuItemType.VerticalSeparator ||
                menuItem.MenuItemType == EddMenuItemType.EndOfGroup, "The 'menuItem' argument's MenuItemType property value is wrong.");

            // Traced per type: LeftSeparator gives IsSeparator false and IsVertical true.
            // RightSeparator gives both false. HorizontalSeparator and VerticalSeparator give both
            // true. EndOfGroup gives IsSeparator true and IsVertical false.
            _IsSeparator = menuItem.MenuItemType == EddMenuItemType.HorizontalSeparator || menuItem.MenuItemType == EddMenuItemType.VerticalSeparator || menuItem.MenuItemType == EddMenuItemType.EndOfGroup;
            _IsVertical = menuItem.MenuItemType == EddMenuItemType.LeftSeparator || menuItem.MenuItemType == EddMenuItemType.HorizontalSeparator || menuItem.MenuItemType == EddMenuItemType.VerticalSeparator;
        }

        /// <summary>
        /// Empty body: a later menu item is not stored, and the separator flags stay as the
        /// constructor set them.
        /// </summary>
        public sealed override void UpdateMenuItem(IEddMenuItem value)
        {
        }

        #region Overridables
        public sealed override IEddPresentationComponent CreatePresentation()
        {
            return new EddSeparatorPresentationComponent(this);
        }
        #endregion

        #region IEddManagedSeparatorItem Members
        public bool IsSeparator
        {
            get { return _IsSeparator; }
        }

        public bool IsVertical
        {
            get { return _IsVertical; }
        }
        #endregion
    }
    #endregion
}
