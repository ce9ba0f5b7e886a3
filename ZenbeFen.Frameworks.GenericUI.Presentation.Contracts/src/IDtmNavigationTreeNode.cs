using System;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;

namespace ZenbeFen.Frameworks.GenericUI.Presentation
{
	/// <summary>
	/// Basic navigation tree node interface.
	/// </summary>
	/// <remarks>
	/// Clients can append sub-nodes that presents the inner structure of parent node.
	/// This is useful in DtmDataGrids as cell editor nodes.
	/// </remarks>
	/// <example>
	/// The count of appended child nodes can be changed on-the-fly.
	/// That allows to create the dynamic structure such as an appendable list.
	/// </example>
	public interface IDtmNavigationTreeNode :
		IDisposable
	{
		/// <summary>
		/// Gets the Edd Managed Item this node is based on.
		/// </summary>
		IEddManagedItem ManagedItem
		{
			// Fixed for the life of the node; there is no setter, so a node is never rebound to
			// another item.
			get;
		}

		/// <summary>
		/// Gets or sets label to display on node.
		/// </summary>
		string Label
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets value to display in value column beside the label of this node.
		/// </summary>
		string Value
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets unit to display in unit column beside the label and value of this node.
		/// </summary>
		string Unit
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets index of this node in context of its parent.
		/// </summary>
		int Index
		{
			// Index is relative to the parent node, while NavTreeIndex counts across the whole
			// tree; the two differ for any nested node.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets index of this node in context of navigation tree.
		/// </summary>
		int NavTreeIndex
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets wheter or not to expand this node.
		/// </summary>
		bool Expanded
		{
			get;
			// Setting Expanded only affects this node; its parents are not expanded by it.
			set;
		}

		/// <summary>
		/// Gets or sets visibility of this node.
		/// </summary>
		bool Visible
		{
			get;
			// A hidden node keeps its children and indexes; only its display changes.
			set;
		}

		/// <summary>
		/// Gets status of node variable (VIEW, EDIT...)
		/// </summary>
		int State
		{
			// Stored as a plain int, so values are not checked against the allowed states at
			// compile time.
			get;
			set;
		}

		/// <summary>
		/// Recievies node entity status change beside variable status change.
		/// </summary>
		/// <param name="newStatus">The new status of the entity. This is the same status the managed item has.</param>
		void ForceStatusChange(EddEntityStatus newStatus);

		/// <summary>
		/// Appends sub node to existing node.
		/// </summary>
		/// <param name="item">The new managed item.</param>
		void AppendNode(IEddManagedItem item);

		/// <summary>
		/// Evaluates whether node is in edit mode or not based on keyboard pressing.
		/// </summary>
		/// <returns>True when in edit mode, false elsewhere.</returns>
		/// <remarks>
		/// When in edit mode, the node responds to key pressed events.
		/// </remarks>
		bool IsAnyKeyPressed
		{
			// Mirrors IDtmNavigationTree.IsAnyKeyPressed at node level; when true the node
			// consumes key events.
			get;
		}
	}
}
