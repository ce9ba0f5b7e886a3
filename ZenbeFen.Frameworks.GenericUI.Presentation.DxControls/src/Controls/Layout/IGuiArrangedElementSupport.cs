namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Layout
{
    /// <summary>
    /// A control that takes part in the arranged-element layout through its own element.
    /// </summary>
    public interface IGuiArrangedElementSupport
    {
        ArrangedElement ArrangedElementImpl { get; }
    }
}
