using System.Drawing;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;

namespace ZenbeFen.Frameworks.GenericUI.Presentation
{
	/// <summary>
	/// Interface for memo text box as alpha-numeric variable value editor.
	/// </summary>
	public interface IEddVariableMemoValueEditor :
		IEddVariableTextValueEditor,
		IEddEditorLayout
	{
		/// <summary>
		/// Sets preferred size of the edditor.
		/// </summary>
		/// <param name="size">Preffered size to set.</param>
		void SetPreferredSize(Size size);
	}
}
