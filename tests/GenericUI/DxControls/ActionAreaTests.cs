/*
 * Builds an action area from the host's factory, hands its logic two buttons through the
 * non-public ControlLogic property, shows it in a 400×60 form and checks the buttons' size and
 * right-to-left order once layout has run.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using ZenbeFen.Frameworks.GenericUI.Logic.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls;

namespace dTRANS_T07.Tests.GenericUI.DxControls
{
    /// <summary>The action area shows its logic's command buttons at 75×30, laid out from the right.</summary>
    public class ActionAreaTests
    {
        [Fact]
        public void TheCommandButtonsAreLaidOutFromTheRight()
        {
            GuiHost host = new GuiHost();
            DtmActionArea area = (DtmActionArea)host.Factory.CreateDtmActionArea();
            // The area is initialized with the user interface and then the bridge, the same order
            // the other presentation tests use.
            area.Initialize(host.UserInterface);
            area.Initialize(host.Bridge);
            IGuiButton ok = host.Factory.CreateButton();
            IGuiButton cancel = host.Factory.CreateButton();
            ok.Text = "OK";
            cancel.Text = "Cancel";
            // ControlLogic is reached by reflection on a non-public instance property; if that
            // property were missing, GetProperty would return null and the call would throw.
            DtmActionAreaLogic logic = (DtmActionAreaLogic)typeof(DtmActionArea).GetProperty("ControlLogic", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(area, null);
            logic.ActionButtons = new[] { ok, cancel };
            Control okControl = (Control)ok, cancelControl = (Control)cancel;
            // Waits until the OK button has a parent and its 75 px width, which shows the layout
            // has placed it.
            GuiHost.Show(area, new Size(400, 60), () => okControl.Parent != null && okControl.Width == 75, () =>
            {
                Assert.Equal(new Size(75, 30), okControl.Size);
                Assert.Equal(new Size(75, 30), cancelControl.Size);
                Point okAt = area.PointToClient(okControl.PointToScreen(Point.Empty));
                Point cancelAt = area.PointToClient(cancelControl.PointToScreen(Point.Empty));
                Assert.True(okAt.X > cancelAt.X, "the first button stands rightmost");
                // With a 400 px area, okAt.X + 75 > 380 means OK starts past x = 305, so it sits
                // against the right edge.
                Assert.True(okAt.X + 75 > area.Width - 20, "the buttons start at the right edge");
            });
        }
    }
}
