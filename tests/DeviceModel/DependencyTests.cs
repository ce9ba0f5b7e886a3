/*
 * Checks rules the EDD runtime attaches to the device model: visibility of diagnosis entries,
 * validity of menu items, unit labels and enumeration texts. Values come either from the device
 * followed by a refresh of the online model, or from writes through the online or offline data
 * access port. After each change the tests read the data objects' flags and texts straight from
 * the container.
 */
using System.Linq;
using CoDIA.BasicDataTypes;
using CoDIA.Extension.EDDDataTypes.ListItem;
using CoDIA.Extension.Frameworks.DataObjects.DataObjects.Framework;
using CoDIA.Extension.Frameworks.EDDDataObjects.DataObjects;
using Xunit;

namespace dTRANS_T07.Tests.DeviceModel
{
    /// <summary>The device model's rules as the EDD runtime attaches them, driven by device and user values.</summary>
    public class DependencyTests : DeviceModelServer
    {
        /// <summary>
        /// Order matters: VisibleEntriesFor filters this array, keeping its order, and the tests
        /// compare the results as ordered arrays.
        /// </summary>
        private static readonly string[] Entries =
        {
            "diagnosisCheck_Local", "diagnosisCheck_Local_MI", "diagnosisFailure_Local", "diagnosisFailure_Local_MI",
            "diagnosisMaintenance_Local", "diagnosisMaintenance_Local_MI", "diagnosisOutOfSpecification_Local"
        };

        /// <summary>The diagnosis entries visible (and printable) after the device reports the code.</summary>
        private string[] VisibleEntriesFor(uint code)
        {
            // The code is set on the device and the online model is refreshed so the rules run
            // again on it. Every entry must then be printable exactly when it is visible.
            Device["actualDiagnostics"] = code;
            Online.Model.Refresh();
            foreach (string entry in Entries)
            {
                EDDEnumerated32DataObject dataObject = Get<EDDEnumerated32DataObject>(Online, entry);
                Assert.Equal(dataObject.IsVisible, dataObject.IsPrintable);
            }
            return Entries.Where(entry => Get<EDDEnumerated32DataObject>(Online, entry).IsVisible).ToArray();
        }

        [Fact]
        public void DiagnosisEntriesOfTheActualCodesCategoryBecomeVisible()
        {
            Assert.Equal(new[] { "diagnosisCheck_Local", "diagnosisCheck_Local_MI" }, VisibleEntriesFor(74211));
            Assert.Equal(new[] { "diagnosisFailure_Local", "diagnosisFailure_Local_MI" }, VisibleEntriesFor(868396));
            Assert.Equal(new[] { "diagnosisMaintenance_Local", "diagnosisMaintenance_Local_MI" }, VisibleEntriesFor(864300));
            Assert.Equal(new[] { "diagnosisOutOfSpecification_Local" }, VisibleEntriesFor(135269));
            // A code of 0 leaves every entry hidden.
            Assert.Empty(VisibleEntriesFor(0));
        }

        [Fact]
        public void FailureCodesOfTheLocalEntryOnlyLeaveTheMIEntryHidden()
        {
            // For these two codes only diagnosisFailure_Local is shown and its _MI entry stays
            // hidden.
            Assert.Equal(new[] { "diagnosisFailure_Local" }, VisibleEntriesFor(16685));
            Assert.Equal(new[] { "diagnosisFailure_Local" }, VisibleEntriesFor(147497));
        }

        private static bool[] Items(DatasetMenuContainerBase container, string menu)
        {
            EDDMenuDataObject dataObject = (EDDMenuDataObject)container.Model[menu];
            // One flag per menu item, true only when the item is both valid and printable.
            return Enumerable.Range(0, dataObject.Items.Count).Select(i => dataObject.IsItemValid(i) && dataObject.IsItemPrintable(i)).ToArray();
        }

        [Fact]
        public void MenuItemsFollowTheSensorTypeOnlineAndOffline()
        {
            // The same sequence of writes and checks runs first through the online container, then
            // through the offline one.
            foreach (string port in new[] { "OnlineDataAccessPort", "OfflineDataAccessPort" })
            {
                DatasetMenuContainerBase container = port == "OnlineDataAccessPort" ? (DatasetMenuContainerBase)Online : Offline;
                Assert.Equal(new[] { true, true, true }, Items(container, "Sensor2"));

                // After 251, only the first Sensor2 item remains, and the single items of
                // Sensor2Trim and DisplayExpert are off. Writing 240 brings Sensor2 and
                // Sensor2Trim back.
                Assert.True(Write(port, "Parameters.sensorType_global", new U8Value(251)));
                Assert.Equal(new[] { true, false, false }, Items(container, "Sensor2"));
                Assert.Equal(new[] { false }, Items(container, "Sensor2Trim"));
                Assert.Equal(new[] { false }, Items(container, "DisplayExpert"));

                Assert.True(Write(port, "Parameters.sensorType_global", new U8Value(240)));
                Assert.Equal(new[] { true, true, true }, Items(container, "Sensor2"));
                Assert.Equal(new[] { true }, Items(container, "Sensor2Trim"));

                // With 100, the third Sensor2 item is off again, while DisplayExpert and
                // DisplayOperation are on.
                Assert.True(Write(port, "Parameters.sensorType_global", new U8Value(100)));
                Assert.Equal(new[] { true }, Items(container, "DisplayExpert"));
                Assert.Equal(new[] { true }, Items(container, "DisplayOperation"));
                Assert.Equal(new[] { true, true, false }, Items(container, "Sensor2"));
            }
            // The device holds 100, the value written in the online pass. The later offline writes
            // do not reach it.
            Assert.Equal((byte)100, Device["sensorType_global"]);
        }

        [Fact]
        public void UnitLabelsFollowTheUnitEnumeration()
        {
            Assert.Equal("°C", Get<EDDFloatDataObject>(Online, "DV_Var1_Value").Unit.DefaultText);

            // Writing 35 to DV_Var1_Unit relabels all four Var1 floats to "K". The DV_Var2_Value
            // label stays "°C".
            Assert.True(Write("OnlineDataAccessPort", "Parameters.DV_Var1_Unit", new U8Value(35)));

            foreach (string parameter in new[] { "DV_Var1_Value", "DV_Var1_UpperLimit", "DV_Var1_LowerLimit", "DV_Var1_MinSpan" })
            {
                Assert.Equal("K", Get<EDDFloatDataObject>(Online, parameter).Unit.DefaultText);
            }
            Assert.Equal("°C", Get<EDDFloatDataObject>(Online, "DV_Var2_Value").Unit.DefaultText);
        }

        [Fact]
        public void UnitWithoutItemKeepsTheLastLabel()
        {
            // After 33 the label is "°F", and the later write of 99 leaves that label in place.
            Assert.True(Write("OfflineDataAccessPort", "Parameters.DV_Var0_Unit", new U8Value(33)));
            Assert.True(Write("OfflineDataAccessPort", "Parameters.DV_Var0_Unit", new U8Value(99)));

            Assert.Equal("°F", Get<EDDFloatDataObject>(Offline, "DV_Var0_LowerLimit").Unit.DefaultText);
        }

        [Fact]
        public void NoYesListOfTheDeviceModel()
        {
            EDDEnumerated16DataObject silActivated = Get<EDDEnumerated16DataObject>(Offline, "silActivated");
            // Each item reads as index, value and text. The write below uses the item's value
            // 33138, not its index 1, to select Yes.
            Assert.Equal(new[] { "0 32979 No", "1 33138 Yes" },
                silActivated.Enumeration.Cast<IEnumListItem>().Select(item => item.Index + " " + item.Value + " " + item.Description.DefaultText));
            Assert.Equal("No", silActivated.GetCurrentItem().Description.DefaultText);

            Assert.True(Write("OfflineDataAccessPort", "Parameters.silActivated", new U16Value(33138)));

            Assert.Equal("Yes", silActivated.GetCurrentItem().Description.DefaultText);
        }
    }
}
