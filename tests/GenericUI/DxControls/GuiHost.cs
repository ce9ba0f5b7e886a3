// Test host of the GenericUI controls (008) under Xvfb: the DTM bridge, user interface and observer
// manager that the DTM host program (not in the repository) hands in, as small test doubles. The
// observers give each EDD entity of a menu its label and its variable data (type, value, enumeration)
// from the device description (stubs/Device/description); WriteValue keeps the written value.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using CoDIA.Infrastructure.Localization;
using ZenbeFen.Frameworks.GenericUI.Configuration;
using ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.DtmDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Logic.Components;
using ZenbeFen.Frameworks.GenericUI.Logic.Controls;
using ZenbeFen.Frameworks.GenericUI.Observers;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;
using ZenbeFen.Frameworks.GenericUI.EddEntities.Properties;

namespace dTRANS_T07.Tests.GenericUI.DxControls
{
    /// <summary>An object of an interface whose members are answered by name (unnamed ones give the default
    /// value); a ValueChanged handler is called as soon as it is added.</summary>
    internal class Double<T> : RealProxy
    {
        /// <summary>
        /// Answers keyed by member name, or by "name/argument count" when one arity needs its own
        /// answer. Property getters are keyed without their get_ prefix.
        /// </summary>
        private readonly Dictionary<string, Func<object[], object>> _Members;

        /// <summary>
        /// The proxy is created for T, so GetTransparentProxy can be cast to T.
        /// </summary>
        private Double(Dictionary<string, Func<object[], object>> members) : base(typeof(T)) { _Members = members; }

        public static T Create(Dictionary<string, Func<object[], object>> members)
        {
            return (T)new Double<T>(members).GetTransparentProxy();
        }

        /// <summary>
        /// Every call made on the transparent proxy arrives here as a message.
        /// </summary>
        public override IMessage Invoke(IMessage message)
        {
            IMethodCallMessage call = (IMethodCallMessage)message;
            MethodInfo method = (MethodInfo)call.MethodBase;
            Func<object[], object> adder;
            // A registered add_ValueChanged receives the handler together with the proxy itself,
            // so it can keep the handler and later call it with the proxy as sender.
            if (method.Name == "add_ValueChanged" && _Members.TryGetValue("add_ValueChanged", out adder))
            {
                adder(new object[] { call.Args[0], GetTransparentProxy() });
                return new ReturnMessage(null, null, 0, call.LogicalCallContext, call);
            }
            // Without a registered adder, the handler is called once at once with the proxy as
            // sender and is not kept, so later changes are never reported.
            if (method.Name == "add_ValueChanged")
            {
                // An observer tells its value as soon as it is watched.
                ((EventHandler)call.Args[0])(GetTransparentProxy(), EventArgs.Empty);
                return new ReturnMessage(null, null, 0, call.LogicalCallContext, call);
            }
            // "get_Value" becomes "Value"; other names, including setters, keep their full name.
            string name = method.Name.StartsWith("get_") ? method.Name.Substring(4) : method.Name;
            Func<object[], object> member;
            // The lookup tries "name/count" first, for example "Create/1", and then the bare name.
            object result = _Members.TryGetValue(name + "/" + call.ArgCount, out member) || _Members.TryGetValue(name, out member)
                ? member(call.Args)
                : method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
            return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
        }
    }

    /// <summary>The DTM's bridge, user interface and EDD data for the controls, over the device description.</summary>
    internal class GuiHost
    {
        /// <summary>
        /// Three directories above the test binaries; the description stub and the GUI
        /// configuration are resolved from here.
        /// </summary>
        private static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", ".."));
        private readonly Dictionary<string, XElement> _Variables;
        private readonly Dictionary<string, XElement> _Enumerations;
        private readonly Dictionary<string, string[]> _Menus = new Dictionary<string, string[]>();
        /// <summary>
        /// Current value of each variable. It is seeded from the description's default when the
        /// variable is first observed, and replaced by WriteValue and SetValue.
        /// </summary>
        private readonly Dictionary<string, object> _Values = new Dictionary<string, object>();
        private readonly Dictionary<string, string> _Styles = new Dictionary<string, string>();
        private readonly Dictionary<string, EddVariableHandling> _Handlings = new Dictionary<string, EddVariableHandling>();
        /// <summary>
        /// One action per ValueChanged registration on a variable observer; SetValue calls them
        /// all, and they are never removed.
        /// </summary>
        private readonly Dictionary<string, List<Action>> _ValueListeners = new Dictionary<string, List<Action>>();

        public GuiHost()
        {
            XDocument description = XDocument.Load(Path.Combine(Root, "stubs", "Device", "description", "dTRANS_T07.xml"));
            // ToDictionary throws if two variables or two enumerations share a name.
            _Variables = description.Root.Elements("Variable").ToDictionary(v => (string)v.Attribute("Name"));
            _Enumerations = description.Root.Elements("Enumeration").ToDictionary(e => (string)e.Attribute("Name"));
            foreach (XElement menu in description.Root.Elements("Menu"))
            {
                // Items are split on single spaces. DefineMenu can later replace a menu of the
                // same name.
                _Menus[(string)menu.Attribute("Name")] = ((string)menu.Attribute("Items")).Split(' ');
            }
            Configuration = new GuiConfiguration(Path.Combine(Root, "config", "GuiConfiguration.xml"));
            // The user interface double's members call into Logic only when invoked, so they work
            // once Logic has been assigned by this statement. UserInterface is assigned inline so
            // Logic is constructed with it.
            Logic = new DtmUserInterfaceLogic(UserInterface = Double<IDtmUserInterface>.Create(new Dictionary<string, Func<object[], object>>
            {
                { "RegisterClient", a => { Logic.RegisterClient((IGuiInteractionClient)a[0]); return null; } },
                { "UnregisterClient", a => { Logic.UnregisterClient((IGuiInteractionClient)a[0]); return null; } },
                { "SendMessage", a => { Logic.SendMessage((IGuiMessage)a[0]); return null; } },
                { "GetDtmBridge", a => Bridge },
                { "Name", a => "DtmUserInterface" },
                { "Visible", a => true },
                { "Enabled", a => true },
            }));
            // CreateObserver answers for every entity, and there is no synchronizing object, so
            // observer updates are not marshalled to another thread.
            IObserverManager observers = Double<IObserverManager>.Create(new Dictionary<string, Func<object[], object>>
            {
                { "CreateObserver", a => CreateObserver((IEddEntity)a[0], (Type)a[1]) },
                { "GetObserverUpdatesConsumerSynchronizingObject", a => null },
            });
            // The bridge's members read the host's properties at call time, so the Factory and
            // Resources set by field initializers are returned. DtmInfo builds new doubles on each
            // call, reporting an online data source and an empty user role.
            Bridge = Double<IDtmBridge>.Create(new Dictionary<string, Func<object[], object>>
            {
                { "IsInitialized", a => true },
                { "GuiConfiguration", a => Configuration },
                { "ResourceManager", a => Resources },
                { "DtmUserInterface", a => UserInterface },
                { "GuiControlFactory", a => Factory },
                { "ObserverManager", a => observers },
                { "DtmInfo", a => Double<IDtmInfo>.Create(new Dictionary<string, Func<object[], object>>
                    {
                        { "DataSource", b => Double<IDtmDataSourceInfo>.Create(new Dictionary<string, Func<object[], object>> { { "DataSourceState", c => DtmDataSourceState.Online } }) },
                        { "User", b => Double<IDtmUserInfo>.Create(new Dictionary<string, Func<object[], object>> { { "UserRole", c => DtmUserRole.Empty } }) },
                    }) },
            });
        }

        public GuiConfiguration Configuration { get; private set; }
        public IDtmUserInterface UserInterface { get; private set; }
        public DtmUserInterfaceLogic Logic { get; private set; }
        public IDtmBridge Bridge { get; private set; }
        public readonly IGuiControlFactory Factory = new GuiControlFactory();
        public readonly IResourceManager Resources = new ImageResourceManager();

        /// <summary>A menu of the description's variables (the description's own menus name items it does not define);
        /// an item in single quotes is a static text.</summary>
        public void DefineMenu(string name, params string[] items)
        {
            // Replaces the item list, including a menu of the same name taken from the
            // description.
            _Menus[name] = items;
        }

        /// <summary>The EDD style of a menu (WIZARD, PAGE, GROUP, ...).</summary>
        public void DefineStyle(string menu, string style)
        {
            _Styles[menu] = style;
        }

        /// <summary>The handling of a variable (read and write where none is defined).</summary>
        public void DefineHandling(string variable, EddVariableHandling handling)
        {
            _Handlings[variable] = handling;
        }

        /// <summary>A new value of a variable, told to its observers.</summary>
        public void SetValue(string variable, object value)
        {
            _Values[variable] = value;
            List<Action> listeners;
            // The value is stored first, then each listener is called. The ToArray copy keeps the
            // loop valid if a listener registers another listener.
            if (_ValueListeners.TryGetValue(variable, out listeners)) foreach (Action listener in listeners.ToArray()) listener();
        }

        /// <summary>The value the device took through the editors.</summary>
        public object ValueOf(string variable)
        {
            object value;
            // Null when no observer has seeded the variable and nothing has written it.
            return _Values.TryGetValue(variable, out value) ? value : null;
        }

        /// <summary>The managed tree of a menu, built by the logic (014) as the DTM builds it.</summary>
        public EddManagedMenuItem BuildMenu(string name)
        {
            // Each call builds a new manager, initialized with the logic and then the bridge, and
            // roots it at the named menu with offline access.
            EddMenuManager manager = new EddMenuManager();
            manager.Initialize(Logic);
            manager.Initialize(Bridge);
            manager.SetRootMenuByName(name, EddAccessType.Offline);
            return (EddManagedMenuItem)manager.RootMenuItem;
        }

        /// <summary>The control of a menu of the started DTM's offline data (tests/GenericUI/Logic/GenericUIHost), as its
        /// user interface's menu manager builds it.</summary>
        public static Control MenuControl(dTRANS_T07.Tests.GenericUI.Logic.GenericUIHost host, string menu)
        {
            // The user interface is initialized before its root menu manager is used.
            host.Ui.InitializeUserInterface();
            host.Ui.DtmRootMenuManager.SetRootMenuByName(menu, EddAccessType.Offline);
            IEddMenuPresentationComponent component = (IEddMenuPresentationComponent)((EddManagedMenuItem)host.Ui.DtmRootMenuManager.RootMenuItem).CreatePresentation();
            component.Initialize(host.Ui);
            component.Initialize(host.DtmBridge);
            return (Control)component.MenuControl;
        }

        private object CreateObserver(IEddEntity entity, Type observerType)
        {
            string name = entity.EntityRef.EntityName;
            // Every observer reports itself not disposed. Any observer type not matched below gets
            // only that and default values.
            Dictionary<string, Func<object[], object>> members = new Dictionary<string, Func<object[], object>> { { "IsDisposed", a => false } };
            // The label is the entity's name, which is why the tests match labels by variable
            // name.
            if (observerType == typeof(IEddLabelObserver)) members["Value"] = a => name;
            else if (observerType == typeof(IEddValidityObserver)) members["Value"] = a => true;
            else if (observerType == typeof(IEddHelpObserver) || observerType == typeof(IEddHelpLinkObserver)) members["Value"] = a => string.Empty;
            else if (observerType == typeof(IEddMenuItemsObserver)) members["Value"] = a => MenuItems(name);
            else if (observerType == typeof(IEddStyleObserver)) members["Value"] = a => _Styles.ContainsKey(name) ? _Styles[name] : string.Empty;
            else if (observerType == typeof(IEddVariableObserver)) AddVariable(name, members);
            // The observer type is known only at run time, so Double of that type is built and its
            // Create method called by reflection.
            return typeof(Double<>).MakeGenericType(observerType).GetMethod("Create").Invoke(null, new object[] { members });
        }

        private IEddMenuItem[] MenuItems(string menu)
        {
            string[] items;
            if (!_Menus.TryGetValue(menu, out items)) return new IEddMenuItem[0];
            // An item in single quotes becomes static text with its quotes trimmed. Any other name
            // is a variable if the description defines it, and otherwise a menu, so an unknown
            // name turns into an empty menu.
            return items.Select(item => item.StartsWith("'") ? new EddStaticTextMenuItem(item.Trim('\''))
                : (IEddMenuItem)new EddEntityMenuItem(new EddEntityRef(item, _Variables.ContainsKey(item) ? EddEntityType.Var : EddEntityType.Menu), EddMenuItemQualifiers.None)).ToArray();
        }

        private void AddVariable(string name, Dictionary<string, Func<object[], object>> members)
        {
            XElement variable;
            // A name that is not a description variable gets no value members, so its observer
            // answers only with defaults.
            if (!_Variables.TryGetValue(name, out variable)) return;
            string type = (string)variable.Attribute("Type");
            // "ENUM…" maps to enumerated, "BITENUM…" to bit-enumerated, FLOAT to float and
            // STRING_ASCII to string; any other type is treated as an unsigned integer.
            EddVariableTypeCode code = type.StartsWith("ENUM") ? EddVariableTypeCode.VTC_Enumerated
                : type.StartsWith("BITENUM") ? EddVariableTypeCode.VTC_BitEnumerated
                : type == "FLOAT" ? EddVariableTypeCode.VTC_Float
                : type == "STRING_ASCII" ? EddVariableTypeCode.VTC_String : EddVariableTypeCode.VTC_UnsignedInteger;
            IEddVariableType variableType = Double<IEddVariableType>.Create(new Dictionary<string, Func<object[], object>> { { "VariableTypeCode", a => code }, { "ScalingFactor", a => 1.0 } });
            string text = (string)variable.Attribute("Default");
            // Floats are parsed with the invariant culture, so "21.5" reads the same on any
            // locale. Every non-string, non-float type goes through uint.Parse, which throws on a
            // missing or non-integer default.
            object initial = code == EddVariableTypeCode.VTC_String ? (object)text : code == EddVariableTypeCode.VTC_Float ? (object)float.Parse(text, System.Globalization.CultureInfo.InvariantCulture) : (object)uint.Parse(text);
            // The default only seeds a missing value, so a value set earlier by SetValue or
            // WriteValue survives a new observer.
            if (!_Values.ContainsKey(name)) _Values[name] = initial;
            XElement enumeration = null;
            string enumerationName = (string)variable.Attribute("Enumeration");
            // An enumeration name that the description does not define leaves the variable with no
            // enum items.
            if (enumerationName != null) _Enumerations.TryGetValue(enumerationName, out enumeration);
            IEddEnumItem[] items = enumeration == null ? new IEddEnumItem[0] : enumeration.Elements("Item")
                .Select(i => (IEddEnumItem)new EddEnumItem(uint.Parse((string)i.Attribute("Value")), (string)i.Attribute("Label"), string.Empty)).ToArray();
            // The value is read at call time, so it reflects later writes.
            members["Value"] = a => new EddVariableValue(_Values[name], variableType);
            members["EnumItems"] = a => items;
            members["Unit"] = a => string.Empty;
            members["DisplayFormat"] = a => string.Empty;
            members["EditFormat"] = a => string.Empty;
            members["Ranges"] = a => new IEddRangeInterval[0];
            members["Handling"] = a => _Handlings.ContainsKey(name) ? _Handlings[name] : EddVariableHandling.Read | EddVariableHandling.Write;
            // WriteValue stores the native value and reports success, but does not call the
            // listeners; only SetValue notifies them.
            members["WriteValue"] = a => { _Values[name] = ((IEddVariableValue)a[0]).NativeValue; return true; };
            // Each registration keeps the handler with the proxy as sender for SetValue, and calls
            // it once at once so the control shows the current value.
            members["add_ValueChanged"] = a =>
            {
                EventHandler handler = (EventHandler)a[0];
                object observer = a[1];
                if (!_ValueListeners.ContainsKey(name)) _ValueListeners[name] = new List<Action>();
                _ValueListeners[name].Add(() => handler(observer, EventArgs.Empty));
                handler(observer, EventArgs.Empty);
                return null;
            };
        }

        /// <summary>Texts from their defaults, each image a small coloured square.</summary>
        private class ImageResourceManager : DefaultTextResourceManager, IResourceManager
        {
            /// <summary>
            /// This hides the base GetImage; re-implementing IResourceManager makes calls through
            /// the interface reach this method. The red component varies with the image's hash,
            /// from 60 to 187.
            /// </summary>
            public new Bitmap GetImage(LocalizedImage image)
            {
                Bitmap bitmap = new Bitmap(16, 16);
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.FromArgb(255, 60 + (image.GetHashCode() & 0x7F), 120, 200));
                }
                return bitmap;
            }
        }

        /// <summary>Shows a control in a form, runs the message loop while the check is false (at most 10 s), then
        /// runs the action while the form is shown.</summary>
        public static void Show(Control control, Size size, Func<bool> done, Action whileShown = null)
        {
            // The form sits at the screen origin with the requested client size.
            using (Form form = new Form { ClientSize = size, StartPosition = FormStartPosition.Manual, Location = Point.Empty })
            {
                // The control is docked to fill the form, so its size follows the form's client
                // size.
                control.Dock = DockStyle.Fill;
                form.Controls.Add(control);
                form.Show();
                // The check is polled for up to 10 seconds. A timeout does not throw; the action
                // still runs and the test's own assertions report the failure.
                DateTime end = DateTime.UtcNow.AddSeconds(10);
                while (DateTime.UtcNow < end && !done())
                {
                    Application.DoEvents();
                    Thread.Sleep(20);
                }
                // About ten more rounds of roughly 20 ms each let pending layout and painting
                // settle before the action runs.
                for (int i = 0; i < 10; i++) { Application.DoEvents(); Thread.Sleep(20); }
                if (whileShown != null) whileShown();
                // The control is removed before the form is disposed, so disposing the form does
                // not dispose the control that the tests inspect afterwards.
                form.Controls.Remove(control);
            }
        }
    }
}
