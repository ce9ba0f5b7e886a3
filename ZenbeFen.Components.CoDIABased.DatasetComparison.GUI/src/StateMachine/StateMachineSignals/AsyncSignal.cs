/*
 * Models an asynchronous signal as a parent with two sub-signals, a request and a response, each
 * built once in the constructor and named by appending its suffix to the parent's name.
 */
using System;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.GUI.StateMachine.StateMachineSignals
{
    class AsyncSignal : SignalBase
    {
        private RequestSignal   _RequestSignal;
        private ResponseSignal  _ResponseSignal;

        internal AsyncSignal(string signalName, Type signalInterface, Type[] methodArgumentsTypes)
            : base(signalName, signalInterface, methodArgumentsTypes)
        {
            _RequestSignal = new RequestSignal("Request", this);
            _ResponseSignal = new ResponseSignal("Response", this);
        }

        public RequestSignal Request
        {
            get { return _RequestSignal; }
        }

        public ResponseSignal Response
        {
            get { return _ResponseSignal; }
        }

        /// <summary>
        /// Pure type tests; a null signal yields false for both.
        /// </summary>
        public static bool IsRequest(SignalBase signal)
        {
            return signal is RequestSignal;
        }

        public static bool IsResponse(SignalBase signal)
        {
            return signal is ResponseSignal;
        }
    }
}
