using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;

namespace ZenbeFen.Frameworks.GenericUI.Presentation
{
	/// <summary>
	/// Container control that is able to contain child elements and display them nested in grid.
	/// </summary>
	public interface IEddMenuGroupBox : 
		IEddMenuControl,
		IGuiContainer,
		IGuiGroupBox
	{
		/// <summary>
		/// Specifies Label font.
		/// </summary>
		FontData LabelFont
		{
			// Write-only: the font can be assigned but never read back through this interface.
			set;
		}
	}
}
