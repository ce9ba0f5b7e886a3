// Stand-in for the DevExpress editor settings ("repository items"), the editor registration types and the
// editor enums/items: an editor reads its settings from its Properties and redraws when they change.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Registrator;

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003, Default }
    public enum ButtonPredefines { Glyph, Ellipsis, Combo, Plus, Minus, Close, OK, Delete, Search, Right, Left, Up, Down }
    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }
    public enum PictureSizeMode { Clip, Stretch, Zoom, StretchHorizontal, StretchVertical, Squeeze, AutoSize }
    public enum PopupCloseMode { Normal, Cancel, Immediate, CloseUpKey, ButtonClick }

    /// <summary>A button beside an editor's text: the predefined kinds show their sign, Glyph its caption or image.</summary>
    public class EditorButton
    {
        /// <summary>
        /// Only the Enabled and Visible setters raise Changed in this stub, so setting Caption,
        /// Kind, Width, Image or IsLeft does not make the owning settings redraw. The library's
        /// EditorButton also reports changes to these other properties.
        /// </summary>
        private bool _Enabled = true, _Visible = true;
        public EditorButton() : this(ButtonPredefines.Ellipsis) { }
        public EditorButton(ButtonPredefines kind) { Kind = kind; Width = -1; Appearance = new AppearanceObject(); }
        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, HorzAlignment imageLocation, Image image)
            : this(kind)
        {
            Caption = caption; Width = width; _Enabled = enabled; _Visible = visible; IsLeft = isLeft; ImageLocation = imageLocation; Image = image;
        }
        internal event EventHandler Changed;
        public ButtonPredefines Kind { get; set; }
        public string Caption { get; set; }
        public int Width { get; set; }
        public bool IsLeft { get; set; }
        public HorzAlignment ImageLocation { get; set; }
        public Image Image { get; set; }
        public AppearanceObject Appearance { get; private set; }
        public object Tag { get; set; }
        public bool Enabled { get { return _Enabled; } set { _Enabled = value; OnChanged(); } }
        public bool Visible { get { return _Visible; } set { _Visible = value; OnChanged(); } }
        private void OnChanged() { if (Changed != null) Changed(this, EventArgs.Empty); }

        /// <summary>What the button shows: its caption, or the sign of its kind.</summary>
        public string DisplayText
        {
            get
            {
                if (Kind == ButtonPredefines.Glyph || !string.IsNullOrEmpty(Caption) && Kind != ButtonPredefines.Combo) return Caption ?? string.Empty;
                switch (Kind)
                {
                    case ButtonPredefines.Combo: case ButtonPredefines.Down: return "v";
                    case ButtonPredefines.Plus: return "+";
                    case ButtonPredefines.Minus: return "-";
                    case ButtonPredefines.Close: case ButtonPredefines.Delete: return "x";
                    case ButtonPredefines.OK: return "OK";
                    case ButtonPredefines.Right: return ">";
                    case ButtonPredefines.Left: return "<";
                    case ButtonPredefines.Up: return "^";
                    default: return "...";
                }
            }
        }
    }

    public class EditorButtonCollection : CollectionBase
    {
        internal event EventHandler Changed;
        public EditorButton this[int index] { get { return (EditorButton)List[index]; } }
        public int Add(EditorButton button) { return List.Add(button); }
        public void AddRange(EditorButton[] buttons) { foreach (EditorButton b in buttons) List.Add(b); }
        protected override void OnInsertComplete(int index, object value) { ((EditorButton)value).Changed += OnButtonChanged; OnButtonChanged(this, EventArgs.Empty); }
        protected override void OnRemoveComplete(int index, object value) { ((EditorButton)value).Changed -= OnButtonChanged; OnButtonChanged(this, EventArgs.Empty); }
        protected override void OnClearComplete() { OnButtonChanged(this, EventArgs.Empty); }
        private void OnButtonChanged(object sender, EventArgs e) { if (Changed != null) Changed(this, e); }
    }

    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button) { Button = button; }
        public EditorButton Button { get; private set; }
    }
    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    /// <summary>An item list that tells its owner when it changed (once, at EndUpdate, inside BeginUpdate/EndUpdate).</summary>
    public class ComboBoxItemCollection : CollectionBase
    {
        private int _UpdateCount;
        internal event EventHandler Changed;
        public object this[int index] { get { return List[index]; } set { List[index] = value; } }
        public int Add(object item) { return List.Add(item); }
        public void AddRange(object[] items) { BeginUpdate(); foreach (object o in items) List.Add(o); EndUpdate(); }
        public int IndexOf(object item) { return List.IndexOf(item); }
        public void BeginUpdate() { _UpdateCount++; }
        public void EndUpdate() { if (--_UpdateCount <= 0) { _UpdateCount = 0; OnChanged(); } }
        protected override void OnInsertComplete(int index, object value) { OnChanged(); }
        protected override void OnRemoveComplete(int index, object value) { OnChanged(); }
        protected override void OnClearComplete() { OnChanged(); }
        protected override void OnSetComplete(int index, object oldValue, object newValue) { OnChanged(); }
        private void OnChanged() { if (_UpdateCount == 0 && Changed != null) Changed(this, EventArgs.Empty); }
    }

    public class ImageComboBoxItem
    {
        public ImageComboBoxItem() : this(string.Empty, null, -1) { }
        public ImageComboBoxItem(string description, object value, int imageIndex) { Description = description; Value = value; ImageIndex = imageIndex; }
        public string Description { get; set; }
        public object Value { get; set; }
        public int ImageIndex { get; set; }
        public override string ToString() { return Description ?? string.Empty; }
    }

    public class ImageComboBoxItemCollection : ComboBoxItemCollection
    {
        public new ImageComboBoxItem this[int index] { get { return (ImageComboBoxItem)List[index]; } }
        public int GetItemIndexByValue(object value)
        {
            for (int i = 0; i < Count; i++) if (Equals(this[i].Value, value)) return i;
            return -1;
        }
    }

    public class RadioGroupItem
    {
        public RadioGroupItem() { }
        public RadioGroupItem(object value, string description) { Value = value; Description = description; }
        public object Value { get; set; }
        public string Description { get; set; }
        public bool Enabled { get; set; } = true;
    }

    public class RadioGroupItemCollection : CollectionBase
    {
        internal event EventHandler Changed;
        public RadioGroupItem this[int index] { get { return (RadioGroupItem)List[index]; } }
        public int Add(RadioGroupItem item) { return List.Add(item); }
        public void AddRange(RadioGroupItem[] items) { foreach (RadioGroupItem i in items) List.Add(i); }
        public int GetItemIndexByValue(object value)
        {
            for (int i = 0; i < Count; i++) if (Equals(this[i].Value, value)) return i;
            return -1;
        }
        protected override void OnInsertComplete(int index, object value) { OnChanged(); }
        protected override void OnRemoveComplete(int index, object value) { OnChanged(); }
        protected override void OnClearComplete() { OnChanged(); }
        private void OnChanged() { if (Changed != null) Changed(this, EventArgs.Empty); }
    }
}

namespace DevExpress.XtraEditors.Registrator
{
    public enum EditImageIndexes { TextEdit, ButtonEdit, ComboBoxEdit, ImageComboBoxEdit, MemoEdit, MemoExEdit, PictureEdit, CheckEdit }

    /// <summary>Names an editor type together with the settings type it reads: a new editor takes its
    /// Properties from the settings type of its class info.</summary>
    public class EditorClassInfo
    {
        public EditorClassInfo(string name, Type editorType, Type propertiesType, Type viewInfoType, BaseEditPainter painter, bool designTimeVisible, EditImageIndexes imageIndex, Type accessibleType)
        {
            Name = name; EditorType = editorType; PropertiesType = propertiesType; ViewInfoType = viewInfoType; Painter = painter; DesignTimeVisible = designTimeVisible; ImageIndex = imageIndex; AccessibleType = accessibleType;
        }
        public string Name { get; private set; }
        public Type EditorType { get; private set; }
        public Type PropertiesType { get; private set; }
        public Type ViewInfoType { get; private set; }
        public BaseEditPainter Painter { get; private set; }
        public bool DesignTimeVisible { get; private set; }
        public EditImageIndexes ImageIndex { get; private set; }
        public Type AccessibleType { get; private set; }
    }
}

namespace DevExpress.XtraEditors.Drawing
{
    /// <summary>
    /// These painter and view info classes are empty in this stub and only let an EditorClassInfo
    /// be built. The library's classes calculate and draw the editor's layout.
    /// </summary>
    public class BaseEditPainter { }
    public class ImageComboBoxEditPainter : BaseEditPainter { }
    public class EditorButtonObjectInfoArgs : DevExpress.Utils.Drawing.ObjectInfoArgs
    {
        public EditorButtonObjectInfoArgs(EditorButton button) { Button = button; }
        public EditorButton Button { get; private set; }
    }
}

namespace DevExpress.XtraEditors.ViewInfo
{
    public class BaseEditViewInfo { }
    public class ImageComboBoxEditViewInfo : BaseEditViewInfo { }
}

namespace DevExpress.Accessibility { public class PopupEditAccessible { } }
namespace DevExpress.XtraEditors.ButtonPanel { internal class NamespaceMarker { } }
namespace DevExpress.XtraEditors.DXErrorProvider { internal class NamespaceMarker { } }

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>The settings of an editor; PropertiesChanged tells the editor to redraw
    /// (once, at EndUpdate/EndInit, inside BeginUpdate/EndUpdate).</summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        private int _UpdateCount;
        private bool _AllowFocused = true, _ReadOnly;
        private BorderStyles _BorderStyle = BorderStyles.Default;
        public RepositoryItem()
        {
            Appearance = new AppearanceObject(); AppearanceDisabled = new AppearanceObject(); AppearanceFocused = new AppearanceObject();
            Appearance.Changed += delegate { OnPropertiesChanged(); };
            AppearanceDisabled.Changed += delegate { OnPropertiesChanged(); };
        }
        public event EventHandler PropertiesChanged;
        public AppearanceObject Appearance { get; private set; }
        public AppearanceObject AppearanceDisabled { get; private set; }
        public AppearanceObject AppearanceFocused { get; private set; }
        public bool AllowFocused { get { return _AllowFocused; } set { _AllowFocused = value; OnPropertiesChanged(); } }
        public bool ReadOnly { get { return _ReadOnly; } set { _ReadOnly = value; OnPropertiesChanged(); } }
        public BorderStyles BorderStyle { get { return _BorderStyle; } set { _BorderStyle = value; OnPropertiesChanged(); } }
        public BaseEdit OwnerEdit { get; internal set; }
        public virtual string EditorTypeName { get { return EditorClassInfo != null ? EditorClassInfo.Name : GetType().Name; } }
        protected internal virtual EditorClassInfo EditorClassInfo { get { return null; } }

        /// <summary>A new editor of the type these settings belong to, using these settings.</summary>
        public virtual BaseEdit CreateEditor()
        {
            Type editorType = EditorClassInfo != null ? EditorClassInfo.EditorType : null;
            if (editorType == null) return null;
            BaseEdit edit = (BaseEdit)Activator.CreateInstance(editorType);
            edit.SetProperties(this);
            return edit;
        }

        public void BeginUpdate() { _UpdateCount++; }
        public void EndUpdate() { if (--_UpdateCount <= 0) { _UpdateCount = 0; OnPropertiesChanged(); } }
        public virtual void BeginInit() { BeginUpdate(); }
        public virtual void EndInit() { EndUpdate(); }
        protected internal void OnPropertiesChanged() { if (_UpdateCount == 0 && PropertiesChanged != null) PropertiesChanged(this, EventArgs.Empty); }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        private char _PasswordChar;
        private string _NullText;
        private int _MaxLength;
        public char PasswordChar { get { return _PasswordChar; } set { _PasswordChar = value; OnPropertiesChanged(); } }
        public string NullText { get { return _NullText; } set { _NullText = value; OnPropertiesChanged(); } }
        public DefaultBoolean AllowNullInput { get; set; } = DefaultBoolean.Default;
        public int MaxLength { get { return _MaxLength; } set { _MaxLength = value; OnPropertiesChanged(); } }
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        private TextEditStyles _TextEditStyle;
        private BorderStyles _ButtonsStyle = BorderStyles.Default;
        public RepositoryItemButtonEdit()
        {
            Buttons = new EditorButtonCollection();
            Buttons.Changed += delegate { OnPropertiesChanged(); };
        }
        public EditorButtonCollection Buttons { get; private set; }
        public BorderStyles ButtonsStyle { get { return _ButtonsStyle; } set { _ButtonsStyle = value; OnPropertiesChanged(); } }
        public TextEditStyles TextEditStyle { get { return _TextEditStyle; } set { _TextEditStyle = value; OnPropertiesChanged(); } }
        public event ButtonPressedEventHandler ButtonClick;
        internal void RaiseButtonClick(object sender, EditorButton button) { if (ButtonClick != null) ButtonClick(sender, new ButtonPressedEventArgs(button)); }
    }

    public class RepositoryItemMemoEdit : RepositoryItemTextEdit
    {
        private bool _WordWrap = true;
        private ScrollBars _ScrollBars = ScrollBars.Vertical;
        public bool WordWrap { get { return _WordWrap; } set { _WordWrap = value; OnPropertiesChanged(); } }
        public ScrollBars ScrollBars { get { return _ScrollBars; } set { _ScrollBars = value; OnPropertiesChanged(); } }
    }

    public class RepositoryItemPopupBase : RepositoryItemButtonEdit
    {
        public int PopupFormWidth { get; set; }
        public int DropDownRows { get; set; } = 7;
    }

    public class RepositoryItemMemoExEdit : RepositoryItemPopupBase
    {
        public bool ShowIcon { get; set; } = true;
        public bool WordWrap { get; set; } = true;
    }

    public class RepositoryItemComboBox : RepositoryItemPopupBase
    {
        public RepositoryItemComboBox() { Items = CreateItems(); Items.Changed += delegate { OnPropertiesChanged(); }; }
        public ComboBoxItemCollection Items { get; private set; }
        internal virtual ComboBoxItemCollection CreateItems() { return new ComboBoxItemCollection(); }
    }

    public class RepositoryItemImageComboBox : RepositoryItemComboBox
    {
        private ImageCollection _SmallImages;
        public new ImageComboBoxItemCollection Items { get { return (ImageComboBoxItemCollection)base.Items; } }
        internal override ComboBoxItemCollection CreateItems() { return new ImageComboBoxItemCollection(); }
        public ImageCollection SmallImages { get { return _SmallImages; } set { _SmallImages = value; OnPropertiesChanged(); } }
    }

    public class RepositoryItemPictureEdit : RepositoryItem
    {
        private ContentAlignment _PictureAlignment = ContentAlignment.MiddleCenter;
        private PictureSizeMode _SizeMode;
        private string _NullText;
        public ContentAlignment PictureAlignment { get { return _PictureAlignment; } set { _PictureAlignment = value; OnPropertiesChanged(); } }
        public PictureSizeMode SizeMode { get { return _SizeMode; } set { _SizeMode = value; OnPropertiesChanged(); } }
        public bool ShowMenu { get; set; } = true;
        public string NullText { get { return _NullText; } set { _NullText = value; OnPropertiesChanged(); } }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        private string _Caption = string.Empty;
        public string Caption { get { return _Caption; } set { _Caption = value; OnPropertiesChanged(); } }
    }

    public class RepositoryItemRadioGroup : RepositoryItem
    {
        public RepositoryItemRadioGroup() { Items = new RadioGroupItemCollection(); Items.Changed += delegate { OnPropertiesChanged(); }; }
        public RadioGroupItemCollection Items { get; private set; }
    }

    public class RepositoryItemProgressBar : RepositoryItem
    {
        public int Minimum { get; set; }
        public int Maximum { get; set; } = 100;
        public int Step { get; set; } = 10;
    }
}
