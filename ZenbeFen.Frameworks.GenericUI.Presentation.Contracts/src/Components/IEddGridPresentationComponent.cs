namespace ZenbeFen.Frameworks.GenericUI.Presentation.Components
{
	/// <summary>
	/// Grid component interface.
	/// </summary>
	public interface IEddGridPresentationComponent : 
		IEddEntityPresentationComponent,
		IEddSizablePresentationComponent
	{
		/// <summary>
		/// Gets Grid object.
		/// </summary>
		IEddGridControl Grid
		{
			// Get-only access to the grid control of this component.
			get;
		}
	}
}
