// Stand-in for the DevExpress group control's initialization brackets (ISupportInitialize), which the
// About box's designer code (folder 015) calls around the set-up of its groups; the layout is
// suspended meanwhile.
using System.ComponentModel;

namespace DevExpress.XtraEditors
{
    public partial class GroupControl : ISupportInitialize
    {
        public void BeginInit() { SuspendLayout(); }

        public void EndInit() { ResumeLayout(); }
    }
}
