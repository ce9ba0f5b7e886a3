/*
 * Common base of every signal: it holds a name, the Type used as its interface label and optional
 * argument types, and gives each instance an integer identifier drawn at construction from one
 * factory shared by all signals. Implicit conversions let a signal stand in for its identifier or
 * its text form.
 */
using System;

using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.RequestIdentifiers;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.GUI.StateMachine.StateMachineSignals
{
    abstract class SignalBase
    {
        /// <summary>
        /// Static and shared, so identifiers are handed out in construction order across all signal
        /// classes.
        /// </summary>
        private static RequestIdentifierFactory _IdentifierFactory = new RequestIdentifierFactory();

        private int _SignalId;
        private Type _SignalInterface;
        private string _SignalName;
        private Type[] _MethodArgumentsTypes;



        protected SignalBase(string signalName, Type signalInterface, Type[] methodArgumentsTypes)
        {
            DbC.RequireParameterNotNull(this, signalName);
            DbC.Require(this, signalName != System.String.Empty, "Value cannot be empty.");
            DbC.RequireParameterNotNull(this, signalInterface);

            _SignalId = _IdentifierFactory.Create();
            _SignalInterface = signalInterface;
            _SignalName = signalName;
            // Argument types are not checked and may be null, as every signal in Signals passes.
            _MethodArgumentsTypes = methodArgumentsTypes;
        }

        public static implicit operator int(SignalBase signal)
        {
            DbC.RequireParameterNotNull(typeof(SignalBase), signal);

            int retVal = signal.SignalId;

            return retVal;
        }

        public static implicit operator string(SignalBase signal)
        {
            DbC.RequireParameterNotNull(typeof(SignalBase), signal);
            string retVal = signal.ToString();

            return retVal;
        }

        public override string ToString()
        {
            // Type.Name omits the enclosing class, so CompareButtonPressed with
            // typeof(Signals.UserInterface) prints "UserInterface.CompareButtonPressed".
            return System.String.Format("{0}.{1}", _SignalInterface.Name, _SignalName);
        }

        internal int SignalId
        {
            get { return _SignalId; }
        }

        public Type GetInterfaceType()
        {
            return _SignalInterface;
        }

        public Type[] GetMethodArgumentsTypes()
        {
            return _MethodArgumentsTypes;
        }

        public string Name
        {
            get { return _SignalName; }
        }
    }
}
