namespace ZenbeFen.Frameworks.GenericUI.Presentation.Components
{
	/// <summary>
	/// Entity presentation component interface.
	/// </summary>
	public interface IEddEntityPresentationComponent : 
		IEddPresentationComponent
	{
		/// <summary>
		/// Selects component
		/// </summary>
		/// <param name="selectedComponentId">The propert COMPONENT_ID_xxx constant.</param>
		bool SelectComponent(int selectedComponentId);
	}
}
