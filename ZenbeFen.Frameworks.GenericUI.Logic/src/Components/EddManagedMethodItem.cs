/*
 * Wraps a menu item that refers to an EDD method. The constructor takes the button width and
 * height from the menu item, CreateEntity builds an EddMethod under the parent menu's entity, and
 * CreatePresentation hands this item to a method presentation component. IsValidEntityType accepts
 * only menu items whose entity reference is of method type.
 */
namespace ZenbeFen.Frameworks.GenericUI.Logic.Components
{
    using CoDIA.Infrastructure.Logging;
    using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
    using ZenbeFen.Frameworks.GenericUI.EddDataTypes.MenuItems;
    using CoDIA.Infrastructure.DesignByContract;
    using ZenbeFen.Frameworks.GenericUI.EddEntities;
    using ZenbeFen.Frameworks.GenericUI.Logic.EddEntities;
    using ZenbeFen.Frameworks.GenericUI.Presentation.Components;

    #region EDD Managed Method Item
    public class EddManagedMethodItem : EddManagedEntityItem, IEddManagedMethodItem
    {
        public EddManagedMethodItem(IEddEntityMenuItem menuItem, EddManagedMenuItem parentItem)
            : base(menuItem, parentItem)
        {
            // Only method menu items carry a size. Any other entity menu item sets both dimensions
            // to -1 and logs an error, so -1 marks an unknown button size.
            IEddMethodMenuItem menuMethod = menuItem as IEddMethodMenuItem;
            if (menuMethod != null)
            {
                _width = menuMethod.Width;
                _heigth = menuMethod.Heigth;
            }
            else
            {
                _width = -1;
                _heigth = -1;
                Log.Error(this, "Cannot convert an IEddEntityMenuItem to IEddMethodMenuItem -> Cannot set the button size");
            }
        }

        /// <summary>
        /// Casts the base ParentItem, so this throws InvalidCastException if the parent is some
        /// other kind of item.
        /// </summary>
        protected EddManagedMenuItem ParentItemInternal
        {
            get { return (EddManagedMenuItem)ParentItem; }
        }

        #region IEddManagedMethodItem Members
        /// <summary>
        /// Null when the base's entity is not an EddMethod, because the cast uses as.
        /// </summary>
        public EddMethod Entity
        {
            get { return GetEntity() as EddMethod; }
        }

        private int _heigth;
        public int Heigth
        {
            get { return _heigth; }
        }

        private int _width;
        public int Width
        {
            get { return _width; }
        }
        #endregion

        protected sealed override IEddEntity CreateEntity()
        {
            // The containing menu's entity becomes the owner of the new method entity.
            EddMenu containingMenu = ParentItemInternal.Entity;
            EddMethod newEntity = new EddMethod(
                MenuItem.EntityRef,
                MenuItem.MenuQualifiers,
                containingMenu);
            // The new method takes the access setting of the menu that contains it.
            newEntity.Access = containingMenu.Access;
            return newEntity;
        }

        protected sealed override bool IsValidEntityType(IEddEntityMenuItem menuItem)
        {
            DbC.RequireParameterNotNull(this, menuItem);
            return menuItem.EntityRef.EntityType == EddEntityType.EddMethod;
        }

        #region Overridables for the Presentation Components
        public sealed override IEddPresentationComponent CreatePresentation()
        {
            return new EddMethodPresentationComponent(this);
        }
        #endregion
    }
    #endregion
}
