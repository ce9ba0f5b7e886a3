using System;
using System.Collections;
using System.IO;
using global::CoDIA.Infrastructure.AsynchronousExecution;
using global::CoDIA.Infrastructure.DesignByContract;
using global::CoDIA.Infrastructure.Localization;
using global::CoDIA.Infrastructure.Logging;
using global::CoDIA.Services.Application.UserInteraction.FunctionExecutionService;
using global::CoDIA.Services.Implementation.Clients.Application.UserInteraction.FunctionExecutionService.FunctionExecutionClientData;
using ZenbeFen.Frameworks.Configuration;
using ZenbeFen.Frameworks.GenericUI.Commands;
using ZenbeFen.Frameworks.GenericUI.Configuration;
using ZenbeFen.Frameworks.GenericUI.Data.DtmDataTypes;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.CoDIA.CodiaLayer;
using ZenbeFen.Frameworks.GenericUI.DtmDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities;
using ZenbeFen.Frameworks.GenericUI.GenericInterfaces.Common;
using ZenbeFen.Frameworks.GenericUI.Logic.Messages;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.CoDIA;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;

// The GenericUI DTM bridge on CoDIA (missing from the repo; written from its users 016, 004, 015, 019 and
// the IDtmBridge contract): what the user interface gets from the DTM through its control port.
namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.CoDIA
{
	/// <summary>
	/// The bridge of a <see cref="CodiaDtmUserInterfaceBase"/>: the GUI configuration (the file the module
	/// configuration names with the attribute GuiConfiguration, relative to the program), the port's
	/// resource manager and services, the control factory the configuration names, the DTM state and the
	/// command factory (help, invoke and cancel a DTM function).
	/// </summary>
	public class CodiaDtmBridge : IDtmBridge, IDtmCommandFactory, IEddCommandFactory
	{
		private readonly CodiaDtmUserInterfaceBase _UserInterface;
		private IGuiConfiguration _GuiConfiguration;
		private IGuiControlFactory _GuiControlFactory;
		private CodiaDtmInfo _DtmInfo;

		public CodiaDtmBridge(CodiaDtmUserInterfaceBase userInterface)
		{
			DbC.RequireParameterNotNull(this, userInterface);
			_UserInterface = userInterface;
		}

		public CodiaControlPort ControlPort
		{
			get { return _UserInterface.ControlPort; }
		}

		public ServiceManager ServiceManager
		{
			get { return ControlPort.ServiceManager; }
		}

		public bool IsDisposed
		{
			get { return _UserInterface.IsDisposed || ControlPort == null || ControlPort.IsDisposed; }
		}

		public bool IsInitialized
		{
			get { return ControlPort != null; }
		}

		/// <summary>The frame lets the DTM open its own dialogs (help).</summary>
		public bool PrivateDialogsAllowed
		{
			get { return true; }
		}

		public IGuiConfiguration GuiConfiguration
		{
			get
			{
				if (_GuiConfiguration == null)
				{
					string file = ControlPort.GetConfigAttribute("GuiConfiguration");
					DbC.Require(this, !string.IsNullOrEmpty(file), "The module configuration names no GuiConfiguration file.");
					_GuiConfiguration = new GuiConfiguration(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file));
				}
				return _GuiConfiguration;
			}
		}

		public IResourceManager ResourceManager
		{
			get { return ControlPort.ResourceManager; }
		}

		public IDtmUserInterface DtmUserInterface
		{
			get { return _UserInterface; }
		}

		public IGuiControlFactory GuiControlFactory
		{
			get
			{
				if (_GuiControlFactory == null)
				{
					_GuiControlFactory = (IGuiControlFactory)GuiConfiguration.PresentationSettings.GuiControlFactoryReference.CreateInstance();
				}
				return _GuiControlFactory;
			}
		}

		public IDtmInfo DtmInfo
		{
			get { return _DtmInfo ?? (_DtmInfo = new CodiaDtmInfo(this)); }
		}

		public IDtmCommandFactory DtmCommandFactory
		{
			get { return this; }
		}

		/// <summary>Opens a menu (a menu button, an image's menu link); EDD methods are run by the observer manager's method observers.</summary>
		public IEddCommandFactory EddCommandFactory
		{
			get { return this; }
		}

		public IEddExecuteCommand CreateEddExecuteCommand(IEddEntity entity)
		{
			return new OpenMenuCommand(this, entity);
		}

		/// <summary>Both display modes open the menu in the display area: no dialog area is built here.</summary>
		public IEddExecuteCommand CreateEddExecuteCommand(IEddEntity menu, DisplayMode displayMode)
		{
			return new OpenMenuCommand(this, menu);
		}

		public IObserverManager ObserverManager
		{
			get { return ServiceManager.DataAccessService.Client; }
		}

		/// <summary>A DTM function the user interface offers (a toolbar button, a method's result), run on the port's function execution service.</summary>
		public IDtmFunction DtmFunction(string functionId)
		{
			return functionId == null ? null : new CodiaDtmFunction(this, functionId);
		}

		public IDtmShowHelpCommand CreateDtmShowHelpCommand(HelpOrigin origin, string helpContext)
		{
			return new ShowHelpCommand(this, helpContext);
		}

		public IDtmShowErrorMessageCommand CreateDtmShowErrorMessageCommand(string message)
		{
			return new ShowErrorMessageCommand(message);
		}

		public IDtmFunctionInvokeCommand CreateDtmFunctionInvokeCommand(string functionId)
		{
			return new FunctionCommand(this, functionId, null);
		}

		public IDtmFunctionCancelCommand CreateDtmFunctionCancelCommand(GuiCommandFinishedEventArgs functionHandle)
		{
			FunctionFinishedEventArgs function = functionHandle as FunctionFinishedEventArgs;
			return new FunctionCommand(this, null, function == null ? null : function.FunctionHandle);
		}

		/// <summary>
		/// A DTM function: its label the one the application server lists for it, else its id; enabled while a
		/// function execution service is bound to the port.
		/// </summary>
		private sealed class CodiaDtmFunction : IDtmFunction
		{
			private readonly CodiaDtmBridge _Bridge;

			public CodiaDtmFunction(CodiaDtmBridge bridge, string id)
			{
				_Bridge = bridge;
				Id = id;
			}

			public string Id { get; private set; }

			public bool IsEnabled
			{
				get { return !_Bridge.IsDisposed && _Bridge.ServiceManager.FunctionExecutionService.Server != null; }
			}

			public bool IsVisible
			{
				get { return true; }
			}

			public string Text
			{
				get
				{
					var server = _Bridge.ControlPort == null ? null : _Bridge.ControlPort.ApplicationServer;
					var function = server == null ? null : System.Linq.Enumerable.FirstOrDefault(server.Functions, f => f.Name == Id);
					return function == null || string.IsNullOrEmpty(function.Label) ? Id : function.Label;
				}
			}

			public System.Drawing.Image Image
			{
				get { return null; }
			}

			private EventHandler _FunctionChanged;

			/// <summary>A new subscriber is told the function's state through the user interface's message loop (after it has joined).</summary>
			public event EventHandler FunctionChanged
			{
				add
				{
					_FunctionChanged += value;
					System.Windows.Forms.Control ui = _Bridge._UserInterface;
					if (ui.IsHandleCreated) ui.BeginInvoke(new System.Windows.Forms.MethodInvoker(Tell));
					else ui.HandleCreated += TellWhenCreated;
				}
				remove { _FunctionChanged -= value; }
			}

			private void TellWhenCreated(object sender, EventArgs e)
			{
				_Bridge._UserInterface.HandleCreated -= TellWhenCreated;
				_Bridge._UserInterface.BeginInvoke(new System.Windows.Forms.MethodInvoker(Tell));
			}

			private void Tell()
			{
				EventHandler changed = _FunctionChanged;
				if (changed != null && !_Bridge.IsDisposed) changed(this, EventArgs.Empty);
			}
		}

		/// <summary>The DTM state: the frame's user (module attribute UserRole) on the port's data source.</summary>
		private sealed class CodiaDtmInfo : DtmInfo
		{
			private readonly CodiaDtmBridge _Bridge;

			public CodiaDtmInfo(CodiaDtmBridge bridge)
			{
				_Bridge = bridge;
				string role = bridge.ControlPort.GetConfigAttribute("UserRole");
				ReplaceUserRoleId(string.IsNullOrEmpty(role) ? DtmUserRole.UNKNOWN : (DtmUserRole)Enum.Parse(typeof(DtmUserRole), role));
				SetDataSource(new DtmDataSourceInfo(DtmDataSourceType.Device, DtmDataSourceState.Online));
			}

			public override GuiBarProgressItemSettings ProgressBarSettings
			{
				get { return null; }
			}

			public override string GetLanguageId
			{
				get { return _Bridge.GuiConfiguration.DtmSettings.DefaultLanguageId.Name; }
			}
		}

		/// <summary>Shows the DTM's help file (HelpSettings.DtmHelpFile of the GUI configuration) at the context.</summary>
		private sealed class ShowHelpCommand : IDtmShowHelpCommand
		{
			private readonly CodiaDtmBridge _Bridge;
			private readonly string _HelpContext;

			public ShowHelpCommand(CodiaDtmBridge bridge, string helpContext)
			{
				_Bridge = bridge;
				_HelpContext = helpContext;
			}

			public void Execute()
			{
				GuiConfigurationBase configuration = (GuiConfigurationBase)_Bridge.GuiConfiguration;
				ValueItem file = new GuiConfigurationNavigator(configuration.GlobalConfigurationSection)._DtmHelpSettings.DtmHelpFile.Value;
				string path = file == null ? null : configuration.LocateFile(file.Value.ToString());
				if (path == null)
				{
					Log.Warn(this, "The GUI configuration names no help file that exists.");
					return;
				}
				_Bridge.DtmUserInterface.SendMessage(new GuiDtmShowHelpMessage(null, path, _HelpContext));
			}
		}

		/// <summary>
		/// Opens a menu: the path of names from the navigation root down to it (the menu under the menu shown
		/// in the display area, else wherever it stands under the root menu; one outside it after the shown
		/// menu's path) goes to the navigation area, which selects what its tree holds and hands the rest to
		/// the display area.
		/// </summary>
		private sealed class OpenMenuCommand : IEddExecuteCommand
		{
			private readonly CodiaDtmBridge _Bridge;
			private readonly IEddEntity _Menu;

			public OpenMenuCommand(CodiaDtmBridge bridge, IEddEntity menu)
			{
				_Bridge = bridge;
				_Menu = menu;
			}

			public event GuiCommandFinishedEventHandler Finished;

			public void Execute()
			{
				GuiDtmDisplayAreaGetCurrentMenuMessage current = new GuiDtmDisplayAreaGetCurrentMenuMessage();
				_Bridge.DtmUserInterface.SendMessage(current);
				IEddManagedMenuItem root = current.CurrentMenu;
				while (root != null && root.GetParentManagedMenuItem(false) != null) root = root.GetParentManagedMenuItem(false);
				IEddManagedMenuItem menu = Find(current.CurrentMenu) ?? Find(root);
				ArrayList names = new ArrayList();
				for (IEddManagedMenuItem item = menu ?? current.CurrentMenu; item != null && item.GetParentManagedMenuItem(false) != null; item = item.GetParentManagedMenuItem(false))
				{
					names.Insert(0, item.Entity.EntityName);
				}
				if (menu == null) names.Add(_Menu.EntityName);
				_Bridge.DtmUserInterface.SendMessage(new GuiDtmNavigationAreaOpenMenuMessage(names));
				if (Finished != null) Finished(this, new GuiCommandFinishedEventArgs());
			}

			/// <summary>The first menu of the command's menu's name at or under the item (depth first), or null.</summary>
			private IEddManagedMenuItem Find(IEddManagedMenuItem item)
			{
				if (item == null || item.Entity.EntityName == _Menu.EntityName) return item;
				foreach (IEddManagedItem child in item.ChildItems)
				{
					IEddManagedMenuItem found = Find(child as IEddManagedMenuItem);
					if (found != null) return found;
				}
				return null;
			}

			public void Dispose()
			{
			}
		}

		private sealed class ShowErrorMessageCommand : IDtmShowErrorMessageCommand
		{
			private readonly string _Message;

			public ShowErrorMessageCommand(string message)
			{
				_Message = message;
			}

			public void Execute()
			{
				Log.Error(this, _Message);
			}
		}

		/// <summary>The handle of a started DTM function, handed on to cancel it.</summary>
		private sealed class FunctionFinishedEventArgs : GuiCommandFinishedEventArgs
		{
			public FunctionFinishedEventArgs(FunctionInstanceHandle functionHandle)
			{
				FunctionHandle = functionHandle;
			}

			public FunctionInstanceHandle FunctionHandle { get; private set; }
		}

		/// <summary>
		/// Invokes a DTM function (a function id) or cancels a started one (a handle) on the port's function
		/// execution service; finished when the service answered.
		/// </summary>
		private sealed class FunctionCommand : IDtmFunctionInvokeCommand, IDtmFunctionCancelCommand
		{
			private readonly CodiaDtmBridge _Bridge;
			private readonly string _FunctionId;
			private readonly FunctionInstanceHandle _FunctionHandle;

			public FunctionCommand(CodiaDtmBridge bridge, string functionId, FunctionInstanceHandle functionHandle)
			{
				_Bridge = bridge;
				_FunctionId = functionId;
				_FunctionHandle = functionHandle;
			}

			public event GuiCommandFinishedEventHandler Finished;

			public void Execute()
			{
				SequenceContext context = new SequenceContext();
				context.ContextInformation.SequenceFunction = Sequence_Execute;
				CoRoutine.ExecuteSequence(context);
			}

			/// <summary>The function execution service starts a function by its id alone; the arguments are not handed on.</summary>
			public void Execute(object[] arguments)
			{
				Execute();
			}

			private void Sequence_Execute(SequenceContext context)
			{
				IFunctionExecutionServer server = _Bridge.ServiceManager.FunctionExecutionService.Server;
				FunctionInstanceHandle handle = _FunctionHandle;
				if (server == null)
				{
					Log.Error(this, "No function execution service is bound to the user interface's port.");
				}
				else if (_FunctionId != null)
				{
					server.InvokeFunctionRequest(context.RequestIdentifier, new FunctionIdentifier(_FunctionId), new FunctionParameters());
					context.Yield();
					InvokeFunctionResponse response = context.ExecutionResult.Result as InvokeFunctionResponse;
					handle = response == null ? null : response.FunctionHandle;
					if (!context.ExecutionResult.IsSuccessful()) Log.Error(this, "The DTM function " + _FunctionId + " did not start.");
				}
				else if (handle != null)
				{
					server.CancelRequest(context.RequestIdentifier, handle);
					context.Yield();
				}
				GuiCommandFinishedEventHandler finished = Finished;
				if (finished != null) finished(this, new FunctionFinishedEventArgs(handle));
			}
		}
	}
}
