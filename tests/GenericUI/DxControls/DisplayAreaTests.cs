/*
 * Builds menus over the description's variables with GuiHost, creates their presentations or a
 * display area, shows them in a form until the expected controls appear, and checks layout, texts
 * and nesting. All walks a control tree depth first, so a test can find labels, editors, group
 * boxes and bars however deeply they are nested. For the display area, the root menu message is
 * sent from inside the wait check once the area's handle exists, and only once.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZenbeFen.Frameworks.GenericUI.Logic.Components;
using ZenbeFen.Frameworks.GenericUI.Logic.Messages;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls;

namespace dTRANS_T07.Tests.GenericUI.DxControls
{
    /// <summary>A menu of the device description's variables in the display area's grid.</summary>
    public class DisplayAreaTests
    {
        /// <summary>
        /// Yields each child before its descendants (pre-order) but never the control passed in. It
        /// is lazy, so it reads the tree as it stands at the time of enumeration.
        /// </summary>
        internal static IEnumerable<Control> All(Control control)
        {
            foreach (Control child in control.Controls)
            {
                yield return child;
                foreach (Control grandChild in All(child)) yield return grandChild;
            }
        }

        [Fact]
        public void AMenuIsLaidOutWithLabelsAndEditorsInRows()
        {
            GuiHost host = new GuiHost();
            // GuiHost labels each entity with its own name, which is why the tests find labels
            // with StartsWith and the variable's name.
            host.DefineMenu("TestMenu", "Tag", "sensorType_global", "DV_Var1_Value", "operationalState");
            EddManagedMenuItem root = host.BuildMenu("TestMenu");
            IEddMenuPresentationComponent component = (IEddMenuPresentationComponent)root.CreatePresentation();
            component.Initialize(host.UserInterface);
            component.Initialize(host.Bridge);
            Control panel = (Control)component.MenuControl;
            // Waits until a visible Tag label has a width, which shows the grid has laid it out.
            GuiHost.Show(panel, new Size(520, 260), () => All(panel).OfType<GuiLabel>().Any(l => l.Visible && l.Text.StartsWith("Tag") && l.Width > 0));

            // Labels with empty text are dropped, so only labels of actual entries remain.
            List<GuiLabel> labels = All(panel).OfType<GuiLabel>().Where(l => l.Text.Length > 0).ToList();
            GuiLabel tag = labels.First(l => l.Text.StartsWith("Tag"));
            GuiLabel sensor = labels.First(l => l.Text.StartsWith("sensorType_global"));
            // TT-101 is the tag's value that GuiHost seeds from the description's default.
            EddTextBox tagEditor = All(panel).OfType<EddTextBox>().First(e => e.Text == "TT-101");
            EddComboBox sensorEditor = All(panel).OfType<EddComboBox>().First();
            // The combo box shows the enumeration label of the sensor type's default value.
            Assert.Equal("Pt100 (IEC 60751)", sensorEditor.Text);
            Assert.True(sensorEditor.Width >= sensorEditor.CalcBestSize().Width, "the combo box is as wide as its widest item");
            Point tagAt = panel.PointToClient(tag.PointToScreen(Point.Empty));
            Point sensorAt = panel.PointToClient(sensor.PointToScreen(Point.Empty));
            Point editorAt = panel.PointToClient(tagEditor.PointToScreen(Point.Empty));
            Assert.True(sensorAt.Y > tagAt.Y, "each variable takes its own row");
            // Labels share one column: the same X on different rows.
            Assert.Equal(tagAt.X, sensorAt.X);
            Assert.True(editorAt.X > tagAt.X + tag.Width, "the editor stands right of its label");
        }
    
        /// <summary>A sub-menu of the menu is shown as a group box holding its variables.</summary>
        [Fact]
        public void ASubMenuIsShownAsAGroupBoxWithItsVariables()
        {
            GuiHost host = new GuiHost();
            host.DefineMenu("OuterMenu", "Tag", "Sensor");
            // Sensor is a defined menu and not a description variable, so GuiHost's item list
            // marks it as a menu entity. It is shown as a group box titled with its label, which
            // is its name.
            host.DefineMenu("Sensor", "sensorType_global", "DV_Var1_Value");
            IEddMenuPresentationComponent component = (IEddMenuPresentationComponent)host.BuildMenu("OuterMenu").CreatePresentation();
            component.Initialize(host.UserInterface);
            component.Initialize(host.Bridge);
            Control panel = (Control)component.MenuControl;
            // Waits until a group box holds a combo box, which shows the sub-menu's variables have
            // been built inside it.
            GuiHost.Show(panel, new Size(520, 260), () => All(panel).OfType<EddMenuGroupBox>().Any(g => All(g).OfType<EddComboBox>().Any()));

            EddMenuGroupBox group = All(panel).OfType<EddMenuGroupBox>().Single();
            Assert.Equal("Sensor", group.Text);
            Assert.Contains(All(group).OfType<GuiLabel>(), l => l.Text.StartsWith("sensorType_global"));
            // 21.5 is the default that GuiHost seeds for DV_Var1_Value.
            Assert.Contains(All(group).OfType<EddTextBox>(), e => e.Text == "21.5");
            Assert.True(group.Height > 40, "the group box grows to its content");
        }
    
        /// <summary>A root menu of MENU style is docked in the display area as a bar of its sub-menus.</summary>
        [Fact]
        public void AMenuStyleRootIsShownAsABarOfItsMenus()
        {
            GuiHost host = new GuiHost();
            host.DefineMenu("RootMenu", "Parameters");
            // Styles reach the controls through GuiHost's style observer: MENU for the root and
            // WINDOW for its sub-menu.
            host.DefineStyle("RootMenu", "MENU");
            host.DefineMenu("Parameters", "Tag");
            host.DefineStyle("Parameters", "WINDOW");
            DtmDisplayArea area = (DtmDisplayArea)host.Factory.CreateDtmDisplayArea();
            area.Initialize(host.UserInterface);
            area.Initialize(host.Bridge);
            EddManagedMenuItem menu = host.BuildMenu("RootMenu");
            // The flag keeps the root menu message to a single send, made from the check that Show
            // polls once the area's handle exists.
            bool sent = false;
            GuiHost.Show(area, new Size(520, 300), () =>
                {
                    if (area.IsHandleCreated && !sent)
                    {
                        sent = true;
                        host.Logic.SendMessage(new GuiDtmRootMenuMessage(menu));
                    }
                    return All(area).OfType<EddMenuBarControl>().Any(b => b.Items.Count > 0);
                });

            EddMenuBarControl bar = All(area).OfType<EddMenuBarControl>().Single();
            // The bar is a direct child of the display area, not nested deeper.
            Assert.Same(area, bar.Parent);
            // One item, titled by its sub-menu's label.
            Assert.Equal("Parameters", bar.Items.Cast<GuiBarButtonItem>().Single().Text);
        }

        /// <summary>The display area shows the DTM's root menu; one larger than the area scrolls.</summary>
        [Theory]
        [InlineData(520, 300)]
        [InlineData(250, 120)]
        public void TheDisplayAreaShowsTheRootMenu(int width, int height)
        {
            GuiHost host = new GuiHost();
            host.DefineMenu("DeviceMenu", "Tag", "sensorType_global", "Sensor");
            host.DefineMenu("Sensor", "DV_Var1_Value", "operationalState");
            DtmDisplayArea area = (DtmDisplayArea)host.Factory.CreateDtmDisplayArea();
            area.Initialize(host.UserInterface);
            area.Initialize(host.Bridge);
            EddManagedMenuItem menu = host.BuildMenu("DeviceMenu");
            bool sent = false;
            // Set inside the action that runs while the form is still shown, because the scroll
            // state is read from live controls.
            bool scrolls = false;
            GuiHost.Show(area, new Size(width, height), () =>
                {
                    if (area.IsHandleCreated && !sent)
                    {
                        sent = true;
                        host.Logic.SendMessage(new GuiDtmRootMenuMessage(menu));
                    }
                    // Two combo boxes, for sensorType_global and operationalState, mean the whole
                    // menu including the Sensor group has been built.
                    return All(area).OfType<EddComboBox>().Count() == 2;
                }, () =>
                {
                    ScrollableControl scroller = All(area).OfType<GuiScrollableControl>().First();
                    scrolls = scroller.HorizontalScroll.Visible && scroller.VerticalScroll.Visible;
                });

            Assert.Contains(All(area).OfType<EddTextBox>(), e => e.Text == "TT-101");
            // The menu fits 520×300 without scroll bars but not 250×120. Both bars are expected
            // exactly when the width is below 300.
            Assert.Equal(width < 300, scrolls);
            Assert.Equal(new[] { "Pt100 (IEC 60751)", "Normal operation" }, All(area).OfType<EddComboBox>().Select(c => c.Text).ToArray());
            Assert.Equal("Sensor", All(area).OfType<EddMenuGroupBox>().Single().Text);
        }
    }
}
