// Stand-in for the dTRANS T07 transmitter, part 2: the safety (SIL) behaviours the fast SIL
// activation and the SIL deactivation wait for. The access code starts the safe start-up
// (operating state 9); the SIL command register takes 47618 (first safe parameter telegram: safe
// parameter status 0 / inverse 65535, command status 35 then 40), 44800 (stop, SIL active:
// operating state 7), 45056 (abort: operating state 2) and 0 (deactivate: operating state 14).
// Each state change is seen only after some reads, as the device needs time.
namespace dTRANS_T07.Device
{
    public partial class Transmitter
    {
        /// <summary>Safe parameter status bit: the device was restarted and is ready for a safe parameterisation.</summary>
        public const ushort SafeParaStatusReady = 8;

        public const ushort CommandDeactivate = 0, CommandStartSafeParameterization = 47618, CommandStopSafe = 44800, CommandAbort = 45056;

        public const byte StateNormal = 2, StateSilActive = 7, StateSafeParameterization = 9, StateSafe = 14;

        /// <summary>The SIL access code the device accepts.</summary>
        public ushort AccessCode { get; set; }

        /// <summary>Reads of the operating state until a state change shows.</summary>
        public int StateChangeReads { get; set; }

        private void AddSafetyBehaviours()
        {
            AccessCode = 7452;
            StateChangeReads = 2;
            _WriteBehaviours.Add(WriteAccessCode);
            _WriteBehaviours.Add(WriteSilCommand);
        }

        private bool WriteAccessCode(string name, object value)
        {
            if (name != "silAccessCode") return false;
            if ((ushort)value == AccessCode && ((ushort)this["safeParaStatus"] & SafeParaStatusReady) != 0)
            {
                ChangeAfterReads("operationalState", StateSafeParameterization, StateChangeReads);
            }
            return true;
        }

        private bool WriteSilCommand(string name, object value)
        {
            if (name != "silDeviceCommand") return false;
            byte state = (byte)this["operationalState"];
            switch ((ushort)value)
            {
                case CommandStartSafeParameterization:
                    if (state != StateSafeParameterization)
                    {
                        _Refusal = AccessRestricted;
                        break;
                    }
                    ChangeAfterReads("safeParaStatus", (ushort)0, 1);
                    ChangeAfterReads("safeParaStatusInvers", (ushort)65535, 1);
                    ChangeAfterReads("safeParaCmdStatus", (byte)35, 1);
                    ChangeAfterReads("safeParaCmdStatus", (byte)40, 2);
                    break;
                case CommandStopSafe:
                    ChangeAfterReads("operationalState", StateSilActive, 0);
                    this["silActivated"] = 33138;
                    this["safeParaCmdStatus"] = 0;
                    break;
                case CommandAbort:
                    ChangeAfterReads("operationalState", StateNormal, 0);
                    this["safeParaCmdStatus"] = 0;
                    break;
                case CommandDeactivate:
                    ChangeAfterReads("operationalState", StateSafe, StateChangeReads);
                    this["silActivated"] = 32979;
                    break;
            }
            return true;
        }
    }
}
