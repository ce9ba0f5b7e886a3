using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.Components
{
	/// <summary>
	/// Graph component interface.
	/// </summary>
	public interface IEddGraphPresentationComponent :
		IEddEntityPresentationComponent,
		IEddSizablePresentationComponent
	{
		/// <summary>
		/// Gets underlying graph object.
		/// </summary>
		IEddGraphControl Graph
		{
			// Returns the graph control created for this component.
			get;
		}	
	}
}
