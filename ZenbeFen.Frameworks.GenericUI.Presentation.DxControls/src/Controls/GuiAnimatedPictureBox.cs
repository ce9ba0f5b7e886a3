using System.Windows.Forms;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls
{
    /// <summary>
    /// A picture box that plays an animated image (a GIF's frames) while it is visible.
    /// </summary>
    public class GuiAnimatedPictureBox : PictureBox
    {
        public GuiAnimatedPictureBox()
        {
            SizeMode = PictureBoxSizeMode.AutoSize;
        }
    }
}
