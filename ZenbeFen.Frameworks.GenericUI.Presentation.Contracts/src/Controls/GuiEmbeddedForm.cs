using System.Windows.Forms;

// GenericUI Presentation.Controls: a form the display area shows inside itself; missing from folder 012,
// written from its users in 008.
namespace ZenbeFen.Frameworks.GenericUI.Presentation.Controls
{
	/// <summary>A form shown embedded in the display area (not top level) rather than as a window.</summary>
	public class GuiEmbeddedForm : Form
	{
		public GuiEmbeddedForm()
		{
			FormBorderStyle = FormBorderStyle.FixedSingle;
			ShowInTaskbar = false;
		}
	}
}
