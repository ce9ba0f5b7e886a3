/*
 * Builds a running device application and a GenericUI bridge over it for tests. Creating a host
 * starts the ApplicationServer from its default configuration. It then points a
 * CodiaObserverManager at the data-access service of the chosen DeviceModel port and links the
 * UserInterface and the Bridge to each other. Offline and Online reach the device model's datasets
 * so tests can write values directly. Tests call Ui.InitializeUserInterface after construction and
 * dispose the host, which shuts the server down.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using CoDIA.Extension.Frameworks.DataObjects;
using CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.ApplicationModuleBuilder;
using CoDIA.Infrastructure.Localization;
using ZenbeFen.Components.CoDIA.DeviceModel.dTRANS_T07;
using ZenbeFen.Frameworks.GenericUI.Commands;
using ZenbeFen.Frameworks.GenericUI.Configuration;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.Data.DtmDataTypes;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.CoDIA;
using ZenbeFen.Frameworks.GenericUI.DtmDataTypes;
using ZenbeFen.Frameworks.GenericUI.GenericInterfaces.Common;
using ZenbeFen.Frameworks.GenericUI.Logic.Controls;
using ZenbeFen.Frameworks.GenericUI.Observers;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;

namespace dTRANS_T07.Tests.GenericUI.Logic
{
    /// <summary>
    /// Starts the DTM as the frame does and joins the GenericUI logic to the device model's data access the
    /// way a DTM user interface does: the bridge's observer manager is the client of a data-access port, the
    /// user interface's message bus is 014's DtmUserInterfaceLogic. The host part (the user interface
    /// control and the bridge, whose own classes are not in the repository) is the smallest that runs it.
    /// </summary>
    public sealed class GenericUIHost : IDisposable
    {
        /// <summary>
        /// As a field initializer, the server starts before the constructor body, which needs its
        /// DeviceModel module.
        /// </summary>
        public readonly ApplicationServer Server = ApplicationServer.Start(ApplicationServer.DefaultConfigurationFile);
        public readonly Bridge DtmBridge;
        public readonly UserInterface Ui;

        public GenericUIHost(string port = "OfflineDataAccessPort")
        {
            // The port's GetService takes the observer manager itself, and the service it returns
            // becomes the manager's DataAccess; the port name picks offline or online data.
            CodiaObserverManager observers = new CodiaObserverManager();
            observers.DataAccess = ((DirectDataAccessProviderPortBase)Server.GetModule("DeviceModel").GetPort(port)).GetService(observers);
            // The user interface is created first because the Bridge takes it, and only then gets
            // the bridge assigned back.
            Ui = new UserInterface();
            DtmBridge = new Bridge(Ui, observers);
            Ui.DtmBridge = DtmBridge;
        }

        public OfflineDeviceModelDataset Offline
        {
            // The module's Dataset holds the offline dataset as its DataObjectContainer; tests
            // write through its Model and expect the managed items to follow.
            get { return (OfflineDeviceModelDataset)((Dataset)Server.GetModule("DeviceModel").Dataset).DataObjectContainer; }
        }

        public OnlineDeviceModelDataset Online
        {
            // Always the online port's dataset, whatever port was passed to the constructor.
            get { return (OnlineDeviceModelDataset)((DirectDataAccessProviderPortBase)Server.GetModule("DeviceModel").GetPort("OnlineDataAccessPort")).Dataset; }
        }

        public void Dispose()
        {
            // Only the server is shut down here; the user interface is not disposed.
            Server.Shutdown();
        }

        public sealed class Info : DtmInfo
        {
            /// <summary>
            /// Starts in the Operator role until ChangeUserRole replaces it.
            /// </summary>
            public Info()
            {
                ReplaceUserRoleId(DtmUserRole.Operator);
            }

            /// <summary>The frame's user changes to the role.</summary>
            public void ChangeUserRole(DtmUserRole role)
            {
                ReplaceUserRoleId(role);
            }

            /// <summary>
            /// No progress-bar settings, and English as the language id.
            /// </summary>
            public override GuiBarProgressItemSettings ProgressBarSettings { get { return null; } }
            public override string GetLanguageId { get { return "en"; } }
        }

        /// <summary>The host's resources: the default texts and blank 16x16 images.</summary>
        public sealed class BlankResources : IResourceManager
        {
            public string GetString(LocalizedString text) { return text.DefaultText; }
            public Bitmap GetImage(LocalizedImage image) { return new Bitmap(16, 16); }
        }

        public sealed class Bridge : IDtmBridge
        {
            private readonly IDtmUserInterface _Ui;
            private readonly IObserverManager _Observers;
            /// <summary>
            /// Each bridge has its own Info and reads its own configuration from
            /// GuiConfigurationTests.ConfigurationFile.
            /// </summary>
            private readonly IDtmInfo _Info = new Info();
            private readonly IGuiConfiguration _Configuration = new GuiConfiguration(GuiConfigurationTests.ConfigurationFile);

            public Bridge(IDtmUserInterface ui, IObserverManager observers)
            {
                _Ui = ui;
                _Observers = observers;
            }

            public bool IsDisposed { get { return false; } }
            public bool IsInitialized { get { return true; } }
            public bool PrivateDialogsAllowed { get { return false; } }
            public IGuiConfiguration GuiConfiguration { get { return _Configuration; } }
            /// <summary>
            /// A new BlankResources and a new DX control factory are returned on every read, and
            /// both command factories and DtmFunction give null.
            /// </summary>
            public IResourceManager ResourceManager { get { return new BlankResources(); } }
            public IDtmUserInterface DtmUserInterface { get { return _Ui; } }
            public IGuiControlFactory GuiControlFactory { get { return new ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.GuiControlFactory(); } }
            public IDtmInfo DtmInfo { get { return _Info; } }
            public IDtmCommandFactory DtmCommandFactory { get { return null; } }
            public IEddCommandFactory EddCommandFactory { get { return null; } }
            public IObserverManager ObserverManager { get { return _Observers; } }
            public IDtmFunction DtmFunction(string functionId) { return null; }
        }

        /// <summary>The user interface control's part: its message bus and root menu manager are 014's logic (as in 011).</summary>
        public sealed class UserInterface : IDtmUserInterface
        {
            private readonly DtmUserInterfaceLogic _Logic;

            public UserInterface()
            {
                // The logic receives this control at once, while DtmBridge is set later by the
                // host; the tests call InitializeUserInterface only after the host's constructor
                // has set it.
                _Logic = new DtmUserInterfaceLogic(this);
            }

            public IDtmBridge DtmBridge { get; set; }
            public DtmUserInterfaceLogic Logic { get { return _Logic; } }

            public IDtmBridge GetDtmBridge() { return DtmBridge; }
            /// <summary>
            /// Initialization, the initialized event, the root menu manager, client registration
            /// and message sending all pass straight to the logic.
            /// </summary>
            public void InitializeUserInterface() { _Logic.InitializeUserInterface(); }
            public event EventHandler UserInterfaceInitialized { add { _Logic.UserInterfaceInitialized += value; } remove { _Logic.UserInterfaceInitialized -= value; } }
            public IDtmUserInterfaceBuilder CreateDtmUserInterfaceBuilder() { return null; }
            public IEddMenuManager DtmRootMenuManager { get { return _Logic.DtmRootMenuManager; } }
            public void RegisterClient(IGuiInteractionClient client) { _Logic.RegisterClient(client); }
            public void UnregisterClient(IGuiInteractionClient client) { _Logic.UnregisterClient(client); }
            public void SendMessage(IGuiMessage message) { _Logic.SendMessage(message); }

            /// <summary>
            /// Locking, content, synchronizing and control members do nothing or return 0 or null,
            /// and their events ignore added handlers.
            /// </summary>
            public int GuiLockLevel { get { return 0; } }
            public event EventHandler GuiLockLevelChanged { add { } remove { } }
            public void BeginGuiLock() { }
            public void EndGuiLock() { }
            public Image GetContentForOnlineProtector() { return null; }
            public ISynchronizeInvoke2 SynchronizeInvoke { get { return null; } }
            public void AddControl(IGuiControl control) { }
            public string Name { get; set; }
            public bool Enabled { get; set; }
            public bool Visible { get; set; }
            public event EventHandler Click { add { } remove { } }
            public event EventHandler EnabledChanged { add { } remove { } }
            public event EventHandler VisibleChanged { add { } remove { } }
            public bool IsDisposed { get { return false; } }
            /// <summary>
            /// Disposing the control disposes the logic.
            /// </summary>
            public void Dispose() { _Logic.Dispose(); }
        }
    }
}
