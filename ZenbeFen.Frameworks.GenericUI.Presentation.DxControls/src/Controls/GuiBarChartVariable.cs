using System.Windows.Forms;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls
{
    /// <summary>
    /// One bar of a bar chart.
    /// </summary>
    public class GuiBarChartVariable : Control
    {
        public enum GuiBarChartOrientation
        {
            Horizontal,
            Vertical,
        }
    }
}
