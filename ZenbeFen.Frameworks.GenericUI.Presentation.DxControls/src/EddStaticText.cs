/*
 * Shows a DevExpress-based label that can be restyled from FontData and, once a file name is set,
 * works as a clickable link. Setting FileName attaches the click handler. When clicked, the
 * handler asks the attached EddStaticTextPresentationComponent for a path and opens it through
 * Windows Forms help, logging any failure. UserFont scales the font from the label's first font
 * size, which is captured on the first assignment. Interface members that clash with the base
 * control are forwarded explicitly to the base implementations.
 */
using System;
using DevExpress.XtraEditors;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Logic.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls;
using ZenbeFen.Frameworks.GenericUI.Core;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;
using System.Drawing;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using System.Windows.Forms;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls
{
    public class EddStaticText : GuiLabel, IEddStaticText
    {
        #region declaration
        private string _FileName;

        private Image _StaticTextIcon;

        private IEddPresentationComponent _PresentationComponent;

        /// <summary>
        /// Font size captured before the first UserFont change. The value 1 marks "not yet
        /// captured", so later UserFont values scale from the original size instead of compounding.
        /// </summary>
        float _defaultSizeFont;
        #endregion

        public EddStaticText()
            : base()
        {
            // The width stays as laid out, while the height grows to fit wrapped text.
            AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            AutoSize = true;

            _FileName = string.Empty;
            _StaticTextIcon = null;

            _PresentationComponent = null;

            _defaultSizeFont = 1;
        }

        public IEddPresentationComponent PresentationComponent
        {
            get
            {
                return _PresentationComponent;
            }
            set
            {
                // Only EddStaticTextPresentationComponent instances are accepted, because the
                // click handler casts to that type to compute the path.
                DbC.Require(this, value is EddStaticTextPresentationComponent,
                              "The 'value' must be of EddChartPresentationComponent type.");
                _PresentationComponent = (EddStaticTextPresentationComponent)value;
            }
        }

        public Image StaticTextIcon
        {
            get
            {
                return _StaticTextIcon;
            }
            set
            {
                if (value != null)
                {                    
                    SetStaticTextIcon = value;
                }

            }
        }

        public string FileName
        {
            get
            {
                return _FileName;
            }
            set
            {
                _FileName = value;

                // Only a non-empty name sets the hand cursor and the click handler. Removing the
                // handler before adding it keeps it attached once, even when FileName is set
                // repeatedly.
                if (value != string.Empty && value != null)
                {
                    this.Cursor = Cursors.Hand;
                    this.Click -= MouseClick_OpenFile;
                    this.Click += MouseClick_OpenFile;
                }
            }
        }

        private void MouseClick_OpenFile(object sender, EventArgs e)
        {
            // Nothing happens until a presentation component is set. The opened path comes from
            // CalculatePath rather than directly from _FileName, and an empty result opens
            // nothing.
            if (_PresentationComponent != null && _FileName != null)
            {
                try
                {
                    string path = (_PresentationComponent as EddStaticTextPresentationComponent).CalculatePath();

                    if (path != string.Empty)
                    {
                        System.Windows.Forms.Help.ShowHelp(this, path);
                    }
                }
                catch (Exception exc)
                {
                    // A failure while computing or opening the path is logged, not rethrown, so it
                    // does not escape the click event.
                    Log.Error(this, "The file can't be opened", exc);
                }
            }
        }

        public int PreferredMinWidth
        {
            get
            {
                // Maps onto the minimum width of the arranged layout element. The setter keeps the
                // current height and skips writing when the width is unchanged.
                return ArrangedElementImpl.MinimumSize.Width;
            }
            set
            {
                if (ArrangedElementImpl.MinimumSize.Width != value)
                {
                    ArrangedElementImpl.MinimumSize = new Size(value, ArrangedElementImpl.MinimumSize.Height);
                }
            }
        }

        public FontData UserFont
        {
            set
            {
                if (value != null)
                {
                    // Example: with a base size of 8, ModifySizeInPercent 150 gives 8 * 1.5 = 12.
                    // A later value of 50 gives 4, computed from 8 rather than from 12.
                    if (_defaultSizeFont == 1)
                    {
                        _defaultSizeFont = base.Font.Size;
                    }

                    // The style is rebuilt from nothing each time, so a flag that is false in
                    // value clears that style even if it was set earlier.
                    FontStyle stl = 0;

                    if (value.Bold)
                    {
                        stl = stl | FontStyle.Bold;
                    }
                    if (value.Italic)
                    {
                        stl = stl | FontStyle.Italic;
                    }
                    if (value.Underline)
                    {
                        stl = stl | FontStyle.Underline;
                    }

                    float size = (float)(_defaultSizeFont * (value.ModifySizeInPercent / 100d));

                    base.Font = new Font(base.Font.FontFamily, size, stl);

                    // Color.Empty means the current color is kept; the same applies to BackColor
                    // below.
                    if (value.TextColor != Color.Empty)
                    {
                        base.ForeColor = value.TextColor;
                    }

                    if (value.BackColor != Color.Empty)
                    {
                        base.BackColor = value.BackColor;
                    }
                }
            }
        }

        #region new implementations of interface methods

        /// <summary>
        /// The explicit interface members below forward to the base control, so callers using
        /// IGuiLabel or IGuiControl reach the same events and properties as direct callers.
        /// </summary>
        event EventHandler IGuiLabel.TextChanged
        {
            add
            {
                base.TextChanged += value;

            }
            remove
            {
                base.TextChanged -= value;
            }
        }

        string IGuiControl.Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                base.Name = value;
            }
        }

        bool IGuiControl.Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
            }
        }

        bool IGuiControl.Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                base.Visible = value;
            }
        }

        event EventHandler IGuiControl.Click
        {
            add
            {
                base.Click += value;
            }
            remove
            {
                base.Click -= value;
            }
        }
        event EventHandler IGuiControl.EnabledChanged
        {
            add
            {
                base.EnabledChanged += value;
            }
            remove
            {
                base.EnabledChanged -= value;
            }
        }
        event EventHandler IGuiControl.VisibleChanged
        {
            add
            {
                base.VisibleChanged += value;
            }
            remove
            {
                base.VisibleChanged -= value;
            }
        }

        bool IDisposedProperty.IsDisposed
        {
            get
            {
                return base.IsDisposed;
            }
        }
        #endregion  
    }
}
