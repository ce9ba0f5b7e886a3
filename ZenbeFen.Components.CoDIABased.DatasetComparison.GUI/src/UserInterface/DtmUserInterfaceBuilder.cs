using ZenbeFen.Frameworks.GenericUI.Logic;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;
using ZenbeFen.Frameworks.GenericUI.Logic.Messages;
using ZenbeFen.Frameworks.GenericUI.Presentation.Layout;
using ZenbeFen.Frameworks.GenericUI.Presentation.Layout.Panels;
using ZenbeFen.Frameworks.GenericUI.Presentation.Layout.Layouts;
using ZenbeFen.Frameworks.GenericUI.EddData;
using ZenbeFen.Frameworks.GenericUI.Logic.Interface;


namespace ZenbeFen.Components.CoDIABased.DatasetComparison.GUI.UserInterface
{   
    /// <summary>
    /// Container for all user interface definitions
    /// </summary>
    public class DtmUserInterfaceBuilder : ZenbeFen.Frameworks.GenericUI.Presentation.DtmUserInterfaceBuilder
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DtmUserInterfaceBuilder()
            : base()
        {
        }



        /// <summary>
        /// Gets the layout to the corresponding layout name.
        /// </summary>
        /// <param name="layoutName">Name of the layout.</param>
        /// <returns>Layout as string</returns>
        protected override string GetUserInterfaceLayout(string layoutName)
        {       
            // The layout name is compared case-insensitively, so "custommodule" also loads the
            // embedded layout. Any other name falls back to the base lookup.
            if (string.Compare(layoutName, "CustomModule", true) == 0)
            {
                return GetEmbeddedResourceString(typeof(DtmUserInterfaceBuilder), "CustomModuleUserInterfaceLayout.xml");
            }
            return base.GetUserInterfaceLayout (layoutName);
        }       
    }
}
