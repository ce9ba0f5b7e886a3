using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.EddEntities;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;

namespace ZenbeFen.Frameworks.GenericUI.Presentation
{
	/// <summary>
	/// Presentation component for edit display represented in a form.
	/// </summary>
	public interface IEddEditDisplayForm :
		IGuiForm
	{
		/// <summary>
		/// Initializes this edit display form with edit display entity and connector to dtm server.
		/// </summary>
		/// <param name="dtmBridge">Dtm bridge to use for this edit display.</param>
		/// <param name="entity">Edit display to represent by form.</param>
		void Initialize(IDtmBridge dtmBridge, IEddEditDisplay entity);
	}
}
