/*
 * Reads two boolean switches, EnableFinishButton and ShowDownloadMode, from the control port's
 * configuration attributes and exposes them as read-only properties. The constructor sets
 * defaults, with the finish button off and the download mode shown. These stay in effect until
 * Initialize assigns the parsed values. Initialize parses each attribute text with
 * Convert.ToBoolean and logs the raw value.
 */
using CoDIA.Frameworks.DeviceApplicationModules.BasicBaseModules;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;

namespace RENVENIA.UploadDownloadManagerGui.Managers
{
    public class ConfigurationManager
    {
        private bool _EnableFinishButton;
        private bool _ShowDownloadMode;

        public ConfigurationManager()
        {
            _EnableFinishButton = System.Convert.ToBoolean("false");
            _ShowDownloadMode = System.Convert.ToBoolean("true");
        }

        public void Initialize(AbstractPort controlPort)
        {
            // Each attribute goes through the same steps: fetch the text, null-check it, parse it,
            // then log the raw text.
            string enableFinishButton = controlPort.GetConfigAttribute("EnableFinishButton");
            DbC.RequireParameterNotNull(this, enableFinishButton);
            try
            {
                // Convert.ToBoolean accepts "true" or "false" in any letter case, so "TRUE" gives
                // true.
                _EnableFinishButton = System.Convert.ToBoolean(enableFinishButton);
            }
            catch (System.InvalidCastException ex)
            {
                DbC.Fail(this, "Cannot cast to boolean: Attribute key=EnableFinishButton value=" + enableFinishButton, ex);
            }
            Log.Debug(this, "EnableFinishButton=" + enableFinishButton);

            string showDownloadMode = controlPort.GetConfigAttribute("ShowDownloadMode");
            DbC.RequireParameterNotNull(this, showDownloadMode);
            try
            {
                _ShowDownloadMode = System.Convert.ToBoolean(showDownloadMode);
            }
            catch (System.InvalidCastException ex)
            {
                DbC.Fail(this, "Cannot cast to boolean: Attribute key=ShowDownloadMode value=" + showDownloadMode, ex);
            }
            Log.Debug(this, "ShowDownloadMode=" + showDownloadMode);
        }

        public bool EnableFinishButton
        {
            get { return _EnableFinishButton; }
        }
        public bool ShowDownloadMode
        {
            get { return _ShowDownloadMode; }
        }

    }
}
