/*
 * Holds style flags for one variable item and finds the menu item that acts as its navigation tree
 * parent. All flags start false, the multiline size starts empty and the style starts null.
 * Because of that, GetPluginStyle returns a default TopLevelObjectStyle until a style is present.
 * Style changes are forwarded to the owning item. GetNavTreeParentItem walks up through the parent
 * menu style helpers and skips page and group styles.
 */
namespace ZenbeFen.Frameworks.GenericUI.Logic.Components
{
    using System.Drawing;
    using ZenbeFen.EddCustomStyle;
    using ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes;
    using ZenbeFen.Frameworks.GenericUI.EddEntities;

    #region EddManagedVariableItem StyleHelper
    /// <summary>
    /// A class that inherits from 'EddManagedItemStyleHelper' and adds all the facilities needed 
    /// to handle specific styles decorating entities of EddManagedVariableItem's
    /// </summary>
    public class EddManagedVariableItemStyleHelper : EddManagedEntityItemStyleHelper
    {
        private bool _IsNamurStyle;
        private bool _IsPluginStyle;

        private bool _IsMultilineStyle;
        private Size _MultilineSize;

        private bool _IsValidStyle;
        private EddStyleInfo _Style;

        public EddManagedVariableItemStyleHelper(EddManagedVariableItem item)
            : base(item)
        {
            _IsNamurStyle = false;
            _IsPluginStyle = false;
            _IsMultilineStyle = false;
            _MultilineSize = Size.Empty;
            _IsValidStyle = true;
            _Style = null;
        }

        #region IEddTopLevelObject interface support members
        public bool IsPluginStyle
        {
            get
            {
                return _IsPluginStyle;
            }
        }

        /// <summary>
        /// Without a stored style, a new default style object is returned instead of null.
        /// </summary>
        public TopLevelObjectStyle GetPluginStyle()
        {
            if (_Style != null)
            {
                return _Style.GetPluginStyle();
            }
            return new TopLevelObjectStyle();
        }
        #endregion

        #region 'LAURIN' & 'NAMUR' support members
        public bool IsNamurStyle
        {
            get
            {
                return _IsNamurStyle;
            }
        }

        /// <summary>
        /// A member returning a value indicating whether the Managed Item this StyleHelper is
        /// referring to is a variable that has been found in the Menu with a LAURIN style configured
        /// </summary>
        public bool IsMultilineStyle
        {
            get { return _IsMultilineStyle; }
        }

        public Size MultilineSize
        {
            get { return _MultilineSize; }
        }
        #endregion

        /// <summary>
        /// Hides the base Item and returns null when the base item is not an
        /// EddManagedVariableItem.
        /// </summary>
        public new EddManagedVariableItem Item
        {
            get { return base.Item as EddManagedVariableItem; }
        }

        /// <summary>
        /// The stylePageChanged flag is not used. Every style change goes to the item's own
        /// OnStyleChanged.
        /// </summary>
        protected override void OnStyleChanged(bool stylePageChanged)
        {
            Item.OnStyleChanged();
        }

        /// <summary>
        /// Returns null when the item has no parent menu item.
        /// </summary>
        private EddManagedMenuItemStyleHelper GetParentStyleHelper()
        {
            EddManagedMenuItem parentItem = Item.ParentItemInternal;
            if (parentItem != null)
            {
                return parentItem.StyleHelper;
            }
            return null;
        }

        private EddManagedMenuItem GetNavTreeParentItem()
        {
            EddManagedMenuItemStyleHelper currentStyleHelper = GetParentStyleHelper();
            // Example: the parent is a group, its parent is a page, and the page's parent is a
            // plain menu M. The loop skips the group and the page, so M is returned. If the chain
            // runs out while still on page or group helpers, the loop ends with null and the
            // direct parent menu item is returned instead.
            while (currentStyleHelper != null && (currentStyleHelper.IsPageStyle || currentStyleHelper.IsGroupStyle))
            {
                // a Namur Page, or Namur (Sub-)Group is currently handled
                currentStyleHelper = currentStyleHelper.GetParentStyleHelper();
            }

            if (currentStyleHelper == null)
            {
                return Item.ParentItemInternal;
            }
            else
            {
                return currentStyleHelper.Item;
            }
        }
    }
    #endregion
}
