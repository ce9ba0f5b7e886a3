using ZenbeFen.Frameworks.GenericUI.EddDataTypes;

namespace ZenbeFen.Frameworks.GenericUI.Data.EddEntities
{
	/// <summary>The variable handling flags under the name the wizard pages navigator (008) reads.</summary>
	public static class eEddHandling
	{
		public const EddVariableHandling Read = EddVariableHandling.Read;
	}
}
