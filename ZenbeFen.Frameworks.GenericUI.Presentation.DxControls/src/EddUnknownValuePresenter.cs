using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls
{
    /// <summary>
    /// Shows the value of a variable of a type no editor is made for, as read-only text.
    /// </summary>
    public class EddUnknownValuePresenter : EddTextBox, IEddVariableUnknownValuePresenter
    {
        public EddUnknownValuePresenter()
        {
            ReadOnly = true;
        }
    }
}
