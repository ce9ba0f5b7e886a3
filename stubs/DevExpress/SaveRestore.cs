// Stand-in for DevExpress: the error text and icon of an editor (used by the Save/Restore assistant, 019).
// A non-empty ErrorText shows the ErrorIcon (the default error icon when none is set) beside the editor.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public partial class BaseEdit
    {
        private string _ErrorText = "";
        private Icon _ErrorIcon;
        private ErrorProvider _ErrorProvider;

        /// <summary>The icon shown for an error when the editor names none.</summary>
        public static Icon DefaultErrorIcon { get { return SystemIcons.Error; } }

        public string ErrorText
        {
            get { return _ErrorText; }
            set { _ErrorText = value ?? ""; ShowError(); }
        }

        public Icon ErrorIcon
        {
            get { return _ErrorIcon; }
            set { _ErrorIcon = value; ShowError(); }
        }

        private void ShowError()
        {
            if (_ErrorProvider == null)
            {
                if (_ErrorText.Length == 0) return;
                _ErrorProvider = new ErrorProvider();
                _ErrorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
                Disposed += delegate { _ErrorProvider.Dispose(); };
            }
            _ErrorProvider.Icon = _ErrorIcon ?? DefaultErrorIcon;
            _ErrorProvider.SetError(this, _ErrorText);
        }
    }
}

namespace DevExpress.XtraEditors
{
    /// <summary>A group takes part in the designer's initialization; it has nothing to defer, so both calls are empty.</summary>
    public partial class GroupControl : System.ComponentModel.ISupportInitialize
    {
        public void BeginInit() { }

        public void EndInit() { }
    }
}
