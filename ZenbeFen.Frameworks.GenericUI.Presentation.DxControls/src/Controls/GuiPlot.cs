using Iocomp.Instrumentation.Plotting;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls
{
    /// <summary>
    /// The plot of an EDD graph or chart; its axes dock to its data view.
    /// </summary>
    public class GuiPlot : Plot
    {
        /// <summary>The name of the data view the axes dock to.</summary>
        public const string DataViewElementName = "DataView";
    }
}
