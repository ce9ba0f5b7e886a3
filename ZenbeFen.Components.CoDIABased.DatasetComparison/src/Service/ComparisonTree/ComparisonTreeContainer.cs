/*
 * Defines the comparison result tree and the serializable result object that carries it, together
 * with the compared datasets. Menu nodes group child nodes. Parameter nodes hold one value per
 * dataset. ProcessCompare on the container walks the tree depth first. Each parameter compares its
 * first value with every other value, and each menu combines its children's results into its own
 * Parity. Every node reports nonParity from construction until ProcessCompare has run, so it must
 * be called before parities are read or filtered.
 */
#region Using directives

using System;

using CoDIA.BasicDataTypes;
using CoDIA.Services.Application.UserInteraction.FunctionExecutionService;

#endregion

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.Service.ComparisonTree
{
    /// <summary>
    /// Container object to keep all prepared data for display
    /// </summary>
    [Serializable]
    public class ComparisonTreeContainer : FunctionResult
    {
        #region Non-public data

        /// <summary>
        /// The root menu; the container's ProcessCompare delegates to it and it reaches every node.
        /// </summary>
        ComparisonTreeNodeMenu _TreeRootNode;

        /// <summary>
        /// Stored as given, with no null check or copy.
        /// </summary>
        DatasetMetaInformation[] _Datasets;

        #endregion Non-public data

        #region Properties
        public ComparisonTreeNodeMenu TreeRootNode
        {
            get { return _TreeRootNode; }
        }

        public DatasetMetaInformation[] Datasets
        {
            get { return _Datasets; }
        }
        #endregion Properties

        #region Constructors

        /// <summary>
        /// Neither argument is checked, so a null root only fails later, when ProcessCompare is
        /// called.
        /// </summary>
        public ComparisonTreeContainer(ComparisonTreeNodeMenu treeRootNode, DatasetMetaInformation[] datasets)
        {
            _TreeRootNode = treeRootNode;
            _Datasets = datasets;
        }

        #endregion Constructors

        public void ProcessCompare()
        {
            // Runs the comparison in place on the tree, updating every node's _Parity.
            _TreeRootNode.ProcessCompare();            
        }
    }

    /// <summary>
    /// Class describes abstract structure element
    /// </summary>
    [Serializable]
    public abstract class ComparisonTreeNode
    {
        /// <summary>
        /// State of parity
        /// </summary>
        public enum ParityState
        {
            /// <summary>
            /// Values are equal
            /// </summary>
            parity = 0,
            /// <summary>
            /// Values differs
            /// </summary>
            nonParity = 1,
            /// <summary>
            /// Values aren't comparable.
            /// Comparison was impossible because of data errors (invalid.pdf data etc)
            /// </summary>
            notComparable = 2,
            /// <summary>
            /// Values are dynamic like pressure, alarms or name
            /// </summary>
            dynamic = 3,
            // The same states under the names the comparison screen (004) uses.
            UnEqual = nonParity,
            NonComparable = notComparable,
            IsDynamic = dynamic,
        }

        #region Protected

        /// <summary>
        /// Set to nonParity by the constructor and overwritten only by ProcessCompare.
        /// </summary>
        protected ParityState _Parity;

        #endregion Protected

        #region Non-public data

        protected string _Label;

        /// <summary>
        /// Only ComparisonTreeNodeMenu assigns this; parameter nodes keep the default false.
        /// </summary>
        protected bool _Validity;

        protected string _ReferenceValue;

        #endregion Non-public data
        #region abstract interface


        /// <summary>
        /// Each override computes the node's state, stores it in _Parity and returns it, so a
        /// parent can combine the results.
        /// </summary>
        public abstract ParityState ProcessCompare ();
        #endregion abstract interface

        #region Properties
        

        public string ReferenceValue
        {
            get { return _ReferenceValue; }
        }

        public string ItemLabel
        {
            get { return _Label; }
        }

        public ParityState Parity
        {
            get { return _Parity; }
        }
        #endregion Properties

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="label">label item</param>
        /// <param name="referenceValue">reference string</param>
        protected ComparisonTreeNode(string label, string referenceValue)
        {
            // An empty label is accepted; only null is rejected. The reference value, however,
            // must be non-empty.
            CoDIA.Infrastructure.DesignByContract.DbC.Require(this,
                label != null,
                "Invalid Label for ComparisonTreeNode");

            CoDIA.Infrastructure.DesignByContract.DbC.Require(this,
                                                              referenceValue != null && referenceValue != string.Empty,
                                                              "Invalid reference string for ComparisonTreeNode");
            _Label = label;
            // The starting state, which stays until ProcessCompare runs.
            _Parity = ParityState.nonParity;
            _ReferenceValue = referenceValue;

        }

        #endregion Constructors

    }

    /// <summary>
    /// Menu has label and set of children objects
    /// </summary>
    [Serializable]
    public class ComparisonTreeNodeMenu : ComparisonTreeNode
    {
        #region Non-public data

        private ComparisonTreeNode[] _Children;

        #endregion Non-public data

        /// <summary>
        /// True, if we have at least one valid file
        /// </summary>
        public bool IsValid { get { return _Validity; } }

        public ComparisonTreeNode[] Children
        {
            get { return _Children; }
        }
        #region Constructors

        /// <summary>
        /// Constructor for menu item
        /// </summary>
        /// <param name="validity">Item validity</param>
        /// <param name="label">label of menu item</param>
        /// <param name="referenceValue">reference string</param>
        /// <param name="children">Set of children items</param>
        public ComparisonTreeNodeMenu(bool validity, string label, string referenceValue, ComparisonTreeNode[] children) :
            base(label, referenceValue)
        {
            // A menu with no children is rejected here, which is why the filter leaves out empty
            // menus rather than building them.
            CoDIA.Infrastructure.DesignByContract.DbC.Require(this,
                                                              children != null && children.Length > 0,
                                                              "Invalid children count for ComparisonTreeNodeMenu");
            _Children = children;
            _Validity = validity;
        }

        #endregion Constructors

        /// <summary>
        /// Compare
        /// </summary>
        /// <returns>Comparison state</returns>
        public override ParityState ProcessCompare()
        {
            // Starts at parity and drops to nonParity only when a child returns nonParity.
            // notComparable and dynamic children leave the menu at parity. For example, children
            // returning parity, dynamic and notComparable give parity, while parity and nonParity
            // give nonParity.
            _Parity = ParityState.parity;

            // No early exit: every child is processed even after a difference is found, so all
            // descendants get their Parity updated.
            foreach (ComparisonTreeNode child in _Children)
            {
                ParityState res = child.ProcessCompare();
               if (res == ParityState.nonParity)
                   _Parity = ParityState.nonParity;
            }
            return _Parity;
        }
    }

    /// <summary>
    /// List of all devices becomes compared
    /// </summary>
    [Serializable]
    public class ComparisonTreeNodeParameter : ComparisonTreeNode
    {
        #region Non-public data

        /// <summary>
        /// Index 0 holds the master value, and every other entry is compared against it.
        /// </summary>
        private ComparisonDataValue[] _ComparisonDataValues;

        private bool _IsDynamic;

        #endregion Non-public data

        #region Properties
        public ComparisonDataValue[] ComparisonDataValues
        {
            get { return _ComparisonDataValues; }
        }

        public bool IsDynamic
        {
            get { return _IsDynamic; }
        }

        /// <summary>
        /// For unknown/curropted values column always is displayed
        /// </summary>
        public bool MasterValueIsValid
        {
            get
            {
                bool valid = false;

                // True only when a first value exists and is both defined and valid. A null or
                // empty array, or a null first entry, gives false.
                if (_ComparisonDataValues == null || _ComparisonDataValues.Length == 0 || _ComparisonDataValues[0] == null)
                    valid = false;
                else if (_ComparisonDataValues[0].IsDefined && _ComparisonDataValues[0].Validity)
                    valid = true;

                return valid;
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        //--------------------------------------------------------------------------------------------------------------------------
        public ComparisonTreeNodeParameter(string label, string referenceValue, bool isDynamic, ComparisonDataValue[] comparisonDataValues):
                base(label, referenceValue)
        {
            // Not checked here; ProcessCompare requires at least one value.
            _ComparisonDataValues = comparisonDataValues;
            _IsDynamic = isDynamic;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Compare to set of dataValues
        /// </summary>
        /// <returns>Comparison state</returns>
        public override ParityState ProcessCompare()
        {
            // A null array would throw on Length before this check runs.
            CoDIA.Infrastructure.DesignByContract.DbC.Require(this,
                (_ComparisonDataValues.Length > 0),
                "ComparisonTreeNodeParameter must have at least one value item");
            _Parity = ParityState.parity;

            // A dynamic parameter is marked dynamic without comparing any values.
            if (IsDynamic == true)
            {
                _Parity = ParityState.dynamic;
            }
            else if (_ComparisonDataValues.Length > 1)
            {
                // Each value is compared only with the first one, not pairwise. For example, with
                // values 5, 5, 7: at i=1 the result is parity, at i=2 it is nonParity, so the node
                // ends at nonParity. A single value leaves it at parity.
                for (int i = 1; i < _ComparisonDataValues.Length; i++)
                {
                    ParityState compareState = _ComparisonDataValues[0].IsEquivalentTo(_ComparisonDataValues[i]);
                    // notComparable wins at once and ends the loop, even over an earlier
                    // nonParity. For example, with 5, 7 and an invalid value, the result is
                    // notComparable.
                    if (compareState == ParityState.notComparable)
                    {
                        _Parity = compareState;
                        break;
                    }

                    if (compareState == ParityState.nonParity)
                    {
                        _Parity = compareState;
                    }
                }
            }
            return _Parity;
        }

        #endregion Methods

    }
}
