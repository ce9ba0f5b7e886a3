using System;
using System.Windows.Forms;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Layout;

using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Internal;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Layout
{
    /// <summary>
    /// Suspends the layout of an element while a property changes and lays it out once at the end
    /// (Dispose), with the property as the cause.
    /// </summary>
    public sealed class LayoutTransaction : IDisposable
    {
        private readonly ArrangedElement _ElementToLayout;
        private readonly bool _ResumeLayout;

        public LayoutTransaction(ArrangedElement elementToLayout, IArrangedElement elementCausingLayout, string property)
            : this(elementToLayout, elementCausingLayout, property, true)
        {
        }

        public LayoutTransaction(ArrangedElement elementToLayout, IArrangedElement elementCausingLayout, string property, bool resumeLayout)
        {
            CommonProperties.xClearPreferredSizeCache(elementCausingLayout);
            _ElementToLayout = elementToLayout;
            _ResumeLayout = resumeLayout;
            if (_ElementToLayout != null)
            {
                _ElementToLayout.SuspendLayout();
                CommonProperties.xClearPreferredSizeCache(_ElementToLayout);
                if (resumeLayout)
                {
                    // Recorded as the pending layout, run when the layout resumes.
                    ((IArrangedElement)_ElementToLayout).PerformLayout(elementCausingLayout, property);
                }
            }
        }

        public void Dispose()
        {
            if (_ElementToLayout != null)
            {
                _ElementToLayout.ResumeLayout(_ResumeLayout);
            }
        }

        /// <summary>A transaction when the condition holds, else one that does nothing.</summary>
        public static IDisposable CreateTransactionIf(bool condition, ArrangedElement elementToLayout, IArrangedElement elementCausingLayout, string property)
        {
            if (condition)
            {
                return new LayoutTransaction(elementToLayout, elementCausingLayout, property);
            }
            CommonProperties.xClearPreferredSizeCache(elementCausingLayout);
            return new LayoutTransaction(null, null, property);
        }

        /// <summary>Lays the element out now (or when its layout resumes), the other element being the cause.</summary>
        public static void DoLayout(IArrangedElement elementToLayout, IArrangedElement elementCausingLayout, string property)
        {
            if (elementCausingLayout != null)
            {
                CommonProperties.xClearPreferredSizeCache(elementCausingLayout);
            }
            if (elementToLayout != null)
            {
                CommonProperties.xClearPreferredSizeCache(elementToLayout);
                elementToLayout.PerformLayout(elementCausingLayout, property);
            }
        }

        public static void DoLayoutIf(bool condition, IArrangedElement elementToLayout, IArrangedElement elementCausingLayout, string property)
        {
            if (condition)
            {
                DoLayout(elementToLayout, elementCausingLayout, property);
            }
            else
            {
                CommonProperties.xClearPreferredSizeCache(elementCausingLayout);
            }
        }
    }
}
