// Stand-in for the CoDIA device application's information data objects: the name, version, date and
// resource folder of the device application (the DTM) and the version and date of its product, taken
// from the module configuration under the data objects' names (dates as yyyy-MM-dd; the resource folder
// relative to the program, published as a full path ending with a separator). A port of the type
// DirectDataAccessProviderPortBase serves it (config/ApplicationServerConf.xml, Dataset attribute).
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using CoDIA.BasicDataTypes;
using CoDIA.Frameworks.BasicDataObjects.Framework;

namespace CoDIA.Frameworks.DeviceApplicationModules.DeviceApplication
{
    public class DeviceApplicationInformationDataset : BasicDataset
    {
        public void InitializeDataset(IDictionary moduleConfig)
        {
            AddString(moduleConfig, "DeviceApplicationInformation.DeviceName");
            AddString(moduleConfig, "DeviceApplicationInformation.Version");
            AddDate(moduleConfig, "DeviceApplicationInformation.Date");
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, (string)moduleConfig["DeviceApplicationInformation.DeviceApplicationRessourcePath"] ?? string.Empty);
            Add(new BasicDataObject<string>("DeviceApplicationInformation.DeviceApplicationRessourcePath",
                folder.TrimEnd(Path.DirectorySeparatorChar, '/') + Path.DirectorySeparatorChar, v => new StringValue(v)));
            AddString(moduleConfig, "ProductInformation.ProductVersion");
            AddDate(moduleConfig, "ProductInformation.ProductDate");
        }

        private void AddString(IDictionary moduleConfig, string name)
        {
            Add(new BasicDataObject<string>(name, (string)moduleConfig[name] ?? string.Empty, v => new StringValue(v)));
        }

        private void AddDate(IDictionary moduleConfig, string name)
        {
            DateTime date = DateTime.ParseExact((string)moduleConfig[name], "yyyy-MM-dd", CultureInfo.InvariantCulture);
            Add(new BasicDataObject<DateTime>(name, date, v => new DateTimeValue(v)));
        }
    }
}
