/*
 * Holds a MethodValue for its owner and refreshes it from an attached method-value observer. Each
 * observer change is routed through the MethodValue setter. When != reports a difference, the
 * setter stores the value and OnValueChanged raises MethodValueChanged through the owner. This
 * class, like the method-result one, is public and not sealed.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities.Properties;
using ZenbeFen.Frameworks.GenericUI.Observers;
using ZenbeFen.Frameworks.GenericUI.Observers.Edd;

namespace ZenbeFen.Frameworks.GenericUI.Data.EddEntities.Properties
{
    /// <summary>
    /// Summary description for EddMethodValueProperty.
    /// </summary>
    public class EddMethodValueProperty : ObservablePropertyBase, IEddMethodValueProperty
    {
        private MethodValue _methodValue;

        #region Constructor

        public EddMethodValueProperty(object owner)
            : base(owner)
        {
            // Starts as null, so readers must expect no value until the first assignment or
            // observer update.
            _methodValue = null;
        }

        #endregion

        #region Private Methods

        public override Type GetExpectedObserverType()
        {
            return typeof(IEddMethodValueObserver);
        }

        protected override void OnObserverValueChanged(object sender, EventArgs e)
        {
            MethodValue = MethodValueObserver.Value;
        }

        #endregion

        #region IEddMethodValueProperty Members

        public MethodValue MethodValue
        {
            get { return _methodValue; }
            set
            {
                // A write that != reports as equal to the stored value, such as the same object
                // again, changes nothing and fires no event.
                if (_methodValue != value)
                {
                    _methodValue = value;
                    OnValueChanged();
                }
            }
        }

        public event EventHandler MethodValueChanged;

        public IEddMethodValueObserver MethodValueObserver
        {
            get { return (IEddMethodValueObserver)Observer; }
            set { Observer = value; }
        }

        #endregion

        private void OnValueChanged()
        {
            // MethodValueChanged is raised through the owner instead of directly from this
            // property object.
            RaiseEventByOwner(MethodValueChanged, System.EventArgs.Empty);
        }
    }
}
