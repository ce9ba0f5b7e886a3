/*
 * A labelled radio-button group for picking one enumeration value, usable as an IGuiControl by
 * forwarding the interface's name, state and event members to the base control. SetEnumList fills
 * the group with one item per list entry, captioned by localized descriptions, and SetEnumValue
 * stores the current value. Both end in SelectCurrentItem, so they may be called in either order.
 * A selection made by the user raises ValueChangedEvent with the item value as a U16Value, while
 * selections made by code stay silent through the UserChangedValue flag.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using CoDIA.Infrastructure.Localization;
using CoDIA.BasicDataTypes;
using CoDIA.Extension.EDDDataTypes.List;

namespace RENVENIA.UploadDownloadManagerGui.UDMControl
{
    public class RadioEnum : XtraUserControl, ZenbeFen.Frameworks.GenericUI.Presentation.Controls.IGuiControl
    {
        /// <summary>Required designer variable.</summary>
        private System.ComponentModel.Container components = null;
        private DevExpress.XtraEditors.RadioGroup radiogroup = null;
        private LabelControl label = null;
        private DevExpress.XtraEditors.Controls.RadioGroupItem[] items = null;
        /// <summary>
        /// Current value, widened to uint so the Byte and UInt16 overloads share it; it is kept
        /// when the list is replaced and applied again to the new items.
        /// </summary>
        private uint _value = 0;
        private EnumItemsList _list = null;
        /// <summary>
        /// True except while SetEnumValue or SetEnumList change the selection, so only user clicks
        /// reach ValueChangedEvent.
        /// </summary>
        private bool UserChangedValue = true;

        /// <summary>Clean up any resources being used.</summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the label and radio group sit in
            // Controls and are disposed by base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>Required method for Designer support - do not modify the contents of this method with the code editor.</summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            label = new LabelControl();
            label.Location = new Point(0, 0);
            label.Text = "Download Mode";
            label.Name = "label";
            label.Size = new System.Drawing.Size(200, 20);
            label.AutoSizeMode = LabelAutoSizeMode.Vertical;
            label.TabIndex = 0;
            this.Controls.Add(label);

            radiogroup = new RadioGroup();
            radiogroup.Location = new Point(0, 20);
            radiogroup.TabIndex = 1;
            radiogroup.BackColor = Color.Transparent;
            radiogroup.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            radiogroup.Size = new System.Drawing.Size(424, 60);
            this.Controls.Add(radiogroup);
        }
        #endregion

        #region Constructor
        public RadioEnum()
        {
            // Must run before the handler is attached, because it creates radiogroup.
            InitializeComponent();

            // register event
            radiogroup.SelectedIndexChanged +=
                new EventHandler(this.SelectedIndexChanged);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Maps to the caption of the label above the group, which starts as "Download Mode".
        /// </summary>
        public override string Text
        {
            get
            {
                return label.Text;
            }
            set
            {
                label.Text = value;
            }
        }

        /// <summary>
        /// The explicit IGuiControl members below forward to the same base control members, so the
        /// interface and the control report one state.
        /// </summary>
        string ZenbeFen.Frameworks.GenericUI.Presentation.Controls.IGuiControl.Name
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
        bool ZenbeFen.Frameworks.GenericUI.Presentation.Controls.IGuiControl.Enabled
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
        bool ZenbeFen.Frameworks.GenericUI.Presentation.Controls.IGuiControl.Visible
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
        event System.EventHandler ZenbeFen.Frameworks.GenericUI.Presentation.Controls.IGuiControl.Click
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
        event System.EventHandler ZenbeFen.Frameworks.GenericUI.Presentation.Controls.IGuiControl.EnabledChanged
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
        event System.EventHandler ZenbeFen.Frameworks.GenericUI.Presentation.Controls.IGuiControl.VisibleChanged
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
        bool ZenbeFen.Frameworks.GenericUI.Core.IDisposedProperty.IsDisposed
        {
            get
            {
                return base.IsDisposed;
            }
        }

        #endregion


        #region Methods for UploadDownloadManagerGui
        public void SetEnumValue(Byte val)
        {
            // Cleared first so the SelectedIndexChanged raised by the new selection is not
            // reported back; for example val 3 becomes _value 3 and selects the item whose value
            // matches 3.
            this.UserChangedValue = false;
            this._value = val;
            this.SelectCurrentItem();
            this.UserChangedValue = true;
        }

        public void SetEnumValue(UInt16 val)
        {
            // Same steps as the Byte overload; the value is widened to uint before the lookup.
            this.UserChangedValue = false;
            this._value = val;
            this.SelectCurrentItem();
            this.UserChangedValue = true;
        }

        public void SetEnumList(EnumItemsList list, IResourceManager resourceManager)
        {
            // Both arguments are checked before any field changes, so the old list stays in place
            // if a check does not pass.
            CoDIA.Infrastructure.DesignByContract.DbC.RequireParameterNotNull(this, list);
            CoDIA.Infrastructure.DesignByContract.DbC.RequireParameterNotNull(this, resourceManager);

            this.UserChangedValue = false;
            this._list = list;
            // One item per entry, in list order, carrying the entry value and the caption that
            // resourceManager.GetString returns for its Description key.
            this.items = new DevExpress.XtraEditors.Controls.RadioGroupItem[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                this.items[i] = new DevExpress.XtraEditors.Controls.RadioGroupItem(list[i].Value, resourceManager.GetString(list[i].Description));
            }

            // Cleared first so items from an earlier list do not remain next to the new ones.
            this.radiogroup.Properties.Items.Clear();
            if (this.items != null)
            {
                foreach (DevExpress.XtraEditors.Controls.RadioGroupItem item in this.items)
                {
                    this.radiogroup.Properties.Items.Add(item);
                }
            }

            // Applies the stored value to the new items, so a value set before the list arrived is
            // selected now.
            this.SelectCurrentItem();
            this.UserChangedValue = true;
        }

        private void SelectCurrentItem()
        {
            // Finds the item whose value matches _value and uses the returned index as is for the
            // selection.
            int index = radiogroup.Properties.Items.GetItemIndexByValue(_value);
            radiogroup.SelectedIndex = index;
        }
        #endregion

        #region Handler for the Unused but Required Interface Methods
        public void SendMessage(ZenbeFen.Frameworks.GenericUI.Presentation.Messages.IGuiMessage message)
        {
        }

        public void ReceiveMessage(ZenbeFen.Frameworks.GenericUI.Presentation.Messages.IGuiMessage message)
        {
        }

        public void Initialize(ZenbeFen.Frameworks.GenericUI.Presentation.IGuiInteractionManager manager)
        {
        }
        #endregion

        #region Events
        public delegate void ValueChanged(CoDIAValue val);
        public event ValueChanged ValueChangedEvent;

        /// <summary>
        /// Raised only for changes made by the user. The item value is converted to a 16-bit value,
        /// as SetEnumValue takes it, so a value such as 300 is reported whole.
        /// </summary>
        private void SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.UserChangedValue && this.ValueChangedEvent != null)
            {
                // Reads the value of the newly selected item rather than using the index, since
                // item order follows the list, not the values.
                int newIndex = radiogroup.SelectedIndex;
                object newValue = this.radiogroup.Properties.Items[newIndex].Value;
                UInt16 val = Convert.ToUInt16(newValue);
                this.ValueChangedEvent(new U16Value(val));
            }
        }
        #endregion
    }
}
