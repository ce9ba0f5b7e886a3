/*
 * An entity menu item that adds display options to the entity reference and qualifiers held by
 * EddEntityMenuItem. The options are stored as given and exposed read-only, while everything else
 * is left to the base class.
 */
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes.MenuItems;
namespace ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes.MenuItems
{
    public class EddImageMenuItem : EddEntityMenuItem, IEddImageMenuItem    
    {
        /// <summary>
        /// Assigned only in the constructor and never checked or changed afterwards.
        /// </summary>
        private DisplayOptions _displayOptions;
        public EddImageMenuItem(IEddEntityRef entityRef, EddMenuItemQualifiers menuQualifiers, DisplayOptions displayOptions)
            : base(entityRef, menuQualifiers) 
        {
            _displayOptions = displayOptions;
        }

        public DisplayOptions DisplayOptions 
        {
            get { return _displayOptions; }
        }

    }
}
