using System.Windows.Forms;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Internal
{
    /// <summary>
    /// An element the layout engines arrange: its control, the element that contains it and its
    /// property store.
    /// </summary>
    public interface IArrangedElement
    {
        Control Control { get; }
        IArrangedElement Container { get; }
        PropertyStoreReflector Properties { get; }
        void PerformLayout(IArrangedElement affectedElement, string propertyName);
    }
}
