// Stand-in for CoDIA's EDD runtime (CoDIA.Frameworks.DeviceApplicationModules.EDDL.EDDLBuilder):
// the data objects, menus, rules and wizards of one container, built from the device description.
// It recalculates a rule when one of its arguments changes and carries the reads and writes of
// the online data objects to the HART session (offline, and for LOCAL variables, they stay here).
using System.Collections.Generic;
using System.Linq;
using CoDIA.BasicDataTypes;
using CoDIA.Extension.Frameworks.DataObjects;
using CoDIA.Extension.Frameworks.DataObjects.ProtocolSpecific.HART.SubClasses;
using CoDIA.Extension.Frameworks.DataObjects.RulesAndDependencies;
using CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects;

namespace CoDIA.Frameworks.DeviceApplicationModules.EDDL.EDDLBuilder
{
    public class EDDModel
    {
        private readonly Dictionary<string, DataObjectBase> _DataObjects = new Dictionary<string, DataObjectBase>();
        private readonly Dictionary<string, SequenceRule> _Methods = new Dictionary<string, SequenceRule>();
        private readonly List<AttributeDependency> _Rules = new List<AttributeDependency>();
        private readonly Dictionary<DataObjectBase, List<object>> _Dependents = new Dictionary<DataObjectBase, List<object>>();
        private readonly HashSet<AttributeDependency> _Calculating = new HashSet<AttributeDependency>();
        private readonly List<DataObjectBase> _CyclicRefresh = new List<DataObjectBase>();
        private readonly List<DataObjectBase> _RefreshRequests = new List<DataObjectBase>();
        private bool _RefreshSuspended;

        internal EDDModel(HARTOnlineSessionBase session)
        {
            Session = session;
        }

        /// <summary>The HART session to the device; null for an offline container.</summary>
        public HARTOnlineSessionBase Session { get; private set; }

        public bool IsOnline { get { return Session != null; } }

        /// <summary>Set while an upload or download runs; wizards then do nothing.</summary>
        public bool IsUpOrDownloadActive { get; set; }

        public IEnumerable<DataObjectBase> DataObjects { get { return _DataObjects.Values; } }

        public IEnumerable<AttributeDependency> Rules { get { return _Rules; } }

        public IEnumerable<SequenceRule> Methods { get { return _Methods.Values; } }

        /// <summary>The variable or menu of that name (null if the description has none).</summary>
        public DataObjectBase this[string name]
        {
            get
            {
                DataObjectBase dataObject;
                return _DataObjects.TryGetValue(name, out dataObject) ? dataObject : null;
            }
        }

        /// <summary>The wizard of the EDD method of that name, or of its WIZARD menu ("&lt;method&gt;_Wizard").</summary>
        public SequenceRule GetMethod(string name)
        {
            SequenceRule method;
            if (_Methods.TryGetValue(name, out method)) return method;
            return name.EndsWith(EDDWizardMenu.Suffix) && _Methods.TryGetValue(name.Substring(0, name.Length - EDDWizardMenu.Suffix.Length), out method) ? method : null;
        }

        internal bool RefreshSuspended
        {
            get { return _RefreshSuspended; }
            set
            {
                _RefreshSuspended = value;
                if (!value) RunRefreshRequests();
            }
        }

        /// <summary>Reads a data object from the device (offline and LOCAL: its own value stands).</summary>
        public bool Read(DataObjectBase dataObject)
        {
            if (!IsOnline || dataObject.IsLocal)
            {
                dataObject.IsAvailable = true;
                return true;
            }
            return Session.Read(dataObject);
        }

        /// <summary>Writes a value to a data object and (online, not LOCAL) to the device.</summary>
        public bool Write(DataObjectBase dataObject, CoDIAValue value)
        {
            if (dataObject is WizardButtonDataObject) return ((WizardButtonDataObject)dataObject).Press();
            if (!IsOnline || dataObject.IsLocal)
            {
                dataObject.RawValue = value;
                dataObject.IsAvailable = true;
                return true;
            }
            return Session.Write(dataObject, value);
        }

        /// <summary>Reads every device variable (online); true when all answers were good.</summary>
        public bool Upload()
        {
            bool success = true;
            foreach (DataObjectBase dataObject in _DataObjects.Values.ToArray())
            {
                if (!(dataObject is EDDMenuDataObject)) success &= Read(dataObject);
            }
            return success;
        }

        /// <summary>The user has entered a value: the shown wizards that take it as an argument refresh their page.</summary>
        internal void UserEntered(DataObjectBase dataObject)
        {
            List<object> dependents;
            if (!_Dependents.TryGetValue(dataObject, out dependents)) return;
            foreach (SequenceRule method in dependents.OfType<SequenceRule>().Where(m => m.IsShown).ToArray()) method.RefreshPage();
        }

        /// <summary>Reads again the arguments that rules asked to be kept fresh (e.g. the actual diagnostic code) and the
        /// device values a user interface shows (the device may have changed them, e.g. on a wizard's command).</summary>
        public void Refresh()
        {
            foreach (DataObjectBase dataObject in _CyclicRefresh.Union(_DataObjects.Values.Where(o => o.IsObserved && !o.IsLocal && !(o is EDDMenuDataObject))).ToArray()) Read(dataObject);
        }

        /// <summary>Calculates every rule once (after the container is built).</summary>
        public void CalculateAll()
        {
            foreach (AttributeDependency rule in _Rules) Calculate(rule);
        }

        internal void Add(DataObjectBase dataObject)
        {
            dataObject.Model = this;
            _DataObjects[dataObject.Tag] = dataObject;
        }

        internal void AddRule(AttributeDependency rule, object[] arguments)
        {
            _Rules.Add(rule);
            AddDependent(rule, arguments);
        }

        internal void AddMethod(string name, SequenceRule method, object[] arguments)
        {
            method.Model = this;
            _Methods[name] = method;
            AddDependent(method, arguments);
        }

        private void AddDependent(object rule, object[] arguments)
        {
            foreach (DataObjectBase argument in arguments.OfType<DataObjectBase>().Distinct())
            {
                List<object> dependents;
                if (!_Dependents.TryGetValue(argument, out dependents)) _Dependents[argument] = dependents = new List<object>();
                dependents.Add(rule);
            }
        }

        /// <summary>A value has changed: the rules and wizards that take it as an argument are calculated again.</summary>
        internal void ValueChanged(DataObjectBase dataObject)
        {
            List<object> dependents;
            if (!_Dependents.TryGetValue(dataObject, out dependents)) return;
            foreach (object dependent in dependents.ToArray())
            {
                AttributeDependency rule = dependent as AttributeDependency;
                if (rule != null) Calculate(rule);
                else ((SequenceRule)dependent).ArgumentChanged();
            }
        }

        internal void RequireCyclicRefresh(DataObjectBase dataObject)
        {
            if (dataObject != null && !_CyclicRefresh.Contains(dataObject)) _CyclicRefresh.Add(dataObject);
        }

        internal void RequestRefresh(DataObjectBase dataObject)
        {
            if (dataObject != null && !_RefreshRequests.Contains(dataObject)) _RefreshRequests.Add(dataObject);
        }

        private void Calculate(AttributeDependency rule)
        {
            if (!_Calculating.Add(rule)) return;
            try
            {
                rule.DoCalculate(new CalcInfo(this));
            }
            finally
            {
                _Calculating.Remove(rule);
            }
            RunRefreshRequests();
        }

        internal void RunRefreshRequests()
        {
            while (!_RefreshSuspended && _RefreshRequests.Count > 0)
            {
                DataObjectBase dataObject = _RefreshRequests[0];
                _RefreshRequests.RemoveAt(0);
                Read(dataObject);
            }
        }
    }
}
