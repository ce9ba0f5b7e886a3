// Stand-in for CoDIA's rule classes (CoDIA.Extension.Frameworks.DataObjects.RulesAndDependencies):
// AttributeDependency (a rule the runtime recalculates when one of its arguments changes),
// SequenceRule (a wizard: pages, buttons, the queue of device reads and writes it asks for, and the
// cyclic refresh of its page, and of the model, while a user interface shows it),
// CalcInfo (what a calculation reports back to the runtime) and the button types.
using System;
using System.Collections.Generic;
using System.Threading;
using CoDIA.BasicDataTypes;
using CoDIA.Extension.Frameworks.DataObjects;
using CoDIA.Extension.Interfaces.Frameworks.DataObjects.Framework;
using CoDIA.Frameworks.DeviceApplicationModules.EDDL.EDDLBuilder;
using CoDIA.Infrastructure.Localization;
using CoDIA.Infrastructure.Logging;

namespace CoDIA.Extension.Frameworks.DataObjects.RulesAndDependencies
{
    /// <summary>The tag an EDD button (and each read or write a wizard asks for) carries.</summary>
    public enum EButtonType
    {
        None, Next, NEXT, Left, Out, OK, Help, LongHelp, INFO, READ, Refresh, Blocking, EB_Realize, ExitButtonType, doesnt_matter
    }

    /// <summary>One event for a wizard: a button press (Start), or the end of the reads and writes it started (Success or Error).</summary>
    public class ButtonControl
    {
        public ButtonControl(EButtonType type, bool start, bool success, bool error)
        {
            Type = type;
            Start = start;
            Success = success;
            Error = error;
        }

        public EButtonType Type { get; private set; }
        public bool Start { get; private set; }
        public bool Success { get; private set; }
        public bool Error { get; private set; }
    }

    /// <summary>A wizard button (Next, Previous, Abort) as the user interface shows it.</summary>
    public class WizardButton
    {
        public WizardButton(string name)
        {
            Name = name;
            Enabled = true;
            Visible = true;
        }

        public string Name { get; private set; }
        public bool Enabled { get; private set; }
        public bool Visible { get; private set; }
        public LocalizedString Label { get; private set; }
        public LocalizedImage Icon { get; private set; }

        public void SetIcon(LocalizedImage icon) { Icon = icon; }
        public void SetLabel(LocalizedString label) { Label = label; }
        public void Enable() { Enabled = true; }
        public void Disable() { Enabled = false; }
        public void Hide() { Visible = false; }
    }

    /// <summary>What one calculation of a rule reports to the runtime.</summary>
    public class CalcInfo
    {
        private readonly EDDModel _Model;

        /// <summary>False once an argument given to CheckArgument is missing or has no valid value.</summary>
        public bool available = true;

        internal CalcInfo(EDDModel model) { _Model = model; }

        public bool IsUpOrDownloadActive { get { return _Model.IsUpOrDownloadActive; } }

        public void CheckArgument(object argument)
        {
            DataObjectBase dataObject = argument as DataObjectBase;
            if (dataObject == null || !dataObject.IsAvailable) available = false;
        }

        /// <summary>The argument is read from the device again on each refresh of the model (online).</summary>
        public void RequireArgumentRefresh(object argument)
        {
            _Model.RequireCyclicRefresh(argument as DataObjectBase);
        }

        /// <summary>The rule has changed the named attribute of the object: subscribers are told.</summary>
        public void CheckAttribute(object dataObject, string attribute)
        {
            DataObjectBase target = dataObject as DataObjectBase;
            if (target != null) target.OnAttributeChanged(attribute);
        }

        /// <summary>The parameter is read from the device once the current calculation is over.</summary>
        public void RefreshParameter(IDataObjectBase parameter)
        {
            _Model.RequestRefresh(parameter as DataObjectBase);
        }

        public void SuspendAutomaticParameterRefresh() { _Model.RefreshSuspended = true; }

        public void ResumeAutomaticParameterRefresh() { _Model.RefreshSuspended = false; }
    }

    /// <summary>A rule bound to its target data object and argument list.</summary>
    public abstract class AttributeDependency
    {
        protected object[] _arguments = new object[0];

        public IDataObjectBase DataObject { get; private set; }

        public abstract void DoCalculate(CalcInfo calcInfo);

        internal void Attach(IDataObjectBase target, object[] arguments)
        {
            DataObject = target;
            _arguments = arguments;
        }
    }

    /// <summary>
    /// A wizard. The runtime calls DoCalculate when the wizard is shown, on each refresh of the
    /// page (Refresh), on each button press (Start) and when the reads and writes queued in one
    /// pass are done (one call with Success or Error and the tag of the last request); and again,
    /// without a button, after each event and after the page or one of its arguments has changed.
    /// </summary>
    public abstract class SequenceRule
    {
        private class Request
        {
            public DataObjectBase Parameter;
            public CoDIAValue Value;
            public bool IsWrite;
            public EButtonType Type;
        }

        private const int MaxEvents = 10000;

        /// <summary>Milliseconds between two refreshes of a shown page.</summary>
        private const int RefreshPeriod = 500;

        private readonly List<Request> _Requests = new List<Request>();
        private readonly Dictionary<int, bool> _ItemValidity = new Dictionary<int, bool>();
        private ushort _CurrentPage;
        private bool _Calculating;
        private bool _RecalculationPending;
        private System.Windows.Forms.Timer _RefreshTimer;

        protected object[] _arguments = new object[0];
        protected CalcInfo calcInfo;

        protected SequenceRule()
        {
            Next = new WizardButton("Next");
            Previous = new WizardButton("Previous");
            Abort = new WizardButton("Abort");
            Pages = new string[0];
        }

        public WizardButton Next { get; private set; }
        public WizardButton Previous { get; private set; }
        public WizardButton Abort { get; private set; }

        public ushort CurrentPage { get { return _CurrentPage; } }

        /// <summary>True while reads or writes asked for in this calculation wait to be run.</summary>
        protected bool IsWaitingForDevice { get { return _Requests.Count > 0; } }

        /// <summary>The method name and the page names of the description.</summary>
        public string Name { get; internal set; }
        public IList<string> Pages { get; internal set; }
        public string CurrentPageName { get { return _CurrentPage < Pages.Count ? Pages[_CurrentPage] : _CurrentPage.ToString(); } }

        /// <summary>The tags the description gives the three buttons.</summary>
        public EButtonType NextType { get; internal set; }
        public EButtonType PreviousType { get; internal set; }
        public EButtonType AbortType { get; internal set; }

        internal EDDModel Model { get; set; }

        /// <summary>True from the user interface's Show until it no longer observes the page pointer.</summary>
        internal bool IsShown { get; private set; }

        /// <summary>The variable the user interface shows the page by (the page pointer of the wizard's WIZARD menu).</summary>
        internal DataObjectBase PagePointer { get; set; }

        /// <summary>Raised after each calculation (the buttons and the page may have changed).</summary>
        internal event Action Calculated;

        internal void Attach(string name, object[] arguments, IList<string> pages, EButtonType nextType, EButtonType previousType, EButtonType abortType)
        {
            Name = name;
            _arguments = arguments;
            Pages = pages;
            NextType = nextType;
            PreviousType = previousType;
            AbortType = abortType;
        }

        public virtual void DoCalculate(object sender, IPublishingReasons reason, ButtonControl button)
        {
        }

        protected virtual void OnCurrentPageChanged(int oldNumber, int newNumber)
        {
        }

        protected virtual void OnParameterRead(IDataObjectBase parameter, EButtonType buttonType, bool success)
        {
        }

        protected void ReadParameter(IDataObjectBase parameter)
        {
            ReadParameter(parameter, EButtonType.None);
        }

        protected void ReadParameter(IDataObjectBase parameter, EButtonType buttonType)
        {
            _Requests.Add(new Request { Parameter = (DataObjectBase)parameter, Type = buttonType });
        }

        protected void WriteParameter(IDataObjectBase parameter, CoDIAValue value)
        {
            WriteParameter(parameter, value, EButtonType.None);
        }

        protected void WriteParameter(IDataObjectBase parameter, CoDIAValue value, EButtonType buttonType)
        {
            _Requests.Add(new Request { Parameter = (DataObjectBase)parameter, Value = value, IsWrite = true, Type = buttonType });
        }

        protected void JumpTo(ushort PointNumber)
        {
            int oldNumber = _CurrentPage;
            _CurrentPage = PointNumber;
            _RecalculationPending = true;
            OnCurrentPageChanged(oldNumber, PointNumber);
        }

        /// <summary>Back to the start page, nothing left queued.</summary>
        protected void RestoreDefaults()
        {
            _Requests.Clear();
            if (_CurrentPage != 0) JumpTo(0);
        }

        protected void SetItemValidity(int item, bool valid)
        {
            _ItemValidity[item] = valid;
        }

        public bool IsItemValid(int item)
        {
            bool valid;
            return _ItemValidity.TryGetValue(item, out valid) && valid;
        }

        /// <summary>
        /// The user interface opens the wizard: start page, one calculation, then the first refresh of
        /// the page. Opened on a user interface's thread, the page is refreshed cyclically on that thread
        /// while the user interface observes the page pointer, after the model (EDDModel.Refresh, unless the
        /// automatic parameter refresh is suspended).
        /// </summary>
        public void Show()
        {
            IsShown = true;
            _CurrentPage = 0;
            _Calculating = true;
            try
            {
                OnCurrentPageChanged(0, 0);
            }
            finally
            {
                _Calculating = false;
            }
            Run(null);
            RefreshPage();
            if (_RefreshTimer == null && SynchronizationContext.Current is System.Windows.Forms.WindowsFormsSynchronizationContext)
            {
                _RefreshTimer = new System.Windows.Forms.Timer { Interval = RefreshPeriod };
                _RefreshTimer.Tick += delegate { RefreshShownPage(); };
                _RefreshTimer.Start();
            }
        }

        private void RefreshShownPage()
        {
            if (PagePointer != null && PagePointer.IsObserved)
            {
                if (!Model.RefreshSuspended) Model.Refresh();
                RefreshPage();
                return;
            }
            IsShown = false;
            _RefreshTimer.Dispose();
            _RefreshTimer = null;
        }

        /// <summary>Refreshes the shown page (cyclically, see Show, and after the user has entered a value): the arguments are read from the device, then the Refresh event.</summary>
        public void RefreshPage()
        {
            _Calculating = true;
            try
            {
                foreach (object argument in _arguments)
                {
                    DataObjectBase parameter = argument as DataObjectBase;
                    if (parameter != null) Model.Read(parameter);
                }
            }
            finally
            {
                _Calculating = false;
            }
            Run(new ButtonControl(EButtonType.Refresh, false, true, false));
        }

        public void PressNext() { Press(Next, NextType); }

        public void PressPrevious() { Press(Previous, PreviousType); }

        public void PressAbort() { Press(Abort, AbortType); }

        private void Press(WizardButton button, EButtonType type)
        {
            if (!button.Enabled || !button.Visible)
            {
                Log.Warn(this, "Button " + button.Name + " is not enabled on page " + CurrentPageName);
                return;
            }
            Run(new ButtonControl(type, true, false, false));
        }

        /// <summary>An argument has changed: the wizard is calculated again (after the current calculation when one runs).</summary>
        internal void ArgumentChanged()
        {
            if (_Calculating) _RecalculationPending = true;
            else Run(null);
        }

        /// <summary>Calculates the event, runs the reads and writes it asks for (each batch answered by one calculation), and once all is done calculates again without a button, so that the buttons show the state the event left.</summary>
        private void Run(ButtonControl button)
        {
            Calculate(button);
            bool settle = button != null;
            for (int events = 0; events < MaxEvents; events++)
            {
                if (_Requests.Count > 0)
                {
                    Calculate(RunRequests());
                }
                else if (_RecalculationPending || settle)
                {
                    settle = false;
                    Calculate(null);
                }
                else
                {
                    return;
                }
            }
            Log.Error(this, "Wizard " + Name + " did not come to rest after " + MaxEvents + " events");
        }

        /// <summary>Runs the queued reads and writes in order; the first failure ends the batch.</summary>
        private ButtonControl RunRequests()
        {
            Request[] batch = _Requests.ToArray();
            _Requests.Clear();
            EButtonType type = EButtonType.None;
            foreach (Request request in batch)
            {
                type = request.Type;
                bool success;
                _Calculating = true;
                try
                {
                    if (request.IsWrite)
                    {
                        success = Model.Write(request.Parameter, request.Value);
                    }
                    else
                    {
                        success = Model.Read(request.Parameter);
                        OnParameterRead(request.Parameter, request.Type, success);
                    }
                }
                finally
                {
                    _Calculating = false;
                }
                if (!success)
                {
                    _Requests.Clear();
                    return new ButtonControl(type, false, false, true);
                }
            }
            return new ButtonControl(type, false, true, false);
        }

        private void Calculate(ButtonControl button)
        {
            _RecalculationPending = false;
            calcInfo = new CalcInfo(Model);
            _Calculating = true;
            try
            {
                DoCalculate(this, null, button);
            }
            finally
            {
                _Calculating = false;
            }
            if (Calculated != null) Calculated();
            Model.RunRefreshRequests();
        }
    }
}
