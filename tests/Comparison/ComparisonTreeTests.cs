/*
 * Checks the comparison tree without a server. Parameter nodes are built with a master and a slave
 * value, grouped under menus, and compared by ProcessCompare. The result is then filtered down to
 * the differing nodes, and each parity outcome appears once.
 */
using CoDIA.BasicDataTypes;
using Xunit;
using ZenbeFen.Components.CoDIABased.DatasetComparison.Filter;
using ZenbeFen.Components.CoDIABased.DatasetComparison.Service.ComparisonTree;

namespace dTRANS_T07.Tests.Comparison
{
    /// <summary>The comparison core of folder 010 as the comparison uses it (values of the master and the slave).</summary>
    public class ComparisonTreeTests
    {
        private static ComparisonTreeNodeParameter Parameter(string name, bool isDynamic, ComparisonDataValue master, ComparisonDataValue slave)
        {
            // Index 0 of the values is the master and index 1 is the slave. The node's reference
            // value and its name are both set to name.
            return new ComparisonTreeNodeParameter(name, name, isDynamic, new[] { master, slave });
        }

        private static ComparisonDataValue Value(CoDIAValue value)
        {
            // The display text is the value's own ToString.
            return new ComparisonDataValue(value.ToString(), value);
        }

        [Fact]
        public void ParametersAreEqualDifferentNotComparableOrDynamicAndAMenuDiffersWhenAChildDoes()
        {
            // 21.5000001 rounds to the same float as 21.5, because the difference is far below
            // float precision at that size, so the two values are equal.
            ComparisonTreeNodeParameter equal = Parameter("equal", false, Value(new FloatValue(21.5f)), Value(new FloatValue(21.5000001f)));
            ComparisonTreeNodeParameter different = Parameter("different", false, Value(new StringValue("TT-101 ")), Value(new StringValue("TT-102")));
            // The same number held in different value types, U16 and U32, is notComparable rather
            // than equal.
            ComparisonTreeNodeParameter otherType = Parameter("otherType", false, Value(new U16Value(5)), Value(new U32Value(5)));
            // The slave is built from false and a text instead of a value, and the pair comes out
            // notComparable.
            ComparisonTreeNodeParameter notDefined = Parameter("notDefined", false, Value(new U8Value(3)), new ComparisonDataValue(false, "not defined"));
            // The dynamic flag decides the outcome: 1 and 2 differ, yet the parity is dynamic, not
            // nonParity.
            ComparisonTreeNodeParameter dynamic = Parameter("dynamic", true, Value(new FloatValue(1f)), Value(new FloatValue(2f)));
            ComparisonTreeNodeMenu sub = new ComparisonTreeNodeMenu(true, "Sub", "Sub", new ComparisonTreeNode[] { equal });
            ComparisonTreeContainer tree = new ComparisonTreeContainer(
                new ComparisonTreeNodeMenu(true, "Root", "Root", new ComparisonTreeNode[] { sub, different, otherType, notDefined, dynamic }), null);

            tree.ProcessCompare();

            Assert.Equal(ComparisonTreeNode.ParityState.parity, equal.Parity);
            Assert.Equal(ComparisonTreeNode.ParityState.parity, sub.Parity);
            Assert.Equal(ComparisonTreeNode.ParityState.nonParity, different.Parity);
            Assert.Equal(ComparisonTreeNode.ParityState.notComparable, otherType.Parity);
            Assert.Equal(ComparisonTreeNode.ParityState.notComparable, notDefined.Parity);
            Assert.Equal(ComparisonTreeNode.ParityState.dynamic, dynamic.Parity);
            // The root is nonParity because one child differs. Sub keeps parity because its only
            // child is equal.
            Assert.Equal(ComparisonTreeNode.ParityState.nonParity, tree.TreeRootNode.Parity);

            // From the root's direct children, the filter with these flags returns only the
            // nonParity node. The notComparable and dynamic nodes and the parity menu are left
            // out.
            ComparisonTreeNode[] differences = new ComparisonTreeFilter().Filter(tree.TreeRootNode.Children, false, true, false, false);
            Assert.Equal(new ComparisonTreeNode[] { different }, differences);
        }
    }
}
