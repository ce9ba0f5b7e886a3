/*
 * Binds one GUI bar button to one device function by its id. A click asks the bridge's command
 * factory for an invoke command and runs it with the button disabled. When that command finishes,
 * its finished arguments become the handle that CancelFunction uses, and the button returns to the
 * state last set through Enabled. Cancelling turns that handle into a cancel command and then
 * drops it.
 */
using System;
using System.Drawing;
using System.Collections;

using ZenbeFen.Frameworks.GenericUI.Commands;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;

namespace ZenbeFen.Frameworks.GenericUI.Data
{
	/// <summary>
	/// DtmFunctionButton.
	/// </summary>
	public sealed class DtmFunctionButton
	{
		public readonly string FunctionId;

		// Reference to GUI component.
		private readonly IGuiBarButtonItem _Button;

		private IDtmBridge _DtmBridge;
		private IDtmFunctionInvokeCommand  _InvokeCommand;
		private IDtmFunctionCancelCommand  _CancelCommand;
		private GuiCommandFinishedEventArgs _WrappedFunctionHandle;
		private ArrayList _FunctionHandleWrappers;
		/// <summary>
		/// Enabled state requested by the owner, kept apart from the button because a click
		/// disables the button for a while. It is false until Enabled is first set, so until then
		/// the button stays disabled after an invocation finishes.
		/// </summary>
		private bool _IsEnabled;

		public DtmFunctionButton(IDtmBridge bridge, IGuiBarButtonItem button, string functionId)
		{
			this._Button = button;
			this.FunctionId = functionId;
			this._DtmBridge = bridge;
			this._InvokeCommand = null;
			this._CancelCommand = null;
			this._WrappedFunctionHandle = null;
			this._FunctionHandleWrappers = new ArrayList();

			this._Button.Click += new System.EventHandler(this.OnButtonClick);
		}

		// -----
		// Public Properties & Accessors
		// -----
		public string Tooltip
		{
			set { this._Button.Tooltip = value; }
		}

		public bool Visible
		{
			set { this._Button.Visible = value; }
		}

		public bool Enabled
		{
			set { this._Button.Enabled = value; this._IsEnabled = value; }
		}

		public Image Image
		{
			set { this._Button.Glyph = value; }
		}

		/// <summary>
		/// Does nothing unless an invocation has finished and has not yet been cancelled. The
		/// handle is cleared before Execute so a repeated call cannot cancel the same invocation
		/// twice, and the handler is attached before Execute so a Finished raised during Execute is
		/// not missed.
		/// </summary>
		public void CancelFunction()
		{
			if (this._WrappedFunctionHandle != null)
			{
				this._CancelCommand = this._DtmBridge.DtmCommandFactory.CreateDtmFunctionCancelCommand(this._WrappedFunctionHandle);
				this._CancelCommand.Finished += new GuiCommandFinishedEventHandler(this.OnFunctionCancelFinished);
				this._WrappedFunctionHandle = null ;
				this._CancelCommand.Execute();
			}
		}

		// -----
		// Private Event Handlers
		// -----
		private void OnButtonClick(object sender, EventArgs e)
		{
			// Clicks are ignored while there is no bridge or the bridge is disposed, and the
			// button then stays enabled.
			if (this._DtmBridge == null) return;
			if (this._DtmBridge.IsDisposed) return;

			this._Button.Enabled = false;
			this._InvokeCommand = this._DtmBridge.DtmCommandFactory.CreateDtmFunctionInvokeCommand(this.FunctionId);
			this._InvokeCommand.Finished += new GuiCommandFinishedEventHandler(this.OnFunctionInvokeFinished);
			this._InvokeCommand.Execute();
		}

		// -----
		// Command Events
		// -----
		private void OnFunctionInvokeFinished(object sender, GuiCommandFinishedEventArgs e)
		{
			// The finishEventArgs instance must be kept alive in order for ShowDialog to pass it to the command handler.
			this._FunctionHandleWrappers.Add(e);
			this._WrappedFunctionHandle = e;
			this._InvokeCommand.Finished -= new GuiCommandFinishedEventHandler(this.OnFunctionInvokeFinished);

			this._Button.Enabled = this._IsEnabled;
		}

		private void OnFunctionCancelFinished(object sender, GuiCommandFinishedEventArgs e)
		{
			this._CancelCommand.Finished -= new GuiCommandFinishedEventHandler(this.OnFunctionCancelFinished);
		}

	}
}
