/*
 * A user interface builder that overrides layout lookup. The "CustomModule" layout, matched
 * without regard to case, comes from an embedded XML resource, and every other layout name falls
 * through to the framework builder.
 */
using System;
using System.Windows.Forms;

using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;

namespace ZenbeFen.Components.CoDIAbased.RENVENIA.AboutBoxDialog.UserInterface
{	
    public class DtmUserInterfaceBuilder : Frameworks.GenericUI.Presentation.DtmUserInterfaceBuilder
    {
        #region ctor
        public DtmUserInterfaceBuilder()
            : base() 
        {
        }
        #endregion ctor

        #region protected methods

        protected override string GetUserInterfaceLayout(string layoutName)
        {
            string returnValue;

            // The true argument ignores case, so "custommodule" also matches.
            if (String.Compare(layoutName, "CustomModule", true) == 0)
            {
                // This type is passed as the anchor for locating the embedded resource.
                returnValue = this.GetEmbeddedResourceString(typeof(DtmUserInterfaceBuilder), "CustomModuleUserInterfaceLayout.xml");
            }
            else
            {
                returnValue = base.GetUserInterfaceLayout(layoutName);
            }
            return returnValue;
        }
        #endregion protected methods
    }
}
