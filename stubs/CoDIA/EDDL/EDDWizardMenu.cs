// Part of the stand-in for CoDIA's EDD engine: the menus the user interface shows a wizard through.
// For each method of the description the runtime adds a WIZARD menu "<method>_Wizard" whose items are
// the method's page menus, then its Previous, Next and Abort button variables ("<method>_Previous",
// ...) and its page pointer "<method>_CurrentPage", the order the wizard pages navigator reads. A button
// variable's value is the button's command state (1, inactive), its label and enabled state are the
// button's; writing it (0, start) presses the button. The page pointer holds the method's current page
// (the wizard runs while it is off its start page); while a user interface observes it, the wizard is
// shown (its page is refreshed cyclically). The WIZARD menu's name also names the method
// (EDDModel.GetMethod).
using CoDIA.BasicDataTypes;
using CoDIA.Extension.Frameworks.DataObjects;
using CoDIA.Extension.Frameworks.DataObjects.RulesAndDependencies;
using CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects;

namespace CoDIA.Frameworks.DeviceApplicationModules.EDDL.EDDLBuilder
{
    /// <summary>A wizard's button as a variable of the DTM.</summary>
    public class WizardButtonDataObject : U8DataObject
    {
        private const byte Inactive = 1;
        private readonly SequenceRule _Method;
        private readonly WizardButton _Button;

        internal WizardButtonDataObject(SequenceRule method, WizardButton button)
        {
            _Method = method;
            _Button = button;
            Tag = method.Name + "_" + button.Name;
            IsLocal = true;
            IsAvailable = true;
            Value = Inactive;
            Update();
        }

        public bool IsEnabled { get { return _Button.Enabled; } }

        /// <summary>Takes the button's label, visibility and enabled state after a calculation of the wizard.</summary>
        internal void Update()
        {
            Label = _Button.Label != null ? _Button.Label.DefaultText : _Button.Name;
            IsVisible = _Button.Visible;
            OnAttributeChanged("Handling");
        }

        /// <summary>
        /// The written value starts the button's command: the button is pressed once the write has been
        /// answered (as on the device model's asynchronous write), through the writer's synchronization
        /// context where it has one.
        /// </summary>
        internal bool Press()
        {
            System.Threading.SynchronizationContext context = System.Threading.SynchronizationContext.Current;
            if (context != null) context.Post(delegate { PressNow(); }, null);
            else PressNow();
            return true;
        }

        private void PressNow()
        {
            if (_Button == _Method.Next) _Method.PressNext();
            else if (_Button == _Method.Previous) _Method.PressPrevious();
            else _Method.PressAbort();
        }
    }

    /// <summary>A wizard's page pointer as a variable of the DTM: the page the wizard is on.</summary>
    public class WizardPagePointerDataObject : EDDU8DataObject
    {
        /// <summary>The wizard runs from leaving its start page until it is back there (ended or cancelled).</summary>
        public bool IsWizardRunning { get { return Value != 0; } }
    }

    internal static class EDDWizardMenu
    {
        /// <summary>The WIZARD menu of a method is named after it with this suffix.</summary>
        internal const string Suffix = "_Wizard";

        /// <summary>Adds the method's button variables, page pointer and WIZARD menu to the model.</summary>
        internal static void Add(EDDModel model, SequenceRule method)
        {
            WizardButtonDataObject[] buttons = { new WizardButtonDataObject(method, method.Previous), new WizardButtonDataObject(method, method.Next), new WizardButtonDataObject(method, method.Abort) };
            EDDU8DataObject pagePointer = new WizardPagePointerDataObject { Tag = method.Name + "_CurrentPage", IsLocal = true, IsAvailable = true };
            foreach (DataObjectBase dataObject in buttons) model.Add(dataObject);
            model.Add(pagePointer);
            method.PagePointer = pagePointer;
            System.Collections.Generic.List<string> items = new System.Collections.Generic.List<string>(method.Pages);
            foreach (DataObjectBase dataObject in buttons) items.Add(dataObject.Tag);
            items.Add(pagePointer.Tag);
            model.Add(new EDDMenuDataObject(items) { Tag = method.Name + Suffix, Label = method.Name, Style = "WIZARD", IsAvailable = true });
            method.Calculated += delegate
            {
                foreach (WizardButtonDataObject button in buttons) button.Update();
                pagePointer.Value = (byte)method.CurrentPage;
            };
        }
    }
}
