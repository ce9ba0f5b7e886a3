/*
 * An entity menu item that adds a width and a height to what EddEntityMenuItem holds. Both values
 * are stored from the constructor and exposed through read-only properties, with the height under
 * the name Heigth.
 */
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes.MenuItems;
namespace ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes.MenuItems
{
    public class EddMethodMenuItem : EddEntityMenuItem, IEddMethodMenuItem    
    {
        private int _width;
        private int _heigth;
        /// <summary>
        /// No range checks are made, so zero or negative sizes are kept as passed.
        /// </summary>
        public EddMethodMenuItem(IEddEntityRef entityRef, EddMenuItemQualifiers menuQualifiers, int width, int height)
            : base(entityRef, menuQualifiers) 
        {
            this._width = width;
            this._heigth = height;
        }

        public int Heigth
        {
            get { return _heigth; }
        }

        public int Width
        {
            get { return _width; }
        }

    }
}
