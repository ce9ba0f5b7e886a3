/*
 * Runs the GenericUI menu logic against the device model through GenericUIHost. Each test uses
 * Root to build a host on the offline or online port, initialize the user interface and select the
 * offline_parameters menu. It then checks the managed items: their order, their visibility after
 * model writes, editing, method execution, presentation components, an image's visibility and
 * navigation tree nodes. Model writes go straight to the host's datasets, and the tests expect
 * items and tree nodes to follow without further calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using CoDIA.BasicDataTypes;
using Xunit;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Logic.Components;
using ZenbeFen.Frameworks.GenericUI.Logic.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Logic.Messages;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;

namespace dTRANS_T07.Tests.GenericUI.Logic
{
    /// <summary>The menu manager of the started user interface over the device model's data.</summary>
    public class MenuManagerTests : IDisposable
    {
        /// <summary>
        /// Set by Root; it stays null if a test never calls Root, which Dispose checks.
        /// </summary>
        private GenericUIHost _Host;

        public MenuManagerTests()
        {
            // Expected value texts such as "-200" and "-20.5" depend on the invariant culture.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        }

        public void Dispose()
        {
            if (_Host != null) _Host.Dispose();
        }

        private EddManagedMenuItem Root(string port, EddAccessType access)
        {
            // A new host on each call; the user interface is initialized before its root menu
            // manager is asked for the menu.
            _Host = new GenericUIHost(port);
            _Host.Ui.InitializeUserInterface();
            _Host.Ui.DtmRootMenuManager.SetRootMenuByName("offline_parameters", access);
            return (EddManagedMenuItem)_Host.Ui.DtmRootMenuManager.RootMenuItem;
        }

        private static string Name(IEddManagedItem item)
        {
            IEddManagedEntityItem entityItem = item as IEddManagedEntityItem;
            // Entity items are named by their entity, other items by their menu item type, for
            // example "HorizontalSeparator".
            return entityItem != null ? entityItem.Entity.EntityName : item.MenuItem.MenuItemType.ToString();
        }

        [Fact]
        public void TheDeviceMenuBecomesManagedItemsInMenuOrderVisibleByItemValidity()
        {
            EddManagedMenuItem root = Root("OfflineDataAccessPort", EddAccessType.Offline);

            Assert.Equal("Parameters", root.Entity.Label);
            Assert.True(root.StyleHelper.IsWindowStyle);
            // The method of the menu is held by the online data set only.
            Assert.Equal(new[] { "Tag", "sensorType_global", "DV_Var0_Unit", "DV_Var0_LowerLimit", "HorizontalSeparator", "Sensor2", "sensorImage" }, root.ChildItems.Select(Name));
            // Index 4 is the separator and index 5 the Sensor2 group, matching the names above.
            Assert.IsType<EddManagedVariableItem>(root.ChildItems[0]);
            Assert.IsType<EddManagedSeparatorItem>(root.ChildItems[4]);
            EddManagedMenuItem sensor2 = Assert.IsType<EddManagedMenuItem>(root.ChildItems[5]);
            Assert.True(sensor2.StyleHelper.IsGroupStyle);
            Assert.Equal("Sensor 2", sensor2.Entity.Label);
            Assert.Equal(new[] { "sensorType2", "sensorConnection2" }, sensor2.ChildItems.Select(Name));
            Assert.True(sensor2.ChildItems.All(item => item.IsVisible));

            // "No sensor": the device model's rule makes the menu's items 1 and 2 invalid.
            _Host.Offline.Model.Write(_Host.Offline.Model["sensorType_global"], new U8Value(251));

            // Writing 251 to sensorType_global keeps sensorType2 visible but hides
            // sensorConnection2; the items were fetched before the write, so they update in place.
            Assert.True(sensor2.ChildItems[0].IsVisible);
            Assert.False(sensor2.ChildItems[1].IsVisible);
        }

        [Fact]
        public void AnEditIsCheckedWrittenThroughTheDataAccessOrCancelled()
        {
            EddManagedMenuItem root = Root("OfflineDataAccessPort", EddAccessType.Offline);
            EddVariable lower = ((EddManagedVariableItem)root.ChildItems[3]).Entity;
            Assert.Equal("Lower range value:", lower.Label);
            Assert.Equal(-200f, lower.VariableValue.NativeValue);

            lower.BeginEdit();
            // BeginEdit moves the entity into the formatted-edit state.
            Assert.Equal(EddEntityState.DisplayFormattedEdit_1, lower.EntityState);
            // A unit suffix makes the text fail to parse; 900 parses but lies outside the
            // variable's ranges, while -50.5 is inside them.
            Assert.Throws<GuiInvalidOperationException>(() => lower.VariableValue.Convert.ToNativeValue("12.5 K", ""));
            Assert.False(lower.VariableValue.Convert.ToNativeValue("900", "").CheckRanges(lower.Ranges));
            lower.VariableValue = lower.VariableValue.Convert.ToNativeValue("-50.5", "");
            Assert.True(lower.VariableValue.CheckRanges(lower.Ranges));
            // EndEdit returns the entity to DisplayStart and writes the float -50.5 into the
            // offline model.
            lower.EndEdit();

            Assert.Equal(EddEntityState.DisplayStart, lower.EntityState);
            Assert.Equal(-50.5f, _Host.Offline.Model["DV_Var0_LowerLimit"].RawValue);

            lower.BeginEdit();
            lower.VariableValue = lower.VariableValue.Convert.ToNativeValue("10", "");
            // CancelEdit drops the 10 set during the edit: the entity and the model both stay at
            // -50.5, and the status is Valid.
            lower.CancelEdit();

            Assert.Equal(-50.5f, lower.VariableValue.NativeValue);
            Assert.Equal(EddEntityStatus.Valid, lower.EntityStatus);
            Assert.Equal(-50.5f, _Host.Offline.Model["DV_Var0_LowerLimit"].RawValue);
        }

        [Fact]
        public void ExecuteRunsTheDeviceModelsMethodAndHandsItsResultOn()
        {
            // Online port with Read access; Single requires exactly one method item in this menu.
            EddManagedMenuItem root = Root("OnlineDataAccessPort", EddAccessType.Read);
            EddMethod method = root.ChildItems.OfType<EddManagedMethodItem>().Single().Entity;
            // The method's handling includes Writeable.
            Assert.NotEqual((EddHandlingFlags)0, method.Handling & eDDEntityHandling.Writeable);
            _Host.Online.Model.Write(_Host.Online.Model["Tag"], new StringValue("TT-909"));

            // Execute starts the device model's method, and PressNext on the model's method of the
            // same name advances it. Afterwards the method's name is the result, with CreateNew as
            // post action.
            method.Execute();
            _Host.Online.Model.GetMethod("Online_ResetConfigChanged").PressNext();

            Assert.Equal("Online_ResetConfigChanged", method.MethodResult.Result);
            Assert.Equal(eMethodPostAction.CreateNew, method.MethodResult.PostAction);
            // After the method, the transmitter's fieldDeviceStatus reads 0.
            Assert.Equal((ushort)0, (ushort)((dTRANS_T07.Device.Transmitter)_Host.Online.Model.Session.Communication)["fieldDeviceStatus"]);
        }

        [Fact]
        public void TheComponentCollectionFindsAndMovesComponentsByManagedItem()
        {
            EddManagedMenuItem root = Root("OfflineDataAccessPort", EddAccessType.Offline);
            // Presentations of the separator and the Sensor2 items, added in that order.
            IEddPresentationComponent separator = root.ChildItems[4].CreatePresentation();
            IEddPresentationComponent sensor2 = root.ChildItems[5].CreatePresentation();
            EddPresentationComponentCollection components = new EddPresentationComponentCollection();
            components.Add(separator);
            components.Add(sensor2);

            // IndexOf searches by managed item from a start index: Sensor2 is found at 1, and the
            // separator at 0 is not found when the search starts at 1.
            Assert.Equal(1, components.IndexOf(root.ChildItems[5], 0));
            Assert.Equal(-1, components.IndexOf(root.ChildItems[4], 1));
            // Moving index 1 to 0 puts Sensor2 first, and the indexer by managed item still finds
            // the separator.
            components.ChangeIndex(1, 0);

            Assert.Same(sensor2, components[0]);
            Assert.Same(separator, components[root.ChildItems[4]]);
        }

        [Fact]
        public void AnImageIsShownWhileOneOfItsParametersIsSelectedWithAValueInItsRanges()
        {
            EddManagedMenuItem root = Root("OfflineDataAccessPort", EddAccessType.Offline);
            IEddManagedItem imageItem = Assert.IsType<EddManagedImageItem>(root.ChildItems[6]);
            IEddPresentationComponent image = imageItem.CreatePresentation();
            // The image component is given both the user interface and the bridge.
            image.Initialize(_Host.Ui);
            image.Initialize(_Host.DtmBridge);
            // Sends the navigation synchronize message with a parameter's ItemID, as selecting it
            // would, and reads whether the image is then visible.
            Func<IEddManagedItem, bool> shownWhenSelected = parameter =>
            {
                _Host.Ui.SendMessage(new GuiDtmNavigationDisplaySynchronizeVariableMessage(null, parameter.ItemID));
                return imageItem.IsVisible;
            };

            Assert.False(imageItem.IsVisible);
            // Selecting sensorType_global or the lower range value shows the image and selecting
            // Tag hides it; once 128 is written to sensorType_global, selecting it no longer shows
            // the image.
            Assert.True(shownWhenSelected(root.ChildItems[1]));
            Assert.False(shownWhenSelected(root.ChildItems[0]));
            Assert.True(shownWhenSelected(root.ChildItems[3]));
            _Host.Offline.Model.Write(_Host.Offline.Model["sensorType_global"], new U8Value(128));
            Assert.False(shownWhenSelected(root.ChildItems[1]));
        }

        /// <summary>A navigation tree node as 008's tree creates them: appending an item links it to its new node.</summary>
        private sealed class TreeNode : IDtmNavigationTreeNode
        {
            public readonly List<TreeNode> Children = new List<TreeNode>();
            public TreeNode(IEddManagedItem item) { ManagedItem = item; }
            public IEddManagedItem ManagedItem { get; private set; }
            public string Label { get; set; }
            public string Value { get; set; }
            public string Unit { get; set; }
            public int Index { get; set; }
            public int NavTreeIndex { get; set; }
            public bool Expanded { get; set; }
            public bool Visible { get; set; }
            public int State { get; set; }
            public bool IsAnyKeyPressed { get { return false; } }
            public void ForceStatusChange(EddEntityStatus newStatus) { State = (int)newStatus; }
            public void Dispose() { }

            /// <summary>
            /// Each appended item is linked back to its new node through RelatedTreeNode.
            /// </summary>
            public void AppendNode(IEddManagedItem item)
            {
                TreeNode node = new TreeNode(item);
                Children.Add(node);
                item.RelatedTreeNode = node;
            }
        }

        [Fact]
        public void TheNavigationTreeNodesFollowTheMenuItsGroupsAndTheirEntities()
        {
            EddManagedMenuItem root = Root("OfflineDataAccessPort", EddAccessType.Offline);
            TreeNode tree = new TreeNode(root);

            // Setting RelatedTreeNode makes the root fill in the node's label and append the child
            // nodes.
            root.RelatedTreeNode = tree;

            Assert.Equal("Parameters", tree.Label);
            // The Sensor2 group adds its two variables directly under the root, while the
            // separator, the group item itself and the image get no node.
            Assert.Equal(new[] { "Tag", "sensorType_global", "DV_Var0_Unit", "DV_Var0_LowerLimit", "sensorType2", "sensorConnection2" }, tree.Children.Select(node => Name(node.ManagedItem)));
            TreeNode lower = tree.Children[3];
            Assert.Equal("Lower range value:", lower.Label);
            // The node's value is -200 formatted as "-200".
            Assert.Equal("-200", lower.Value);
            Assert.True(lower.Visible);

            _Host.Offline.Model.Write(_Host.Offline.Model["DV_Var0_LowerLimit"], new FloatValue(-20.5f));
            _Host.Offline.Model.Write(_Host.Offline.Model["sensorType_global"], new U8Value(251));

            // Both writes reach the nodes: the value text becomes "-20.5", and sensorConnection2
            // is hidden while sensorType2 stays visible.
            Assert.Equal("-20.5", lower.Value);
            Assert.False(tree.Children[5].Visible);
            Assert.True(tree.Children[4].Visible);
        }
    }
}
