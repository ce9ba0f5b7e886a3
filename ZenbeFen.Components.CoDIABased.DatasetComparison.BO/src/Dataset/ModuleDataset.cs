using CoDIA.BasicDataTypes;
using CoDIA.Frameworks.BasicDataObjects.Framework;
using CoDIA.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Interfaces.Attributes;
using ZenbeFen.Components.CoDIABased.DatasetComparison.Service;

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.BO.Dataset
{
    /// <summary>
    /// The module's own data set, served by ComparisonSettingsPort: "ShowOnlyDifferences" (whether the
    /// printout shows only the differing parameters) and "DisplayDataChanged" (written by the user
    /// interface, with a new tick count, each time it shows a new comparison result).
    /// </summary>
    [Dataset]
    public class ModuleDataset : BasicDataset
    {
        private readonly ModuleDatasetRoot _Root;

        public ModuleDataset()
        {
            _Root = new ModuleDatasetRoot(
                Add(new BasicDataObject<bool>(BoDatasetNames.ShowOnlyDifferences, false, value => new BooleanValue(value))),
                Add(new BasicDataObject<int>(BoDatasetNames.DisplayDataChanged, 0, value => new I32Value(value))));
        }

        public ModuleDatasetRoot Root
        {
            get { return _Root; }
        }
    }

    public class ModuleDatasetRoot
    {
        internal ModuleDatasetRoot(BasicDataObject<bool> showOnlyDifferences, BasicDataObject<int> displayDataChanged)
        {
            ShowOnlyDifferences = showOnlyDifferences;
            DisplayDataChanged = displayDataChanged;
        }

        public BasicDataObject<bool> ShowOnlyDifferences { get; private set; }

        public BasicDataObject<int> DisplayDataChanged { get; private set; }
    }

    /// <summary>Listens to a data object of the module's data set and raises OnChanged on each publication.</summary>
    internal class DatasetSyncSubscriber : IBasicListeningSubscriber
    {
        internal event OnDatasetChangedHandler OnChanged;

        public void Publish(object sender, IBasicPublishingReasons reason, object argument)
        {
            if (OnChanged != null)
            {
                OnChanged(sender, reason, argument);
            }
        }
    }
}
