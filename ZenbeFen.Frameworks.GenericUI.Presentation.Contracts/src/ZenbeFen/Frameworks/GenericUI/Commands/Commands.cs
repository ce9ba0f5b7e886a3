/*
 * Declares what the user interface asks to be done: show help, show an error message, invoke or
 * cancel a DTM function, execute an EDD entity. Each command runs through Execute. The invoke,
 * cancel and EDD execute commands also report completion through a Finished event. Two factories
 * create the commands.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;

// GenericUI Commands: what the user interface asks the DTM to do (show help, run a DTM function, run an
// EDD entity); the DTM bridge's factories create them.
namespace ZenbeFen.Frameworks.GenericUI.Commands
{
	/// <summary>
	/// DisplayAreaPage is the first member and thus the default.
	/// </summary>
	public enum DisplayMode
	{
		DisplayAreaPage,
		DisplayAreaDialog,
	}

	public class GuiCommandFinishedEventArgs : EventArgs
	{
	}

	public delegate void GuiCommandFinishedEventHandler(object sender, GuiCommandFinishedEventArgs e);

	public interface IDtmShowHelpCommand
	{
		void Execute();
	}

	public interface IDtmShowErrorMessageCommand
	{
		void Execute();
	}

	public interface IDtmFunctionInvokeCommand
	{
		void Execute();
		void Execute(object[] arguments);
		event GuiCommandFinishedEventHandler Finished;
	}

	public interface IDtmFunctionCancelCommand
	{
		void Execute();
		event GuiCommandFinishedEventHandler Finished;
	}

	/// <summary>
	/// Only the EDD execute command is IDisposable, so its owner must dispose it when it is done
	/// with it.
	/// </summary>
	public interface IEddExecuteCommand : IDisposable
	{
		void Execute();
		event GuiCommandFinishedEventHandler Finished;
	}

	public interface IDtmCommandFactory
	{
		IDtmShowHelpCommand CreateDtmShowHelpCommand(HelpOrigin origin, string helpContext);
		IDtmShowErrorMessageCommand CreateDtmShowErrorMessageCommand(string message);
		IDtmFunctionInvokeCommand CreateDtmFunctionInvokeCommand(string functionId);
		/// <summary>
		/// The cancel command is created from a GuiCommandFinishedEventArgs, the type that Finished
		/// delivers, although the args class declares no members.
		/// </summary>
		IDtmFunctionCancelCommand CreateDtmFunctionCancelCommand(GuiCommandFinishedEventArgs functionHandle);
	}

	public interface IEddCommandFactory
	{
		IEddExecuteCommand CreateEddExecuteCommand(IEddEntity entity);
		/// <summary>
		/// The overload without a mode gives no display mode at all.
		/// </summary>
		IEddExecuteCommand CreateEddExecuteCommand(IEddEntity menu, DisplayMode displayMode);
	}
}
