using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZenbeFen.Frameworks.GenericUI.Logic.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls;

namespace dTRANS_T07.Tests.GenericUI.DxControls
{
    /// <summary>J3/J4/J12: a menu of the device description's variables in the display area's grid.</summary>
    public class DisplayAreaTests
    {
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
            host.DefineMenu("TestMenu", "Tag", "sensorType_global", "DV_Var1_Value", "operationalState");
            EddManagedMenuItem root = host.BuildMenu("TestMenu");
            IEddMenuPresentationComponent component = (IEddMenuPresentationComponent)root.CreatePresentation();
            component.Initialize(host.UserInterface);
            component.Initialize(host.Bridge);
            Control panel = (Control)component.MenuControl;
            string screenshot = Path.Combine(Path.GetTempPath(), "display-area.png");
            GuiHost.Show(panel, new Size(520, 260), () => All(panel).OfType<GuiLabel>().Any(l => l.Visible && l.Text.StartsWith("Tag") && l.Width > 0), screenshot);

            List<GuiLabel> labels = All(panel).OfType<GuiLabel>().Where(l => l.Text.Length > 0).ToList();
            GuiLabel tag = labels.First(l => l.Text.StartsWith("Tag"));
            GuiLabel sensor = labels.First(l => l.Text.StartsWith("sensorType_global"));
            EddTextBox tagEditor = All(panel).OfType<EddTextBox>().First(e => e.Text == "TT-101");
            EddComboBox sensorEditor = All(panel).OfType<EddComboBox>().First();
            Assert.Equal("Pt100 (IEC 60751)", sensorEditor.Text);
            Point tagAt = panel.PointToClient(tag.PointToScreen(Point.Empty));
            Point sensorAt = panel.PointToClient(sensor.PointToScreen(Point.Empty));
            Point editorAt = panel.PointToClient(tagEditor.PointToScreen(Point.Empty));
            Assert.True(sensorAt.Y > tagAt.Y, "each variable takes its own row");
            Assert.Equal(tagAt.X, sensorAt.X);
            Assert.True(editorAt.X > tagAt.X + tag.Width, "the editor stands right of its label");
        }
    }
}
