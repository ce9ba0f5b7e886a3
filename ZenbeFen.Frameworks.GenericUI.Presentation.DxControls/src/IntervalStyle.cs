namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls
{
    /// <summary>The unit of a time axis interval.</summary>
    public enum IntervalStyle
    {
        Millisecond,
        Second,
        Minute,
        Hour,
        Day,
    }
}
