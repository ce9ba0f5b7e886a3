// Stand-in for CoDIA's logging (CoDIA.Infrastructure.Logging.Log): writes each entry to the file
// named by CODIA_LOG_FILE, else to stderr. CODIA_LOG_LEVEL (default Warn) is the lowest level written.
using System;
using System.IO;

namespace CoDIA.Infrastructure.Logging
{
    public static class Log
    {
        private enum Level { Trace, Debug, Info, Notice, Warn, Error, Severe, Critical, Alert, Fatal, Emergency }

        private static readonly object _Lock = new object();

        public static void Trace(object source, string message, params object[] details) { Write(Level.Trace, source, message, details); }
        public static void Debug(object source, string message, params object[] details) { Write(Level.Debug, source, message, details); }
        public static void Info(object source, string message, params object[] details) { Write(Level.Info, source, message, details); }
        public static void Notice(object source, string message, params object[] details) { Write(Level.Notice, source, message, details); }
        public static void Warn(object source, string message, params object[] details) { Write(Level.Warn, source, message, details); }
        public static void Error(object source, string message, params object[] details) { Write(Level.Error, source, message, details); }
        public static void Severe(object source, string message, params object[] details) { Write(Level.Severe, source, message, details); }
        public static void Critical(object source, string message, params object[] details) { Write(Level.Critical, source, message, details); }
        public static void Alert(object source, string message, params object[] details) { Write(Level.Alert, source, message, details); }
        public static void Fatal(object source, string message, params object[] details) { Write(Level.Fatal, source, message, details); }
        public static void Emergency(object source, string message, params object[] details) { Write(Level.Emergency, source, message, details); }

        /// <summary>Whether an entry of a level would be written.</summary>
        public static class IsEnabledFor
        {
            public static bool Trace(object source) { return Enabled(Level.Trace); }
            public static bool Debug(object source) { return Enabled(Level.Debug); }
            public static bool Warn(object source) { return Enabled(Level.Warn); }
            public static bool Info(object source) { return Enabled(Level.Info); }
        }

        private static bool Enabled(Level level)
        {
            Level threshold;
            if (!Enum.TryParse(Environment.GetEnvironmentVariable("CODIA_LOG_LEVEL") ?? "Warn", true, out threshold)) threshold = Level.Warn;
            return level >= threshold;
        }

        private static void Write(Level level, object source, string message, object[] details)
        {
            if (!Enabled(level)) return;
            string name = source is string || source == null ? (string)source : source.GetType().FullName;
            string line = string.Format("{0:HH:mm:ss.fff} {1} {2}: {3}", DateTime.Now, level.ToString().ToUpperInvariant(), name, message);
            if (details != null)
            {
                foreach (object detail in details) line += " | " + detail;
            }
            string file = Environment.GetEnvironmentVariable("CODIA_LOG_FILE");
            lock (_Lock)
            {
                if (string.IsNullOrEmpty(file)) Console.Error.WriteLine(line);
                else File.AppendAllText(file, line + Environment.NewLine);
            }
        }
    }
}
