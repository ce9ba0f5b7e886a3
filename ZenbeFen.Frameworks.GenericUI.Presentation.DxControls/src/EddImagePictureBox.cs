using System.Windows.Forms;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls
{
    /// <summary>
    /// The picture of an EDD image, laid out at its preferred size (its picture's); with UseHandCursor (a
    /// linked image) it shows the hand cursor.
    /// </summary>
    public class EddImagePictureBox : GuiPictureBox, IEddImagePictureBox
    {
        public EddImagePictureBox()
        {
            ArrangedElementImpl.AutoSize = true;
        }

        public bool UseHandCursor
        {
            get { return Cursor == Cursors.Hand; }
            set { Cursor = value ? Cursors.Hand : Cursors.Default; }
        }
    }
}
