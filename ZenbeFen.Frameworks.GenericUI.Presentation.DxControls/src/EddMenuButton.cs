/*
 * Menu button that binds itself to a menu presentation component and gives that component an
 * embedded, non-container layout controller, which can later be attached to a parent layout
 * controller. A component is accepted only if it names this button as its MenuControl. Assigning
 * it hands over the layout controller and enables rendering. Tooltip change subscriptions and
 * UpdatePresentation are accepted but only log a not-implemented message.
 */
using System;
using System.Windows.Forms;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Internal;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Layout;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Iocomp.Common;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls
{
    public class EddMenuButton : GuiButton, IEddMenuButton
    {
        #region Variables declaration

        private IEddMenuPresentationComponent _PresentationComponent;

        /// <summary>
        /// Created once per button; it is the controller handed to the presentation component and
        /// re-parented by SetParentLayoutController.
        /// </summary>
        private readonly LayoutController _LayoutController;

        #endregion

        #region Con(De)structors

        public EddMenuButton()
        {
            _PresentationComponent = null;

            _LayoutController = new LayoutController(this);
            _LayoutController.IsEmbedded = true;
            _LayoutController.IsContainer = false;
        }

        #endregion

        #region IEddPresentationElement methods and properties

        public IEddPresentationComponent PresentationComponent
        {
            get
            {
                return _PresentationComponent;
            }
            // The component must be a menu presentation component whose MenuControl is this
            // button, checked by DbC.Require; a null value fails that check because null is not an
            // IEddMenuPresentationComponent.
            set
            {
                DbC.Require(this, (value is IEddMenuPresentationComponent) &&
                        (((value as IEddMenuPresentationComponent).MenuControl) == this),
                        "The 'value' doesn't owns this control.");

                _PresentationComponent = (IEddMenuPresentationComponent)value;
                _PresentationComponent.AssignLayoutController(_LayoutController);
                _PresentationComponent.CanRenredPresentationElements = true;
            }
        }

        #endregion

        #region IEddMenuControl methods and properties

        /// <summary>
        /// Handlers are neither stored nor raised; add and remove only log.
        /// </summary>
        public event EventHandler ToolTipChanged
        {
            add
            {
                LogDevelop.NotImplementedPass(this, "The ToolTipChanged event not supported by EddMenuButton.");
            }
            remove
            {
                LogDevelop.NotImplementedPass(this, "The ToolTipChanged event not supported by EddMenuButton.");
            }
        }

        public void UpdatePresentation(IEddMenuPresentationComponent presentationComponent)
        {
            LogDevelop.NotImplementedPass(this, "The UpdatePresentation method not supported by EddMenuButton.");
        }

        #endregion

        #region IEddMenuControl methods and properties

        /// <summary>
        /// Null is allowed and is passed to SetParent as null; any other controller must be a
        /// LayoutController.
        /// </summary>
        public void SetParentLayoutController(IGuiLayoutController layoutController)
        {
            DbC.Require(this, (layoutController == null) ||
                (layoutController is LayoutController), "Cannot cast 'layoutController' argument to LayoutController type.");
            _LayoutController.SetParent(layoutController as LayoutController);
        }

        #endregion
    }
}
