/*
 * Tests the toolbar logic adding its items from a configuration section, from messages and from a
 * menu's methods. Start creates a host on the named port and a ToolBar whose members forward to a
 * DtmToolBarLogic. It registers the toolbar with the host's user interface and then initializes
 * that interface. Item creation goes through the Items collection, whose factory methods return
 * small test item classes with a blank 16x16 glyph. Each test can therefore tell, by an item's
 * runtime type, which factory the logic called, and can tell whether the glyph was rescaled. Entry
 * and Value build configuration sections in code.
 */
using System;
using System.Linq;
using Xunit;
using ZenbeFen.Frameworks.Configuration;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.Logic.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;
using System.Drawing;

namespace dTRANS_T07.Tests.GenericUI.Logic
{
    /// <summary>The toolbar's items from the GUI configuration (DtmToolBarLogic).</summary>
    public class ToolBarTests : IDisposable
    {
        /// <summary>
        /// Created in Start rather than in a field initializer, so that each test can choose the
        /// port. Every test here calls Start before Dispose runs.
        /// </summary>
        private GenericUIHost _Host;

        public void Dispose()
        {
            _Host.Dispose();
        }

        /// <summary>
        /// The toolbar is initialized on the user interface before InitializeUserInterface, so it
        /// is already registered when the interface starts.
        /// </summary>
        private ToolBar Start(string port = "OfflineDataAccessPort")
        {
            _Host = new GenericUIHost(port);
            // The toolbar starts enabled. The role-change test later disables it by hand.
            ToolBar toolBar = new ToolBar { Enabled = true };
            toolBar.Initialize(_Host.Ui);
            _Host.Ui.InitializeUserInterface();
            return toolBar;
        }

        /// <summary>
        /// Parameter, like Button.Text, is a field outside the item interfaces: only the factory
        /// methods set it, and the tests read it back to see what the logic passed.
        /// </summary>
        private class Item : IGuiBarItem
        {
            public string Name { get; set; }
            public string Parameter;
            public bool BeginGroup { get; set; }
            public Image Glyph { get; set; }
            public bool Visible { get; set; }
            public bool Enabled { get; set; }
        }

        /// <summary>
        /// Click ignores its handlers, since these tests never click a button.
        /// </summary>
        private class Button : Item, IGuiBarButtonItem
        {
            public string Text;
            public bool TextVisible { get; set; }
            public string Tooltip { get; set; }
            public event EventHandler Click { add { } remove { } }
        }

        /// <summary>
        /// Each marker class implements a single item interface, so the item's type alone shows
        /// which factory method produced it.
        /// </summary>
        private sealed class Combo : Item, IGuiBarComboBoxItem { }
        private sealed class Home : Item, IDtmToolBarGotoHomeItem { }
        private sealed class Help : Item, IDtmToolBarShowHelpItem { }
        private sealed class ToggleNavigation : Item, IDtmToolBarToggleNavigationAreaVisibilityItem { }
        private sealed class ToggleIdentification : Item, IDtmToolBarToggleIdentificationAreaVisibilityItem { }
        private sealed class ToggleImages : Item, IDtmToolBarToggleDisplayAreaImagesVisibilityItem { }

        /// <summary>The bar control's item list and the items it creates (each with a blank 16x16 glyph).</summary>
        private sealed class Items : GuiBarItemCollection
        {
            /// <summary>
            /// Every created item gets a 16x16 glyph, so the first test can see it changed to the
            /// configured height of 24.
            /// </summary>
            private static T New<T>(T item) where T : Item
            {
                item.Glyph = new Bitmap(16, 16);
                return item;
            }

            /// <summary>
            /// The clone holds the same item objects in a new Items collection, so it keeps the
            /// test factory methods.
            /// </summary>
            public override GuiBarItemCollection CloneUnbound()
            {
                Items clone = new Items();
                foreach (IGuiBarItem item in this) clone.Add(item);
                return clone;
            }

            /// <summary>
            /// Arguments other than name, text and parameter are ignored, because the tests check
            /// only the item's type and those values.
            /// </summary>
            public override IDtmToolBarGotoHomeItem CreateDtmToolBarGotoHomeItem(IGuiInteractionClient source, string onlineFunctionId, string offlineFunctionId) { return New(new Home()); }
            public override IDtmToolBarToggleNavigationAreaVisibilityItem CreateDtmToolBarToggleNavigationAreaVisibilityItem() { return New(new ToggleNavigation()); }
            public override IDtmToolBarToggleIdentificationAreaVisibilityItem CreateDtmToolBarToggleIdentificationAreaVisibilityItem() { return New(new ToggleIdentification()); }
            public override IDtmToolBarToggleDisplayAreaImagesVisibilityItem CreateDtmToolBarToggleDisplayAreaImagesVisibilityItem() { return New(new ToggleImages()); }
            public override IDtmToolBarShowHelpItem CreateDtmToolBarShowHelpItem(HelpOrigin helpOrigin) { return New(new Help()); }
            public override IGuiBarComboBoxItem CreateEddComboBoxItem(string name, string parameterName) { return New(new Combo { Name = name, Parameter = parameterName }); }
            public override IGuiBarButtonItem CreateButtonItem(string name) { return New(new Button { Name = name }); }
            public override IGuiBarButtonItem CreateButtonItemWithText(string name, string text) { return New(new Button { Name = name, Text = text }); }
        }

        /// <summary>The toolbar control's part (as 008's DtmToolBar): the items, and everything else handed to its logic.</summary>
        private sealed class ToolBar : IDtmToolBar
        {
            /// <summary>
            /// Created as Items so that the logic's create calls on this collection reach the test
            /// overrides.
            /// </summary>
            private readonly GuiBarItemCollection _Items = new Items();
            public readonly DtmToolBarLogic Logic;

            /// <summary>
            /// The logic gets this object as its control, so its calls on the control come back to
            /// the members below.
            /// </summary>
            public ToolBar() { Logic = new DtmToolBarLogic(this); }

            /// <summary>
            /// Reports a static bar behaviour.
            /// </summary>
            public GuiBarBehaviour BarBehaviour { get { return GuiBarBehaviour.Static; } }
            public GuiBarItemCollection Items { get { return _Items; } }
            /// <summary>
            /// These members forward to the logic, which keeps the bridge, the initialization state
            /// and the messages.
            /// </summary>
            public void AddItemsFromConfiguration() { Logic.AddItemsFromConfiguration(); }
            public void AddItemsFromConfiguration(Section section) { Logic.AddItemsFromConfiguration(section); }
            public IDtmBridge DtmBridge { get { return Logic.DtmBridge; } }
            public void Initialize(IDtmBridge dtmBridge) { Logic.Initialize(dtmBridge); }
            public bool IsInitialized { get { return Logic.IsInitialized; } }
            public event EventHandler Initialized { add { Logic.Initialized += value; } remove { Logic.Initialized -= value; } }
            public void SendMessage(IGuiMessage message) { Logic.SendMessage(message); }
            public void ReceiveMessage(IGuiMessage message) { Logic.ReceiveMessage(message); }
            public void Initialize(IGuiInteractionManager manager) { Logic.Initialize(manager); }
            public string Name { get; set; }
            public bool Enabled { get; set; }
            public bool Visible { get; set; }
            public event EventHandler Click { add { } remove { } }
            public event EventHandler EnabledChanged { add { } remove { } }
            public event EventHandler VisibleChanged { add { } remove { } }
            /// <summary>
            /// Never reports disposed and does nothing on Dispose, because the host ends each
            /// test's lifetime.
            /// </summary>
            public bool IsDisposed { get { return false; } }
            public void Dispose() { }
        }

        /// <summary>
        /// Builds a named sub-section that holds the given values.
        /// </summary>
        private static Section Entry(string name, params ValueItem[] values)
        {
            return new Section(name, values);
        }

        /// <summary>
        /// The type code comes from the value's runtime type, so value must not be null, since
        /// GetType on null throws.
        /// </summary>
        private static ValueItem Value(string name, object value)
        {
            return new ValueItem(name, value, Type.GetTypeCode(value.GetType()));
        }

        [Fact]
        public void TheToolBarItemsSectionBecomesComboBoxFunctionSpecialAndHomeButtonsScaledToTheHeight()
        {
            ToolBar toolBar = Start();
            // The section holds a home flag, a combo box, a function button, a special help button
            // and a Height value. Height adds no item.
            Section section = new Section("ToolBarItems", new ConfigurationEntity[]
            {
                Value("HomeButton", true),
                Entry("SensorType", Value("ItemType", "ComboBox"), Value("Parameter", "sensorType_global")),
                Entry("Reset", Value("ItemType", "FunctionButton"), Value("Function", "Online_ResetConfigChanged"), Value("ParameterLabel", "Reset"), Value("BeginGroup", true)),
                Entry("DtmHelp", Value("ItemType", "SpecialButton"), Value("Action", "ShowDtmHelp")),
                Value("Height", 24),
            });

            // The section is passed in directly here; the third test instead lets the logic read
            // the section through the bridge.
            toolBar.AddItemsFromConfiguration(section);

            IGuiBarItem[] items = toolBar.Items.Cast<IGuiBarItem>().ToArray();
            // With HomeButton true, the Home item comes first, and the other items follow in the
            // section's order.
            Assert.Equal(new[] { typeof(Home), typeof(Combo), typeof(Button), typeof(Help) }, items.Select(item => item.GetType()));
            Assert.Equal("sensorType_global", ((Combo)items[1]).Parameter);
            Assert.True(items[1].Enabled);
            Button reset = (Button)items[2];
            Assert.Equal("Reset", reset.Text);
            // The ParameterLabel becomes the button text and the function id becomes the tooltip.
            Assert.Equal("Online_ResetConfigChanged", reset.Tooltip);
            Assert.True(reset.BeginGroup);
            // Skip(1) leaves out the Home item; only the configured items are expected to have
            // glyphs scaled to the Height of 24.
            Assert.All(items.Skip(1), item => Assert.Equal(24, item.Glyph.Height));
        }

        [Fact]
        public void ASpecialItemSentAfterTheConfiguredItemsFollowsThemAndARoleChangeKeepsADisabledToolBarsItemsDisabled()
        {
            ToolBar toolBar = Start();
            // Only the combo box is configured, so the special item sent next must come after it.
            toolBar.AddItemsFromConfiguration(new Section("ToolBarItems", new ConfigurationEntity[]
            {
                Entry("SensorType", Value("ItemType", "ComboBox"), Value("Parameter", "sensorType_global")),
            }));

            // The help item is requested by message after configuration, and the assert below
            // expects it to be appended after the combo box.
            _Host.Ui.SendMessage(new ZenbeFen.Frameworks.GenericUI.Logic.Messages.GuiDtmToolBarAddSpecialItemMessage(typeof(IDtmToolBarShowHelpItem)));

            Assert.Equal(new[] { typeof(Combo), typeof(Help) }, toolBar.Items.Cast<IGuiBarItem>().Select(item => item.GetType()));
            // The toolbar and each item are disabled by hand. The role change to OemRole that
            // follows must not enable any of them again.
            toolBar.Enabled = false;
            foreach (IGuiBarItem item in toolBar.Items) item.Enabled = false;
            ((GenericUIHost.Info)_Host.DtmBridge.DtmInfo).ChangeUserRole(ZenbeFen.Frameworks.GenericUI.DtmDataTypes.DtmUserRole.OemRole);
            Assert.All(toolBar.Items.Cast<IGuiBarItem>(), item => Assert.False(item.Enabled));
        }

        [Fact]
        public void TheConfigurationFilesToolBarSectionIsReadThroughTheBridge()
        {
            ToolBar toolBar = Start();

            // The message carries no section, so the items come from the configuration the host's
            // bridge returns, which here yields only Home and Help.
            _Host.Ui.SendMessage(new ZenbeFen.Frameworks.GenericUI.Logic.Messages.GuiDtmToolBarAddItemsFromConfigurationMessage());

            Assert.Equal(new[] { typeof(Home), typeof(Help) }, toolBar.Items.Cast<IGuiBarItem>().Select(item => item.GetType()));
        }

        [Fact]
        public void TheMethodsOfAMenuBecomeButtonsThatRunThem()
        {
            // The online port is used here. The menu "offline_parameters" read with Read access
            // has one method, which becomes a single button named after its function id.
            ToolBar toolBar = Start("OnlineDataAccessPort");

            _Host.Ui.SendMessage(new ZenbeFen.Frameworks.GenericUI.Logic.Messages.GuiDtmToolBarAddItemsFromMenuMessage("offline_parameters", ZenbeFen.Frameworks.GenericUI.EddDataTypes.EddAccessType.Read));

            Button method = (Button)toolBar.Items.Cast<IGuiBarItem>().Single();
            Assert.Equal("Online_ResetConfigChanged", method.Name);
        }
    }
}
