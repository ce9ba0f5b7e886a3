/*
 * A toolbar button that sends the device UI back to a root selection. Without an online GUI
 * function name, a click sends a select-root-menu message to the navigation areas. If no area
 * reports a selection, it sends a display-area message instead. With a name, the constructor looks
 * up two bridge functions and keeps the button enabled while either of them is enabled. A click
 * then either opens the online GUI directly, or sends a message through the second function and
 * waits for the GUI function to become enabled before invoking it with a root-menu selection
 * request.
 */
using System;
using CoDIA.Infrastructure.DesignByContract;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.Commands;
using ZenbeFen.Frameworks.GenericUI.Logic.Messages;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls;
using ZenbeFen.Frameworks.GenericUI.GenericInterfaces.Common;
using static ZenbeFen.Frameworks.GenericUI.Data.Resources.GuiResources;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls
{
    public class DtmToolBarGotoHomeItem : GuiBarButtonItem, IDtmToolBarGotoHomeItem
    {
        private readonly IDtmBridge _DtmBridge;
        private readonly IGuiInteractionClient _InteractionClient;
        /// <summary>
        /// Both function fields stay null when no online GUI name was given; OnClick uses that to
        /// choose the local navigation path.
        /// </summary>
        private IDtmFunction _OnlineParameterizationGUI;
        private IDtmFunction _OnlineParameterizationSendMessage;
        /// <summary>
        /// Commands from the latest click, kept so that their Finished handlers can unsubscribe
        /// themselves.
        /// </summary>
        private IDtmFunctionInvokeCommand _InvokeCommandOpenOnlineGui;
        private IDtmFunctionInvokeCommand _InvokeCommandSendMessageToOnlineGui;

        /// <summary>
        /// dtmBridge and client are required. onlineGuiName may be null; when it is given,
        /// sendMessageToOnlineFuntion must also name an existing function, or the contract check
        /// fails.
        /// </summary>
        public DtmToolBarGotoHomeItem(IDtmBridge dtmBridge, IGuiInteractionClient client, string onlineGuiName, string sendMessageToOnlineFuntion)
        {
            DbC.RequireParameterNotNull(this, dtmBridge);
            DbC.RequireParameterNotNull(this, client);

            ButtonStyle = GuiBarButtonStyle.Standard;
            // Shown checked from the start; nothing in this class changes it afterwards.
            Checked = true;

            _InteractionClient = client;
            _DtmBridge = dtmBridge;

            if (onlineGuiName != null)
            {
                _OnlineParameterizationGUI = _DtmBridge.DtmFunction(onlineGuiName);

                if (_OnlineParameterizationGUI == null)
                {
                    DbC.Fail(this, "Cannot find a function named " + onlineGuiName);
                }

                // A change in either function re-evaluates Enabled through UpdateButtonState.
                _OnlineParameterizationGUI.FunctionChanged += UpdateButtonState;

                _OnlineParameterizationSendMessage = _DtmBridge.DtmFunction(sendMessageToOnlineFuntion);

                if (_OnlineParameterizationSendMessage == null)
                {
                    DbC.Fail(this, "Cannot find a function named " + sendMessageToOnlineFuntion);
                }

                _OnlineParameterizationSendMessage.FunctionChanged += UpdateButtonState;

                // Sets the initial enabled state; the handler ignores its arguments, so nulls are
                // passed.
                UpdateButtonState(null, null);
            }
            else
            {
                _OnlineParameterizationGUI = null;
            }

            // Text, tooltip and image all come from the bridge's resource manager.
            Text = DtmBridge.ResourceManager.GetString(DtmToolBarItems.GotoHomeItemText);
            Tooltip = DtmBridge.ResourceManager.GetString(DtmToolBarItems.GotoHomeItemTooltip);
            Glyph = DtmBridge.ResourceManager.GetImage(Data.Resources.GuiResources.Images.DtmToolBarItems.GotoHomeItem);
            // The control name is the runtime type name, e.g. "DtmToolBarGotoHomeItem" for this
            // class.
            Name = GetType().Name;
        }

        /// <summary>
        /// Enabled if at least one function is enabled, e.g. GUI disabled and send-message enabled
        /// still gives true. When the functions were not looked up, Enabled is left untouched.
        /// </summary>
        private void UpdateButtonState(object sender, EventArgs e)
        {
            if (_OnlineParameterizationGUI != null && _OnlineParameterizationSendMessage != null)
            {
                if (_OnlineParameterizationGUI.IsEnabled || _OnlineParameterizationSendMessage.IsEnabled)
                {
                    Enabled = true;
                }
                else
                {
                    Enabled = false;
                }
            }
        }

        /// <summary>
        /// Removes the state handler from both functions and drops the references.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_OnlineParameterizationGUI != null)
                {
                    _OnlineParameterizationGUI.FunctionChanged -= UpdateButtonState;
                    _OnlineParameterizationGUI = null;
                }

                if (_OnlineParameterizationSendMessage != null)
                {
                    _OnlineParameterizationSendMessage.FunctionChanged -= UpdateButtonState;
                    _OnlineParameterizationSendMessage = null;
                }
            }

            base.Dispose(disposing);
        }

        #region Events

        protected internal override void OnClick()
        {
            // When the bridge is disposed, only the base click handling runs.
            if (DtmBridge != null && DtmBridge.IsDisposed == false)
            {
                // Decision order: with no online GUI, select locally. If the online GUI is
                // enabled, open it. Otherwise, if the send-message function is enabled, send a
                // message and then wait for the GUI.
                if (_OnlineParameterizationGUI == null)
                {
                    // 1. Try to Select the root menu in all visible navigation areas.
                    bool result = SelectRootMenuInTree();

                    if (result == false)
                    {
                        // 2. If the result is false, navigation area with tree could not be identified.
                        // 2a. Try to find a data presentation area and select its first element.
                        SelectFirstElementInDisplay();
                    }
                }
				else if (_OnlineParameterizationGUI.IsEnabled)
				{
					// A new command is created on each click; its Finished handler unsubscribes
					// itself.
					_InvokeCommandOpenOnlineGui = _DtmBridge.DtmCommandFactory.CreateDtmFunctionInvokeCommand(_OnlineParameterizationGUI.Id);
					_InvokeCommandOpenOnlineGui.Finished += OnFunctionInvokeFinished_OpenOnlineGui;
					_InvokeCommandOpenOnlineGui.Execute();
				}
				else if ((_OnlineParameterizationSendMessage != null) && (_OnlineParameterizationSendMessage.IsEnabled))
				{
					_InvokeCommandSendMessageToOnlineGui = _DtmBridge.DtmCommandFactory.CreateDtmFunctionInvokeCommand(_OnlineParameterizationSendMessage.Id);
					_InvokeCommandSendMessageToOnlineGui.Finished += OnFunctionInvokeFinished_SendMessage;
					
                    // The single argument is a root-menu selection message with no sending client.
                    _InvokeCommandSendMessageToOnlineGui.Execute(new object[] { new GuiDtmNavigationAreaSelectRootMenuMessage(null) });
				}
            }

            // Base click handling runs in every case, after any command has been started.
            base.OnClick();
        }

        #endregion

        #region Properties

        protected IDtmBridge DtmBridge
        {
            get { return _DtmBridge; }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Only removes its own subscription; the command result is not examined.
        /// </summary>
        private void OnFunctionInvokeFinished_OpenOnlineGui(object sender, GuiCommandFinishedEventArgs e)
        {
            _InvokeCommandOpenOnlineGui.Finished -= OnFunctionInvokeFinished_OpenOnlineGui;
        }

        /// <summary>
        /// Once the message command finishes, starts listening for changes to the GUI function, so
        /// that it can be opened once it becomes enabled.
        /// </summary>
        private void OnFunctionInvokeFinished_SendMessage(object sender, GuiCommandFinishedEventArgs e)
        {
            _InvokeCommandSendMessageToOnlineGui.Finished -= OnFunctionInvokeFinished_SendMessage;

            if (_OnlineParameterizationGUI != null)
            {
                _OnlineParameterizationGUI.FunctionChanged += WaitForOpenOnlineGui;
            }
        }

        /// <summary>
        /// Runs on each change of the GUI function. The first change that finds it enabled
        /// unsubscribes and invokes it with a root-menu selection message; earlier changes where it
        /// is still disabled do nothing.
        /// </summary>
        private void WaitForOpenOnlineGui(object sender, EventArgs e)
        {
			if ((_OnlineParameterizationGUI != null) && _OnlineParameterizationGUI.IsEnabled)
			{
				_OnlineParameterizationGUI.FunctionChanged -= WaitForOpenOnlineGui;
					IDtmFunctionInvokeCommand invokeCommandOpenOnlineGui = _DtmBridge.DtmCommandFactory.CreateDtmFunctionInvokeCommand(_OnlineParameterizationGUI.Id);
				invokeCommandOpenOnlineGui.Execute(new object[] { new GuiDtmNavigationAreaSelectRootMenuMessage(null) });
            }
        }

        /// <summary>
        /// Reads the OtherMenuSelected flag from the same message object right after sending it.
        /// False means no navigation area reported a selection, which makes OnClick fall back to
        /// the display area.
        /// </summary>
        private bool SelectRootMenuInTree()
        {
            string uiName = DtmBridge.DtmUserInterface.Name;

            GuiDtmNavigationAreaSelectRootMenuMessage selectRootMenuMessage = new GuiDtmNavigationAreaSelectRootMenuMessage(_InteractionClient);
            DtmBridge.DtmUserInterface.SendMessage(selectRootMenuMessage);

            return selectRootMenuMessage.OtherMenuSelected;
        }

        /// <summary>
        /// Fallback used when no navigation tree answered; there is no result to check.
        /// </summary>
        private void SelectFirstElementInDisplay()
        {
            GuiDtmDisplayAreaSelectRootMenuMessage selectRootMenuMessage = new GuiDtmDisplayAreaSelectRootMenuMessage(_InteractionClient);
            DtmBridge.DtmUserInterface.SendMessage(selectRootMenuMessage);
        }

        #endregion


        #region IGuiBarItem Members

        string IGuiBarItem.Name { get { return Name; } set { Name = value; } }

        System.Drawing.Image IGuiBarItem.Glyph { get { return Glyph; } set { Glyph = value; } }

        #endregion
    }
}
