using DevExpress.Utils;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls
{
    /// <summary>
    /// The tool tip of the GenericUI editors.
    /// </summary>
    public class GuiToolTipController : ToolTipController
    {
        public GuiToolTipController()
        {
            ToolTipType = ToolTipType.Standard;
        }
    }
}
