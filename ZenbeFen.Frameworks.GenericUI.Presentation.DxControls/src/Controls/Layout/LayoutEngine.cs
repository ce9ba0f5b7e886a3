using System.Drawing;
using System.Windows.Forms;

using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Internal;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Layout
{
    /// <summary>
    /// Arranges the children of a container element.
    /// </summary>
    public abstract class LayoutEngine
    {
        /// <summary>Called when a child's bounds were set (specified: which parts the user gave).</summary>
        public virtual void InitLayout(object child, BoundsSpecified specified)
        {
        }

        /// <summary>Arranges the container's children; true when the container's own preferred size may
        /// have changed, so that its parent has to lay out again.</summary>
        public abstract bool Layout(object container, LayoutEventArgs layoutEventArgs);

        /// <summary>Called for a layout request that arrived while the layout was suspended.</summary>
        public virtual void ProcessSuspendedLayoutEventArgs(IArrangedElement container, LayoutEventArgs args)
        {
        }

        /// <summary>The size the container needs for its children.</summary>
        public abstract Size GetPreferredSize(IArrangedElement container, Size proposedConstraints);
    }
}
