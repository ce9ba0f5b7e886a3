// Stand-in for the dTRANS T07 HART temperature transmitter: the device variables of its description
// (all but the LOCAL ones) held in memory, read and written through the HART communication the
// online session uses. A write marks the configuration changed (HART field device status bit 0x40,
// configuration change counter) unless a behaviour of the device takes it as a command; values can
// change only after some reads (the device needs time), and a variable can be set to answer with
// an error response code, or the device disconnected (it answers nothing). The safety behaviours are
// in the other partial files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using CoDIA.Services.DeviceManagementFramework.DeviceCommunication.Protocol;

namespace dTRANS_T07.Device
{
    public partial class Transmitter : IHartCommunication
    {
        /// <summary>HART response codes the device answers with.</summary>
        public const int Success = 0, InvalidSelection = 2, InvalidData = 9, AccessRestricted = 16;

        /// <summary>The code of a request the device does not answer (not a HART response code).</summary>
        public const int NoAnswer = -1;

        /// <summary>False while the device is disconnected: it answers no request.</summary>
        public bool Connected { get; set; }

        /// <summary>Field device status bit: the configuration has changed.</summary>
        public const ushort ConfigurationChanged = 0x40;

        private readonly Dictionary<string, object> _Values = new Dictionary<string, object>();
        private readonly Dictionary<string, int> _ErrorAnswers = new Dictionary<string, int>();
        private readonly Dictionary<string, Queue<KeyValuePair<object, int>>> _Pending = new Dictionary<string, Queue<KeyValuePair<object, int>>>();
        private readonly Dictionary<string, int> _ReadsSinceChange = new Dictionary<string, int>();

        /// <summary>Behaviours for writes: each gets the variable and the new value, and returns true when it took the write as a command.</summary>
        private readonly List<Func<string, object, bool>> _WriteBehaviours = new List<Func<string, object, bool>>();

        public Transmitter(string descriptionDirectory)
        {
            Connected = true;
            foreach (string file in Directory.GetFiles(descriptionDirectory, "*.xml"))
            {
                foreach (XElement variable in XDocument.Load(file).Root.Elements("Variable").Where(v => (string)v.Attribute("Class") != "LOCAL"))
                {
                    string type = (string)variable.Attribute("Type");
                    _Values[(string)variable.Attribute("Name")] = Convert.ChangeType((string)variable.Attribute("Default") ?? (type == "STRING_ASCII" ? "" : "0"), ClrType(type), CultureInfo.InvariantCulture);
                }
            }
            Communication = new List<string>();
            _WriteBehaviours.Add(WriteRestart);
            _WriteBehaviours.Add(WriteConfigChangeCounter);
            AddSafetyBehaviours();
            AddSilBehaviours();
            _WriteBehaviours.Add(WriteUploadDownloadOperation);
        }

        partial void AddSilBehaviours();

        /// <summary>Every read ("R name=value") and write ("W name=value") in order, with "!code" for an error answer.</summary>
        public List<string> Communication { get; private set; }

        /// <summary>How often the device has restarted.</summary>
        public int Restarts { get; private set; }

        /// <summary>The device's own value of a variable (the device side: no communication, no behaviour).</summary>
        public object this[string name]
        {
            get { return _Values[name]; }
            set { _Values[name] = Convert.ChangeType(value, _Values[name].GetType(), CultureInfo.InvariantCulture); }
        }

        /// <summary>From now on the device answers every read and write of the variable with the response code (0: normal answers again).</summary>
        public void AnswerWithError(string name, int responseCode)
        {
            if (responseCode == Success) _ErrorAnswers.Remove(name);
            else _ErrorAnswers[name] = responseCode;
        }

        /// <summary>The variable takes the value once it has been read the given number of times more (0: at once).</summary>
        public void ChangeAfterReads(string name, object value, int reads)
        {
            Queue<KeyValuePair<object, int>> pending;
            if (!_Pending.TryGetValue(name, out pending)) _Pending[name] = pending = new Queue<KeyValuePair<object, int>>();
            pending.Enqueue(new KeyValuePair<object, int>(value, reads));
            if (pending.Count == 1) _ReadsSinceChange[name] = 0;
            ApplyPending(name);
        }

        public int ReadVariable(string name, out object value)
        {
            value = null;
            int code = Answer(name);
            if (code == Success)
            {
                value = _Values[name];
                if (_ReadsSinceChange.ContainsKey(name)) _ReadsSinceChange[name]++;
                ApplyPending(name);
            }
            Communication.Add("R " + name + (code == Success ? "=" + Convert.ToString(value, CultureInfo.InvariantCulture) : " !" + code));
            return code;
        }

        public int WriteVariable(string name, object value)
        {
            int code = Answer(name);
            if (code == Success)
            {
                try
                {
                    value = Convert.ChangeType(value, _Values[name].GetType(), CultureInfo.InvariantCulture);
                }
                catch (OverflowException)
                {
                    code = InvalidData;
                }
            }
            bool command = false;
            if (code == Success)
            {
                foreach (Func<string, object, bool> behaviour in _WriteBehaviours) command |= behaviour(name, value);
                code = _Refusal;
                _Refusal = Success;
            }
            if (code == Success)
            {
                _Values[name] = value;
                if (!command)
                {
                    this["fieldDeviceStatus"] = (ushort)((ushort)this["fieldDeviceStatus"] | ConfigurationChanged);
                    this["configChangeCounter"] = (ushort)((ushort)this["configChangeCounter"] + 1);
                }
            }
            Communication.Add("W " + name + "=" + Convert.ToString(value, CultureInfo.InvariantCulture) + (code == Success ? "" : " !" + code));
            return code;
        }

        /// <summary>Set by a behaviour that refuses a command: the write is answered with this code.</summary>
        private int _Refusal;

        private int Answer(string name)
        {
            if (!Connected) return NoAnswer;
            if (!_Values.ContainsKey(name)) return InvalidSelection;
            int code;
            return _ErrorAnswers.TryGetValue(name, out code) ? code : Success;
        }

        private void ApplyPending(string name)
        {
            Queue<KeyValuePair<object, int>> pending;
            while (_Pending.TryGetValue(name, out pending) && pending.Count > 0 && _ReadsSinceChange[name] >= pending.Peek().Value)
            {
                this[name] = pending.Dequeue().Key;
                _ReadsSinceChange[name] = 0;
            }
        }

        /// <summary>Writing the reset action restarts the device; it comes up ready for a safe parameterisation (status bit 8).</summary>
        private bool WriteRestart(string name, object value)
        {
            if (name != "resetAction") return false;
            Restarts++;
            this["safeParaStatus"] = (ushort)((ushort)this["safeParaStatus"] | SafeParaStatusReady);
            return true;
        }

        /// <summary>HART command 38: writing the configuration change counter with its current value resets the configuration changed flag.</summary>
        private bool WriteConfigChangeCounter(string name, object value)
        {
            if (name != "configChangeCounter") return false;
            if ((ushort)value != (ushort)this["configChangeCounter"])
            {
                _Refusal = InvalidData;
                return true;
            }
            this["fieldDeviceStatus"] = (ushort)((ushort)this["fieldDeviceStatus"] & ~ConfigurationChanged);
            return true;
        }

        private static Type ClrType(string type)
        {
            switch (type)
            {
                case "ENUM8": case "U8": return typeof(byte);
                case "ENUM16": case "BITENUM16": case "U16": return typeof(ushort);
                case "ENUM32": return typeof(uint);
                case "FLOAT": return typeof(float);
                default: return typeof(string);
            }
        }
    }
}
