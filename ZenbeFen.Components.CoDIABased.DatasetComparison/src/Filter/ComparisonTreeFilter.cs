/*
 * Builds a pruned copy of a comparison tree for display, without changing the source nodes. A
 * parameter node is kept when any enabled switch matches its parity or its dynamic flag. A menu
 * node is kept only if at least one node below it survives, and it is then rebuilt as a new menu
 * holding just those filtered children. Nodes that are neither parameters nor menus are dropped.
 */
#region using

using System.Collections;

using ZenbeFen.Components.CoDIABased.DatasetComparison.Service.ComparisonTree;
using ComparisonTree = ZenbeFen.Components.CoDIABased.DatasetComparison.Service.ComparisonTree;

#endregion

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.Filter
{
   public class  ComparisonTreeFilter
	{
		public ComparisonTree.ComparisonTreeNode[] Filter(ComparisonTree.ComparisonTreeNode[] data, bool showEqual, bool showDifferences, bool showNonComparable, bool showDynamic)
		{
			ArrayList filteredResult = new ArrayList();

            for (int i = 0; i < data.Length; i++)
            {
                if (data[i] is ComparisonTree.ComparisonTreeNodeParameter)
                {
                    ComparisonTree.ComparisonTreeNodeParameter parameter = (data[i] as ComparisonTree.ComparisonTreeNodeParameter);
                    // && binds tighter than ||, so each switch is tested against its own
                    // condition. For example, with only showEqual set, a parameter whose Parity is
                    // nonParity is dropped.
                    if (showEqual && parameter.Parity == ComparisonTree.ComparisonTreeNode.ParityState.parity ||
                        showDifferences && parameter.Parity == ComparisonTree.ComparisonTreeNode.ParityState.nonParity ||
                        showNonComparable && parameter.Parity == ComparisonTree.ComparisonTreeNode.ParityState.notComparable ||
                        showDynamic && parameter.IsDynamic == true)
                    {
                        filteredResult.Add(parameter);
                    }
                }
                else if (data[i] is ComparisonTree.ComparisonTreeNodeMenu)
                {
                    ComparisonTree.ComparisonTreeNodeMenu menu = (data[i] as ComparisonTree.ComparisonTreeNodeMenu);

                    // Filtering recurses first, so a menu's fate depends on what survives below
                    // it.
                    ComparisonTree.ComparisonTreeNode[] childs = Filter(menu.Children, showEqual, showDifferences, showNonComparable, showDynamic);

                    // Dropping menus with no surviving children also meets the
                    // ComparisonTreeNodeMenu constructor's rule that children be non-empty.
                    if (childs != null && childs.Length > 0)
                    {
                        // The copy does not take over the source menu's Parity; the base
                        // constructor sets it to nonParity.
                        filteredResult.Add(new ComparisonTree.ComparisonTreeNodeMenu(menu.IsValid,
                                                                                     menu.ItemLabel,
                                                                                     menu.ReferenceValue,
                                                                                     childs));
                    }

                }
            }

            // An empty input array gives an empty result array.
            return ((ComparisonTree.ComparisonTreeNode[]) filteredResult.ToArray(typeof (ComparisonTreeNode)));
        }
	}
}
