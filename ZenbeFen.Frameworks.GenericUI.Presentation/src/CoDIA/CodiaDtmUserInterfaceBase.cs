using ZenbeFen.Frameworks.GenericUI.DtmBridge.CoDIA.CodiaLayer;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.CoDIA
{
	/// <summary>
	/// The root control of a DTM user interface that runs on a CoDIA control port (missing from the repo;
	/// written from its users 016, 004, 015, 019). The port links itself here when it is activated, and its
	/// bridge (<see cref="ZenbeFen.Frameworks.GenericUI.DtmBridge.CoDIA.CodiaDtmBridge"/>) reaches the port's
	/// services through it.
	/// </summary>
	public abstract class CodiaDtmUserInterfaceBase : DtmUserInterfaceBase
	{
		/// <summary>The control port while it is active.</summary>
		public CodiaControlPort ControlPort { get; internal set; }
	}
}
