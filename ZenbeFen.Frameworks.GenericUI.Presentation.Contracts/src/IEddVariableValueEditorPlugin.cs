using System.Windows.Forms;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;

namespace ZenbeFen.Frameworks.GenericUI.Presentation
{
	/// <summary>
	/// Plugin extendable value editor
	/// </summary>
	public interface IEddVariableValueEditorPlugin :
		IEddVariableValueEditor,
		IGuiPluginHost
	{
		/// <summary>
		/// If true plugin control can be treaded as variable value editor plugin.
		/// </summary>
		bool PluginControlSupportsEditorInterface
		{
			// When false, the hosted plugin control cannot be treated as a value editor.
			get;
		}
	}
}
