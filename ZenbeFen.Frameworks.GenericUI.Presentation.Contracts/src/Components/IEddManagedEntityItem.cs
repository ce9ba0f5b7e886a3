using System;
using ZenbeFen.Frameworks.GenericUI.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.Components
{
	/// <summary>
	///  Interface for EddManagedMethod, EddManagedVariable, EddManagedMenu.
	/// </summary>
	public interface IEddManagedEntityItem : 
		IEddManagedItem,
		IGuiDataComponent,
		IGuiInteractionClient
	{
		/// <summary>
		/// Gets underlying EDD Entity object.
		/// </summary>
		IEddEntity Entity
		{
			// The EDD entity this managed item wraps.
			get;
		}

		/// <summary>
		/// Notifies subscribers when the style of entity has been changed.
		/// </summary>
		event EventHandler StyleChanged;
	}
}
