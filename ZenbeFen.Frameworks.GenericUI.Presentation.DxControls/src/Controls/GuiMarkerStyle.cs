namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls
{
    /// <summary>The shapes of a legend marker, in the order GuiMarkerControl cycles through them.</summary>
    public enum GuiMarkerStyle
    {
        Square,
        Diamond,
        Circle,
        TriangleUp,
        TriangleDown,
        TriangleRight,
        TriangleLeft,
    }
}
