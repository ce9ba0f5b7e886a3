/*
 * Holds the editor properties for GuiComboBox and links back to the editor it created, so toggling
 * BestFitPopupForm can update that editor's popup at once. BestFitControl is only stored here and
 * is read by the arranged element when it measures the control.
 */
using System;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Registrator;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls
{
    public class RepositoryItemGuiComboBox : RepositoryItemImageComboBox
    {

        public override BaseEdit CreateEditor()
        {
            // The created editor is recorded as RelatedEditor. If the base creates something other
            // than a GuiComboBox, RelatedEditor becomes null.
            BaseEdit editor = base.CreateEditor();
            this.RelatedEditor = editor as GuiComboBox;
            return editor;
        }

        public override string EditorTypeName
        {
            get
            {
                return GuiComboBox._EditorTypeName;
            }
        }

        protected override EditorClassInfo EditorClassInfo
        {
            get
            {
                return GuiComboBox._EditorClassInfo;
            }
        }

        private bool _disposed = false;

        protected override void Dispose(bool disposing)
        {
            // The flag is set only on the disposing path. The base Dispose runs on every call.
            if (!this._disposed)
            {
                if (disposing)
                {
                    this._disposed = true;
                }
            }
            base.Dispose(disposing);
        }

        private GuiComboBox _RelatedEditor = null;

        internal GuiComboBox RelatedEditor
        {
            get
            {
                return _RelatedEditor;
            }
            set
            {
                // RelatedEditorChanged fires only when a different editor is assigned.
                if (_RelatedEditor != value)
                {
                    _RelatedEditor = value;
                    EventHandler relatedEditorChanged = RelatedEditorChanged;
                    if (relatedEditorChanged != null)
                    {
                        relatedEditorChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        private bool _BestFitPopupForm = false;

        public bool BestFitPopupForm
        {
            get
            {
                return _BestFitPopupForm;
            }
            set
            {
                if (this._BestFitPopupForm != value)
                {
                    this._BestFitPopupForm = value;
                    // Switching the flag on sets the editor's PopupFormWidth to 0, and switching
                    // it off makes an existing popup take the edit's width again. Without a
                    // related editor only the flag changes.
                    if (this.RelatedEditor != null)
                    {
                        if (value)
                        {
                            this.RelatedEditor.Properties.PopupFormWidth = 0;
                        }
                        else
                        {
                            if (this.RelatedEditor.PopupFormInternal != null)
                            {
                                this.RelatedEditor.PopupFormInternal.OnOwnerEditSizeChanged(this.RelatedEditor, EventArgs.Empty);
                            }
                        }
                    }
                }
            }
        }

        internal event EventHandler RelatedEditorChanged;

        /// <summary>
        /// Read by GuiComboBoxArrangedElement.GetPreferredSize. When it is on, the control's
        /// preferred width is measured from its list content.
        /// </summary>
        private bool _BestFitControl = false;

        public bool BestFitControl
        {
            get
            {
                return _BestFitControl;
            }
            set
            {
                if (this._BestFitControl != value)
                {
                    this._BestFitControl = value;
                }
            }
        }
    }
}
