/*
 * A static toolbar that delegates its data and messaging behaviour to a DtmToolBarLogic, which it
 * creates in the constructor and disposes with the control. Initialization, the bridge, the
 * Initialized event, sending and receiving messages, and adding items from configuration all pass
 * straight through to that logic object. The one extra step is in ReceiveMessage, which repaints
 * the bar for item-add messages before handing the message on. The IGuiControl and
 * IDisposedProperty members are explicit mappings onto the control's own properties and events.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.Logic.Components;
using ZenbeFen.Frameworks.GenericUI.Logic.Controls;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.Configuration;
using ZenbeFen.Frameworks.GenericUI.Logic.Messages;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls
{
    /// <summary>
    /// A Toolbar that implements the IDtmToolBar interface.
    /// </summary>
    public class DtmToolBar : GuiBarControl, IDtmToolBar
    {
        /// <summary>
        /// Created once in the constructor and never replaced; every delegating member below reads
        /// it through ControlLogic.
        /// </summary>
        private readonly DtmToolBarLogic _ControlLogic;

        public DtmToolBar()
            : base(GuiBarBehaviour.Static)
        {
            // The logic receives this control so that it can act on the bar.
            _ControlLogic = new DtmToolBarLogic(this);
        }

        protected override void Dispose(bool disposing)
        {
            // Only on explicit disposal; the logic object is disposed before the base control.
            if (disposing && _ControlLogic != null)
            {
                _ControlLogic.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Supplies the base class with the same bridge that the logic holds.
        /// </summary>
        protected internal override IDtmBridge GetDtmBridge()
        {
            return DtmBridge;
        }

        #region IGuiDataControl Members

        public IDtmBridge DtmBridge
        {
            get { return ControlLogic.DtmBridge; }
        }

        public void Initialize(IDtmBridge dtmBridge)
        {
            ControlLogic.Initialize(dtmBridge);
        }

        public bool IsInitialized
        {
            get { return ControlLogic.IsInitialized; }
        }

        /// <summary>
        /// Raised when the logic associated with this control is successfully initialized via its 'Initialize' method.
        /// </summary>
        public event EventHandler Initialized
        {
            // The event is stored on the logic object, so subscribers are attached there rather
            // than to this control.
            add { ControlLogic.Initialized += value; }
            remove { ControlLogic.Initialized -= value; }
        }

        #endregion

        #region IGuiInteractionClient Members

        public void SendMessage(IGuiMessage message)
        {
            ControlLogic.SendMessage(message);
        }

        public void ReceiveMessage(IGuiMessage message)
        {
            // Item-add messages trigger a repaint; every message, including this type, is still
            // passed to the logic afterwards.
            if ( message is GuiDtmToolBarAddItemsMessage )
            {
                Refresh();
            }
            ControlLogic.ReceiveMessage(message);
        }

        #endregion

        #region IDtmToolBar Members

        /// <summary>
        /// Overload taking an interaction manager instead of a bridge; both overloads forward to
        /// the logic.
        /// </summary>
        public void Initialize(IGuiInteractionManager manager)
        {
            ControlLogic.Initialize(manager);
        }

        public void AddItemsFromConfiguration()
        {
            ControlLogic.AddItemsFromConfiguration();
        }

        /// <summary>
        /// Section-specific overload; the logic decides what the parameterless version reads.
        /// </summary>
        public void AddItemsFromConfiguration(Section section)
        {
            ControlLogic.AddItemsFromConfiguration(section);
        }

        #endregion

        /// <summary>
        /// Gets a reference to the DtmToolBarLogic owned by this Control.
        /// </summary>
        protected DtmToolBarLogic ControlLogic { get { return _ControlLogic; } }


        #region IGuiControl Members

        /// <summary>
        /// Explicit interface members map directly onto the control's own Name, Enabled, Visible
        /// and their events.
        /// </summary>
        string IGuiControl.Name { get { return Name; } set { Name = value; } }

        bool IGuiControl.Enabled { get { return Enabled; } set { Enabled = value; } }

        bool IGuiControl.Visible { get { return Visible; } set { Visible = value; } }

        event EventHandler IGuiControl.Click { add { Click += value; } remove { Click -= value; } }

        event EventHandler IGuiControl.EnabledChanged { add { EnabledChanged += value; } remove { EnabledChanged -= value; } }

        event EventHandler IGuiControl.VisibleChanged { add { VisibleChanged += value; } remove { VisibleChanged -= value; } }
        
        #endregion

        #region IDisposedProperty Members

        bool ZenbeFen.Frameworks.GenericUI.Core.IDisposedProperty.IsDisposed { get { return IsDisposed; } }

        #endregion
    }
}
