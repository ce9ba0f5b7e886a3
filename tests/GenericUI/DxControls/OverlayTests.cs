using System.Drawing;
using System.Windows.Forms;
using Xunit;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls;

namespace dTRANS_T07.Tests.GenericUI.DxControls
{
    /// <summary>J8: the online protector overlay takes the shape of its image and stays centred in its parent.</summary>
    public class OverlayTests
    {
        [Fact]
        public void TheOverlayIsShapedToItsImageAndCentredInItsParent()
        {
            Bitmap image = new Bitmap(40, 20);
            using (Graphics g = Graphics.FromImage(image))
            {
                g.Clear(Color.Transparent);
                g.FillRectangle(Brushes.Red, 20, 0, 20, 20);
            }
            DtmOnlineProtector overlay = (DtmOnlineProtector)new GuiHost().Factory.CreateDtmOnlineProtector();
            overlay.Content = image;
            Panel parent = new Panel();
            GuiHost.Show(parent, new Size(200, 100), () => parent.IsHandleCreated, null, () =>
            {
                parent.Controls.Add(overlay);
                Assert.Equal(new Size(40, 20), overlay.Size);
                parent.Parent.ClientSize = new Size(300, 100);
                Assert.Equal(new Point(130, 40), overlay.Location);
                Assert.False(overlay.Region.IsVisible(5, 10), "a transparent pixel is not part of the overlay");
                Assert.True(overlay.Region.IsVisible(30, 10));
            });
        }
    }
}
