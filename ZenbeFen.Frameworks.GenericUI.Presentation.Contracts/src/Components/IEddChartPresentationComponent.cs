namespace ZenbeFen.Frameworks.GenericUI.Presentation.Components
{
	/// <summary>
	/// Chart component interface.
	/// </summary>
	public interface IEddChartPresentationComponent : 
		IEddEntityPresentationComponent,
		IEddSizablePresentationComponent
	{
		/// <summary>
		/// Gets Chart object.
		/// </summary>
		IEddChartControl Chart
		{
			// The chart control belongs to this component and is exposed read-only.
			get;
		}
	}
}
