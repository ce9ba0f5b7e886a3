#region

using ZenbeFen.Frameworks.GenericUI.DtmDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.GenericInterfaces.Common;
using ZenbeFen.Frameworks.GenericUI.Logic.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using CoDIA.Infrastructure.DesignByContract;
using ZenbeFen.Frameworks.GenericUI.Core;

#endregion

namespace ZenbeFen.Frameworks.GenericUI.Logic.Components
{
    /// <summary>
    /// A component for simple top-level separators.
    /// </summary>
    public class EddSeparatorPresentationComponent : EddPresentationComponentBase, IEddSeparatorPresentationComponent
    {
        /// <summary>Initializes a new instance of the <see cref="EddSeparatorPresentationComponent" /> class.</summary>
        /// <param name="managedItem">The managed item.</param>
        public EddSeparatorPresentationComponent(EddManagedSeparatorItem managedItem)
            : base(managedItem)
        {
        }

        /// <summary>
        /// Creates, initializes and adds the controls of the presentation component to the root control <see cref="EddPresentationComponentBase.Element" />.
        /// </summary>
        protected override void InitializeComponent()
        {
        }

        /// <summary>
        /// Performs the layout. 
        /// </summary>
        protected override void OnPerformLayout()
        {
        }

        /// <summary>
        /// the managed <see cref="IEddManagedSeparatorItem" />.
        /// </summary>
        public IEddManagedSeparatorItem Separator
        {
            get
            {
                return (IEddManagedSeparatorItem)ManagedItem;
            }
        }

        /// <summary>
        /// Is a line break separator. As the component for separators also covers the vertical feed abilities of the EDD menu at a top-level (tabs and function blocks),
        /// there might be separators which just separate items and there are top level items creating a line break.
        /// </summary>
        /// <returns><c>true</c> if the managed item is a line break; <c>false</c> otherwise.</returns>
        public bool IsRowBreak
        {
            get
            {
                // Only the RowBrake menu item type forces a new row; every other separator type
                // just separates items.
                return Separator.MenuItem.MenuItemType == EddMenuItemType.RowBrake;
            }
        }
    }
}
