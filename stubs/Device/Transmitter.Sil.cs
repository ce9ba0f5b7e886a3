// Stand-in for the dTRANS T07 transmitter, part 3: the verify steps of the (full) SIL activation on
// the SIL command register. 0xAE00 (44544) opens a verify step, the values written after it are the
// ones the user confirms, 0xAEFF (44799) closes the step; 0xAC00 + n (44032 + n) takes the last n
// closed steps back. The end of the safe parameterisation (44800 keeps the steps, 45056 drops them)
// is in part 2.
using System.Collections.Generic;

namespace dTRANS_T07.Device
{
    public partial class Transmitter
    {
        public const ushort CommandVerifyBegin = 0xAE00, CommandVerifyEnd = 0xAEFF, CommandGoBack = 0xAC00;

        private Dictionary<string, object> _OpenVerifyStep;

        /// <summary>The closed verify steps, oldest first: each the variables written in it with their values.</summary>
        public List<Dictionary<string, object>> VerifiedSteps { get; private set; }

        partial void AddSilBehaviours()
        {
            VerifiedSteps = new List<Dictionary<string, object>>();
            _WriteBehaviours.Add(WriteVerifyStep);
        }

        private bool WriteVerifyStep(string name, object value)
        {
            if (name != "silDeviceCommand")
            {
                if (_OpenVerifyStep != null) _OpenVerifyStep[name] = value;
                return false;
            }
            ushort command = (ushort)value;
            if (command == CommandVerifyBegin)
            {
                _OpenVerifyStep = new Dictionary<string, object>();
            }
            else if (command == CommandVerifyEnd)
            {
                if (_OpenVerifyStep != null) VerifiedSteps.Add(_OpenVerifyStep);
                _OpenVerifyStep = null;
            }
            else if (command > CommandGoBack && command <= CommandGoBack + 0xFF)
            {
                _OpenVerifyStep = null;
                int steps = System.Math.Min(command - CommandGoBack, VerifiedSteps.Count);
                VerifiedSteps.RemoveRange(VerifiedSteps.Count - steps, steps);
            }
            else if (command == CommandStopSafe || command == CommandAbort)
            {
                _OpenVerifyStep = null;
                if (command == CommandAbort) VerifiedSteps.Clear();
            }
            else
            {
                return false;
            }
            return true;
        }
    }
}
