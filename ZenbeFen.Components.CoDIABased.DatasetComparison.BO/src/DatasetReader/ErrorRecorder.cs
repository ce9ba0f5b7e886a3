/*
 * Collects error messages in the order they are recorded. GetErrorMessage joins them into one
 * text, with each message followed by a newline, and returns an empty string when nothing was
 * recorded.
 */
using System;
using System.Collections;
using System.Text;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.BO.DatasetReader
{
    public class ErrorRecorder
    {
        ArrayList _MessageQueue;

        public ErrorRecorder()
        {
            _MessageQueue = new ArrayList();
        }

        internal void RecordError(string message)
        {
            _MessageQueue.Add(message);
        }

        internal string GetErrorMessage()
        {
            string problemMessage = string.Empty;
            if (_MessageQueue != null && _MessageQueue.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < _MessageQueue.Count; i++)
                {
                    sb.AppendFormat("{0}{1}", _MessageQueue[i] as string, Environment.NewLine);
                }
                problemMessage = sb.ToString();
            }
            return problemMessage;
        }

    }
}
