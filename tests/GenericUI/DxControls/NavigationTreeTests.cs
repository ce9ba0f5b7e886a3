/*
 * Checks that the navigation tree built from the control factory shows a two-level menu and reacts
 * to keys. Through GuiHost, the test defines a menu that holds a variable and a sub-menu, and
 * hands the tree its user interface and bridge. It gives the tree its root item only after the
 * window handle exists. It then calls the protected key handler by reflection and counts
 * SelectedItemChanged events to see that the Down key changes the selection.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;
using Xunit;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls;

namespace dTRANS_T07.Tests.GenericUI.DxControls
{
    /// <summary>The navigation tree shows a menu tree of the description (a group sub-menu's variables
    /// under its parent); Right expands a menu, Down selects the next item and the tree tells the selection.</summary>
    public class NavigationTreeTests
    {
        [Fact]
        public void TheTreeShowsTheMenuTreeAndFollowsTheKeys()
        {
            GuiHost host = new GuiHost();
            // SubMenu is an item of NavMenu, yet the three children expected below show its two
            // variables placed directly under the root node next to Tag.
            host.DefineMenu("NavMenu", "Tag", "SubMenu");
            host.DefineMenu("SubMenu", "sensorType_global", "operationalState");
            DtmNavigationTree tree = (DtmNavigationTree)host.Factory.CreateDtmNavigationTree();
            tree.Initialize(host.UserInterface);
            tree.Initialize(host.Bridge);
            var menu = host.BuildMenu("NavMenu");
            // Counts SelectedItemChanged events; it is reset before the Down key so that only that
            // key's changes are counted.
            int selections = 0;
            tree.SelectedItemChanged += (o, e) => selections++;
            // The tree takes its root once it is shown, as in the DTM's user interface.
            GuiHost.Show(tree, new Size(320, 240), () =>
                {
                    // The null check stops the root from being assigned a second time if this
                    // condition is evaluated again.
                    if (tree.IsHandleCreated && tree.RootItem == null) tree.RootItem = menu;
                    // The body runs only once the root node and all three of its children exist,
                    // so the assertions never see a half-filled tree.
                    return tree.Nodes.Count > 0 && tree.Nodes[0].Nodes.Count == 3;
                }, () =>
            {
                TreeListNode root = tree.Nodes[0];
                Assert.Equal("NavMenu", root.GetDisplayText(tree.Columns[0]));
                // Variable nodes show their name followed by a colon, while the menu node shows
                // its name as it is.
                Assert.Equal(new[] { "Tag:", "sensorType_global:", "operationalState:" }, root.Nodes.Cast<TreeListNode>().Select(n => n.GetDisplayText(tree.Columns[0])).ToArray());

                tree.FocusedNode = root;
                tree.Focus();
                // OnKeyDown is a non-public instance method, so it is called directly rather than
                // through a real key press, which would depend on window focus.
                MethodInfo keyDown = typeof(DtmNavigationTree).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic);
                keyDown.Invoke(tree, new object[] { new KeyEventArgs(Keys.Right) });
                Assert.True(root.Expanded);
                // Focusing and expanding the root may already have raised selection events; only
                // those raised by the Down key should count.
                selections = 0;
                keyDown.Invoke(tree, new object[] { new KeyEventArgs(Keys.Down) });
                // The selection change may arrive later through the message loop, so messages are
                // pumped up to 30 times with 20 ms pauses (about 600 ms at most), stopping at the
                // first event.
                for (int i = 0; i < 30 && selections == 0; i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                }
                // Down from the expanded root moves to its first child, Tag.
                Assert.Equal("Tag", ((IEddManagedEntityItem)tree.SelectedItem).Entity.EntityName);
                Assert.True(selections > 0);
            });
        }
    }
}
