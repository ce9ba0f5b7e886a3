/*
 * Checks the layout of static menu content in a shown window. A static text wraps within the
 * menu's width and sits between its neighbouring variables. A device description picture becomes
 * visible once its parameter is selected through a navigation synchronize message. A picture box
 * at actual size fixes its size to each image, and another size mode frees that size. The online
 * protector overlay is clipped to the opaque pixels of its image and centred in its parent.
 * Controls are found by walking the panel's control tree with DisplayAreaTests.All.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using dTRANS_T07.Tests.GenericUI.Logic;
using Xunit;
using ZenbeFen.Frameworks.GenericUI.Logic.Components;
using ZenbeFen.Frameworks.GenericUI.Logic.Messages;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls;

namespace dTRANS_T07.Tests.GenericUI.DxControls
{
    /// <summary>Static text and labels in a menu; the online protector overlay takes the shape of its image
    /// and stays centred in its parent.</summary>
    public class StaticContentTests
    {
        /// <summary>
        /// The note is long enough that a 300-pixel-wide menu must break it over several lines.
        /// </summary>
        private const string Note = "The sensor type chooses the linearization; the lower range value is the process value at 4 mA.";

        [Fact]
        public void AStaticTextWrapsInItsRowAndAVariableLabelEndsWithAColon()
        {
            GuiHost host = new GuiHost();
            // The quoted string becomes an EddStaticText showing the note, while the unquoted
            // names become variables.
            host.DefineMenu("NoteMenu", "Tag", "'" + Note + "'", "sensorType_global");
            IEddMenuPresentationComponent component = (IEddMenuPresentationComponent)host.BuildMenu("NoteMenu").CreatePresentation();
            component.Initialize(host.UserInterface);
            component.Initialize(host.Bridge);
            Control panel = (Control)component.MenuControl;
            // Waits until the static text is visible, holds the note and has a width, that is,
            // until it has been laid out.
            GuiHost.Show(panel, new Size(300, 260), () => DisplayAreaTests.All(panel).OfType<EddStaticText>().Any(t => t.Visible && t.Text == Note && t.Width > 0), () =>
                {
                    EddStaticText text = DisplayAreaTests.All(panel).OfType<EddStaticText>().Single();
                    // EddStaticText is itself a GuiLabel, so it is excluded to find the variable's
                    // own label.
                    GuiLabel tag = DisplayAreaTests.All(panel).OfType<GuiLabel>().First(l => !(l is EddStaticText) && l.Text.StartsWith("Tag"));
                    GuiLabel sensor = DisplayAreaTests.All(panel).OfType<GuiLabel>().First(l => l.Text.StartsWith("sensorType_global"));
                    // Positions are compared in panel coordinates, because the labels may sit in
                    // different nested containers.
                    int top = panel.PointToClient(text.PointToScreen(Point.Empty)).Y;
                    Assert.Equal("Tag:", tag.Text);
                    Assert.True(text.Right <= panel.ClientSize.Width, "the static text keeps within the menu's width");
                    // More than two font heights means the note takes at least three lines.
                    Assert.True(text.Height > 2 * text.Font.Height, "the static text wraps onto more lines");
                    Assert.True(top > panel.PointToClient(tag.PointToScreen(Point.Empty)).Y, "the static text stands below the variable before it");
                    // The label after the text starts at or below the text's bottom edge, so the
                    // two do not overlap.
                    Assert.True(panel.PointToClient(sensor.PointToScreen(Point.Empty)).Y >= top + text.Height, "and above the one after it");
                });
        }

        /// <summary>The device description's sensor picture in the started DTM's menu: shown with its image while a
        /// parameter it is for is selected.</summary>
        [Fact]
        public void ThePictureShowsItsImageWhileItsParameterIsSelected()
        {
            using (GenericUIHost host = new GenericUIHost())
            {
                Control panel = GuiHost.MenuControl(host, "offline_parameters");
                EddImagePictureBox picture = null;
                // Holds visibility before and after the selection; the assertion runs after the
                // window is closed.
                bool[] shown = new bool[2];
                GuiHost.Show(panel, new Size(600, 400), () => (picture = DisplayAreaTests.All(panel).OfType<EddImagePictureBox>().FirstOrDefault()) != null, () =>
                {
                    shown[0] = picture.Visible;
                    // The root menu's second child is taken as the parameter that the picture
                    // belongs to.
                    IEddManagedItem sensorType = ((EddManagedMenuItem)host.Ui.DtmRootMenuManager.RootMenuItem).ChildItems[1];
                    host.Ui.SendMessage(new GuiDtmNavigationDisplaySynchronizeVariableMessage(null, sensorType.ItemID));
                    // Pumps messages for about 200 ms so the synchronize message is handled and
                    // the picture is laid out.
                    for (int i = 0; i < 10; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
                    shown[1] = picture.Visible;
                });

                // Hidden at first, shown once its parameter is selected.
                Assert.Equal(new[] { false, true }, shown);
                Assert.NotNull(picture.Image);
                Assert.True(picture.Width > 0 && picture.Height > 0);
            }
        }

        [Fact]
        public void APictureAtItsActualSizeTakesTheSizeOfEachNewImageAndIsFreedInAnotherSizeMode()
        {
            GuiPictureBox picture = (GuiPictureBox)new GuiHost().Factory.CreatePictureBox();
            picture.Image = new Bitmap(120, 80);
            Size large = picture.ArrangedElementImpl.MaximumSize;
            picture.Image = new Bitmap(30, 20);
            Size small = picture.ArrangedElementImpl.MaximumSize;
            // A 120x80 image followed by a 30x20 one shrinks the maximum, so the size follows each
            // new image rather than keeping the largest one.
            Assert.True(small.Width < large.Width && small.Height < large.Height, large + " then " + small);
            // The minimum equals the maximum, so the box is fixed at the image's size.
            Assert.Equal(small, picture.ArrangedElementImpl.MinimumSize);

            picture.SizeMode = GuiPictureBoxSizeMode.Zoom;
            // Zoom removes both limits and leaves them as Size.Empty.
            Assert.Equal(Size.Empty, picture.ArrangedElementImpl.MinimumSize);
            Assert.Equal(Size.Empty, picture.ArrangedElementImpl.MaximumSize);
        }

        [Fact]
        public void TheOverlayIsShapedToItsImageAndCentredInItsParent()
        {
            // A 40x20 image whose left half is transparent and whose right half is a red 20x20
            // square.
            Bitmap image = new Bitmap(40, 20);
            using (Graphics g = Graphics.FromImage(image))
            {
                g.Clear(Color.Transparent);
                g.FillRectangle(Brushes.Red, 20, 0, 20, 20);
            }
            DtmOnlineProtector overlay = (DtmOnlineProtector)new GuiHost().Factory.CreateDtmOnlineProtector();
            overlay.Content = image;
            Panel parent = new Panel();
            GuiHost.Show(parent, new Size(200, 100), () => parent.IsHandleCreated, () =>
            {
                parent.Controls.Add(overlay);
                // Once added to a parent, the overlay takes the size of its image.
                Assert.Equal(new Size(40, 20), overlay.Size);
                // Growing the host's client area also grows the panel, and the overlay stays
                // centred: (300 - 40) / 2 = 130 and (100 - 20) / 2 = 40.
                parent.Parent.ClientSize = new Size(300, 100);
                Assert.Equal(new Point(130, 40), overlay.Location);
                // (5, 10) lies in the transparent left half and (30, 10) in the red right half, so
                // the region follows the opaque pixels.
                Assert.False(overlay.Region.IsVisible(5, 10), "a transparent pixel is not part of the overlay");
                Assert.True(overlay.Region.IsVisible(30, 10));
            });
        }
    }
}
