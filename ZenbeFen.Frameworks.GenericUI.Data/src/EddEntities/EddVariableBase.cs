using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities;

namespace ZenbeFen.Frameworks.GenericUI.Data.EddEntities
{
	/// <summary>
	/// Base of the variable entities (missing from the folder; written from its users in 014): a menuable
	/// entity that refers to a variable and has a label.
	/// </summary>
	public abstract class EddVariableBase : EddMenuableEntity
	{
		protected EddVariableBase(IEddEntityRef entityRef, EddMenuItemQualifiers menuQualifiers, IEddEntity parentEntity)
			: base(entityRef, menuQualifiers, parentEntity)
		{
		}

		public abstract string Label { get; set; }
	}
}
