/*
 * Wraps a static text menu item and gives its presentation component typed access to it. Updates
 * are accepted only as non-null static text menu items.
 */
namespace ZenbeFen.Frameworks.GenericUI.Logic.Components
{
    using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
    using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
    using CoDIA.Infrastructure.DesignByContract;

    #region Edd Managed Static Text Item
    public class EddManagedStaticTextItem : EddManagedItem, IEddManagedStaticTextItem
    {
        public EddManagedStaticTextItem(IEddStaticTextMenuItem menuItem, EddManagedMenuItem parentItem)
            : base(menuItem, parentItem)
        { }

        #region Overridables
        /// <summary>
        /// The as cast has the static type IEddStaticTextMenuItem, so this calls the typed overload
        /// below rather than itself. A value of another kind becomes null and is rejected there by
        /// the not-null contract.
        /// </summary>
        public sealed override void UpdateMenuItem(IEddMenuItem value)
        {
            UpdateMenuItem(value as IEddStaticTextMenuItem);
        }

        public sealed override IEddPresentationComponent CreatePresentation()
        {
            return new EddStaticTextPresentationComponent(this);
        }
        #endregion

        #region IEddManagedStaticTextItem Members
        /// <summary>
        /// Reads the base's menu item through the interface and returns null if it is not a static
        /// text menu item.
        /// </summary>
        protected internal IEddStaticTextMenuItem MenuItem
        {
            get { return (this as IEddManagedItem).MenuItem as IEddStaticTextMenuItem; }
        }

        public void UpdateMenuItem(IEddStaticTextMenuItem value)
        {
            DbC.RequireParameterNotNull(this, value);
            SetMenuItem(value);
        }
        #endregion
    }
    #endregion
}
