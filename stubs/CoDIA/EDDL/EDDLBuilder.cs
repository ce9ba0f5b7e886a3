// Stand-in for CoDIA's EDD engine (CoDIA.Frameworks.DeviceApplicationModules.EDDL.EDDLBuilder): builds
// the data objects of a container from the device description, creates the device model's rule
// and wizard classes by name and attaches each to its EDD item with its arguments in the order
// the description gives.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using CoDIA.BasicDataTypes;
using CoDIA.Extension.EDDDataTypes.List;
using CoDIA.Extension.EDDDataTypes.ListItem;
using CoDIA.Extension.Frameworks.DataObjects;
using CoDIA.Extension.Frameworks.DataObjects.DataObjects.Framework;
using CoDIA.Extension.Frameworks.DataObjects.ProtocolSpecific.HART.SubClasses;
using CoDIA.Extension.Frameworks.DataObjects.RulesAndDependencies;
using CoDIA.Extension.Frameworks.EDDDataObjects.Attributes;
using CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Localization;

namespace CoDIA.Frameworks.DeviceApplicationModules.EDDL.EDDLBuilder
{
    public static class EDDLBuilder
    {
        /// <summary>
        /// Fills the container: variables into its "Parameters", menus, rules and methods into its
        /// model. Online, every device variable is read first; then every rule is calculated once.
        /// </summary>
        public static EDDModel Build(EDDDescription description, Assembly deviceModel, DatasetMenuContainerBase container, HARTOnlineSessionBase session)
        {
            bool online = session != null;
            EDDModel model = new EDDModel(session);
            DatasetParameterContainer parameters = container.FindParameters();
            Dictionary<string, EnumItemsList> enumerations = description.Enumerations.ToDictionary(e => (string)e.Attribute("Name"), e => CreateEnumeration(e, deviceModel));

            foreach (XElement variable in description.Variables)
            {
                DataObjectBase dataObject = CreateVariable(variable, enumerations, online);
                model.Add(dataObject);
                if (parameters != null) parameters.Add(dataObject);
            }
            foreach (XElement menu in description.Menus)
            {
                model.Add(new EDDMenuDataObject(EDDDescription.Names(menu, "Items")) { Tag = (string)menu.Attribute("Name"), Label = (string)menu.Attribute("Label"), Style = (string)menu.Attribute("Style"), IsAvailable = true });
            }
            foreach (XElement image in description.Images)
            {
                model.Add(new EDDImageDataObject { Tag = (string)image.Attribute("Name"), Label = (string)image.Attribute("Label"), Path = (string)image.Attribute("Path"),
                    Link = (string)image.Attribute("Link"), Parameters = EDDDescription.Names(image, "Parameters"), IsLocal = true, IsAvailable = true });
            }
            if (online) model.Upload();

            foreach (XElement element in description.Rules.Where(r => EDDDescription.AppliesTo(r, online)))
            {
                AttributeDependency rule = (AttributeDependency)Activator.CreateInstance(FindClass(deviceModel, element));
                object[] arguments = Arguments(model, element);
                DataObjectBase target = model[(string)element.Attribute("Target")];
                DbC.Require(element, target != null, "Rule target not in the description: " + element.Attribute("Target"));
                rule.Attach(target, arguments);
                model.AddRule(rule, arguments);
            }
            foreach (XElement element in description.Methods.Where(m => EDDDescription.AppliesTo(m, online)))
            {
                SequenceRule method = (SequenceRule)Activator.CreateInstance(FindClass(deviceModel, element));
                object[] arguments = Arguments(model, element);
                method.Attach((string)element.Attribute("Name"), arguments, EDDDescription.Names(element, "Pages"),
                    ButtonType(element, "Next"), ButtonType(element, "Previous"), ButtonType(element, "Abort"));
                model.AddMethod((string)element.Attribute("Name"), method, arguments);
                EDDWizardMenu.Add(model, method);
            }
            container.Model = model;
            model.CalculateAll();
            return model;
        }

        private static EnumItemsList CreateEnumeration(XElement element, Assembly deviceModel)
        {
            string provider = (string)element.Attribute("Provider");
            if (provider != null)
            {
                Type providerType = deviceModel.GetTypes().Single(t => t.Name == provider);
                return ((IEDDEnumerationListProvider)Activator.CreateInstance(providerType)).GetList();
            }
            string name = (string)element.Attribute("Name");
            return new EnumItemsList(element.Elements("Item").Select((item, index) => (IEnumListItem)new EnumListItem(index, (uint)item.Attribute("Value"),
                new LocalizedString("DeviceDescription", name + "." + (string)item.Attribute("Value"), string.Empty, (string)item.Attribute("Label"), "-"))).ToArray());
        }

        private static DataObjectBase CreateVariable(XElement element, Dictionary<string, EnumItemsList> enumerations, bool online)
        {
            string type = (string)element.Attribute("Type");
            string enumeration = (string)element.Attribute("Enumeration");
            EnumItemsList items = enumeration == null ? null : enumerations[enumeration];
            DataObjectBase dataObject;
            switch (type)
            {
                case "ENUM8": dataObject = new EDDEnumerated8DataObject { Enumeration = items }; break;
                case "ENUM16": dataObject = new EDDEnumerated16DataObject { Enumeration = items }; break;
                case "ENUM32": dataObject = new EDDEnumerated32DataObject { Enumeration = items }; break;
                case "BITENUM16": dataObject = new EDDBitEnumerated16DataObject { Enumeration = items }; break;
                case "U8": dataObject = new EDDU8DataObject(); break;
                case "U16": dataObject = new EDDU16DataObject(); break;
                case "FLOAT": dataObject = new EDDFloatDataObject { Unit = Unit(element), Range = Range(element) }; break;
                case "STRING_ASCII": dataObject = new EDDStringASCIIDataObject(); break;
                default: throw new NotSupportedException("EDD variable type " + type);
            }
            dataObject.Tag = (string)element.Attribute("Name");
            dataObject.IsLocal = (string)element.Attribute("Class") == "LOCAL";
            dataObject.IsDynamic = (string)element.Attribute("Class") == "DYNAMIC";
            dataObject.Label = (string)element.Attribute("Label");
            dataObject.DisplayFormat = (string)element.Attribute("DisplayFormat");
            dataObject.RawValue = type == "STRING_ASCII" ? (object)((string)element.Attribute("Default") ?? string.Empty)
                : Convert.ToDouble((string)element.Attribute("Default") ?? "0", CultureInfo.InvariantCulture);
            dataObject.IsAvailable = !online || dataObject.IsLocal;
            return dataObject;
        }

        /// <summary>The Unit attribute of a variable as its unit label, or null.</summary>
        private static LocalizedString Unit(XElement element)
        {
            string unit = (string)element.Attribute("Unit");
            return unit == null ? null : new LocalizedString("DeviceDescription", (string)element.Attribute("Name") + ".Unit", string.Empty, unit, "-");
        }

        /// <summary>The Min and Max attributes of a variable as its range, or null.</summary>
        private static NumericRangeCollectionValue Range(XElement element)
        {
            if (element.Attribute("Min") == null || element.Attribute("Max") == null) return null;
            return new NumericRangeCollectionValue(new NumericRange(new FloatValue((float)element.Attribute("Min")), new FloatValue((float)element.Attribute("Max"))));
        }

        private static Type FindClass(Assembly deviceModel, XElement element)
        {
            string name = (string)element.Attribute("Class");
            Type type = deviceModel.GetTypes().FirstOrDefault(t => t.Name == name);
            DbC.Require(element, type != null, "Class of the description not in the device model: " + name);
            return type;
        }

        /// <summary>The argument data objects in description order; "-" leaves a slot empty.</summary>
        private static object[] Arguments(EDDModel model, XElement element)
        {
            return EDDDescription.Names(element, "Arguments").Select(name =>
            {
                if (name == "-") return null;
                DataObjectBase argument = model[name];
                DbC.Require(element, argument != null, "Argument not in the description: " + name);
                return (object)argument;
            }).ToArray();
        }

        private static EButtonType ButtonType(XElement element, string button)
        {
            string type = (string)element.Attribute(button);
            return type == null ? EButtonType.None : (EButtonType)Enum.Parse(typeof(EButtonType), type);
        }
    }
}
