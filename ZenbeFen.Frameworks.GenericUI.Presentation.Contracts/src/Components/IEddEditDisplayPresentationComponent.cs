namespace ZenbeFen.Frameworks.GenericUI.Presentation.Components
{
	/// <summary>
	/// Interface of presentation component for EDD Edit display.
	/// </summary>
	public interface IEddEditDisplayPresentationComponent : 
		IEddEntityPresentationComponent
	{
		/// <summary>
		/// Button control associated with this presentation component.
		/// </summary>
		IEddEditDisplayButton Button
		{
			// Get-only; the button is created along with the component.
			get;
		}
	}
}
