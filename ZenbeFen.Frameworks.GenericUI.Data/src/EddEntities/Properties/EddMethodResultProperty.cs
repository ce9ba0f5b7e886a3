/*
 * Holds a MethodResult for its owner, filled from an attached method-result observer.
 * OnObserverValueChanged writes the observer's Value through the MethodResult setter. The setter
 * stores the value and raises MethodResultChanged via OnResultChanged only when the new value
 * differs from the stored one under the != operator. Unlike most of its neighbours the class is
 * not sealed.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities.Properties;
using ZenbeFen.Frameworks.GenericUI.Observers;
using ZenbeFen.Frameworks.GenericUI.Observers.Edd;

namespace ZenbeFen.Frameworks.GenericUI.Data.EddEntities.Properties
{
    /// <summary>
    /// Summary description for EddMethodResultProperty.
    /// </summary>
    public class EddMethodResultProperty : ObservablePropertyBase, IEddMethodResultProperty
    {
        private MethodResult _methodResult;

        #region Constructor

        public EddMethodResultProperty(object owner)
            : base(owner)
        {
            // No result is held until one is assigned or arrives from the observer, so readers
            // must expect null.
            _methodResult = null;
        }

        #endregion

        #region Private Methods

        public override Type GetExpectedObserverType()
        {
            return typeof(IEddMethodResultObserver);
        }

        protected override void OnObserverValueChanged(object sender, EventArgs e)
        {
            MethodResult = MethodResultObserver.Value;
        }

        #endregion

        #region IEddMethodResultProperty Members

        public MethodResult MethodResult
        {
            get { return _methodResult; }
            set
            {
                // Re-assigning the stored object raises nothing. Any value that != reports as
                // different replaces the old one and notifies owner listeners.
                if (_methodResult != value)
                {
                    _methodResult = value;
                    OnResultChanged();
                }
            }
        }

        public event EventHandler MethodResultChanged;

        public IEddMethodResultObserver MethodResultObserver
        {
            get { return (IEddMethodResultObserver)Observer; }
            set { Observer = value; }
        }

        #endregion

        private void OnResultChanged()
        {
            // The event is raised on behalf of the owner passed to the constructor rather than on
            // this property object.
            RaiseEventByOwner(MethodResultChanged, System.EventArgs.Empty);
        }
    }
}
