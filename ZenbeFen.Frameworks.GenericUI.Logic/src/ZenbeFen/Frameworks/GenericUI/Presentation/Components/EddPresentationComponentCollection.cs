#region NameSpaces
using System;
using System.Collections;


using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;

#endregion NameSpaces

namespace ZenbeFen.Frameworks.GenericUI.Presentation.Components
{
    /// <summary>
    /// A collection that stores <see cref="IEddPresentationComponent"/> objects.
    /// Uses System.Collection.CollectionBase as infrastructure, public CollectionBase members will only have an interface behaviour.
    /// </summary>
    /// <seealso cref="IEddPresentationComponent"/>
    public class EddPresentationComponentCollection : CollectionBase
    {
        #region Constructors and Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="EddPresentationComponentCollection" /> class.
        /// </summary>
        public EddPresentationComponentCollection()
        {
        }
        #endregion Constructors and Destructor

        #region Properties

        /// <summary>Perform additional custom processes when validating a value.</summary>
        /// <param name="value">The object to validate.</param>
        /// <exception cref="PreconditionException">Value is not of type <see cref="IEddPresentationComponent"/></exception>
        protected override void OnValidate(object value)
        {
            // Runs on every insert or set through CollectionBase.List, so only
            // IEddPresentationComponent instances can be stored; a null value fails this check.
            DbC.Require(this, value is IEddPresentationComponent, "The 'value' argument must be of the IEddPresentationComponent type.");
        }

        /// <summary>Gets the presentation component at the specified <paramref name="index"/>.</summary>
        /// <param name="index">The position of the <see cref="IEddPresentationComponent" /> to retrieve.</param>
        /// <returns>An <see cref="IEddPresentationComponent"/> at the specified position.</returns>
        /// <seealso cref="ChangeIndex" />
        /// <exception cref="PreconditionException"> <paramref name="index"/> is out of range.</exception>
        /// <remarks>
        /// The <paramref name="index"/> must be greater than or equal to 0 (zero) and less than <see cref="Collection.Count" /> of this collection.
        /// </remarks>
        public IEddPresentationComponent this[int index]
        {
            get
            {
                // Checked here so a bad index raises a precondition failure instead of the
                // ArgumentOutOfRangeException from the inner list.
                DbC.Require(this, index >= 0 && index < List.Count, "The 'index' argument is out of range.");

                return (IEddPresentationComponent)List[index];
            }
            set
            {
                DbC.Require(this, index >= 0 && index < List.Count, "The 'index' argument is out of range.");

                List[index] = value;
            }
        }
        #endregion Properties

        #region Methods

        /// <summary>Changes the <see cref="IEddPresentationComponent"/> of the <paramref name="oldIndex"/> to the <paramref name="newIndex"/>.</summary>
        /// <param name="oldIndex">An integer that specifies the zero-based index of the <see cref="IEddPresentationComponent"/> to change.</param>
        /// <param name="newIndex">An integer that specifies the zero-based index of the <see cref="IEddPresentationComponent"/> to change.</param>
        /// <exception cref="PreconditionException">if <paramref name="oldIndex"/> or <paramref name="newIndex"/> is out of range.</exception>
        public void ChangeIndex(int oldIndex, int newIndex)
        {
            // Equal indices return early without checking range, so ChangeIndex(9, 9) does nothing
            // even on an empty collection.
            if (oldIndex != newIndex)
            {
                DbC.Require(this, oldIndex >= 0 && oldIndex < List.Count, "The 'oldIndex' argument is out of range.");
                // newIndex is checked against the count before removal, so it must address an
                // existing slot; with 3 items, ChangeIndex(0, 2) moves the first item to the end.
                DbC.Require(this, newIndex >= 0 && newIndex < List.Count, "The 'newIndex' argument is out of range.");

                IEddPresentationComponent oldValue = this[oldIndex];
                RemoveAt(oldIndex);
                // Goes through Insert, which would log and skip on a bad index; the checks above
                // keep newIndex within range after the removal.
                Insert(newIndex, oldValue);
            }
        }

        /// <summary>
        /// Searches for the specified object and returns the zero-based index of the first occurrence within the entire <see cref="EddPresentationComponentCollection" />.
        /// </summary>
        /// <param name="value">The <see cref="IEddPresentationComponent" /> to locate in the <see cref="EddPresentationComponentCollection" />.</param>
        /// <returns>The zero-based index of the first occurrence of <paramref name="value" /> (valid pointer) in the
        /// <see cref="EddPresentationComponentCollection" /> or -1 if not found.</returns>
        /// <remarks>
        /// Comparison is by reference and not by value.
        /// </remarks>
        public int IndexOf(IEddPresentationComponent value)
        {
            return IndexOf(value, 0);
        }

        /// <summary>
        /// Searches for the specified object and returns the zero-based index of the first occurrence within the entire <see cref="EddPresentationComponentCollection" />,
        /// starting at the specified index position.
        /// </summary>
        /// <param name="value">The <see cref="IEddPresentationComponent" /> to locate in the <see cref="EddPresentationComponentCollection" />.</param>
        /// <param name="startIndex">The zero-based starting index of the search.</param>
        /// <returns>The zero-based index of the first occurrence of <paramref name="value" /> (valid pointer) in the
        /// <see cref="EddPresentationComponentCollection" /> within the range of elements in the <see cref="EddPresentationComponentCollection" />
        /// that extends from <paramref name="startIndex" /> to the last element, or -1 if not found.</returns>
        /// <exception cref="PreconditionException">if <paramref name="startIndex"/> is out of range.</exception>
        /// <remarks>
        /// Comparison is by reference and not by value.
        /// </remarks>
        public int IndexOf(IEddPresentationComponent value, int startIndex)
        {
            DbC.Require(this, startIndex >= 0, "The 'startIndex' argument must be greater than or equal to zero.");

            if (value != null)
            {
                // A startIndex at or beyond Count gives no iterations and returns -1 rather than
                // failing.
                for (int i = startIndex; i < List.Count; i++)
                {
                    // The == on interface references compares identity, so two equal but distinct
                    // components are not matches.
                    if (this[i] == value)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }


        /// <summary>
        /// Searches for the presentation component managing the specified item and returns the zero-based index of the first occurrence within the entire <see cref="EddPresentationComponentCollection" />,
        /// starting at the specified index position.
        /// </summary>
        /// <param name="value">The <see cref="IEddManagedItem" /> to locate in the presentation components within the <see cref="EddPresentationComponentCollection" />.</param>
        /// <param name="startIndex">The zero-based starting index of the search.</param>
        /// <returns>The zero-based index of the first occurrence of <paramref name="value" /> (valid pointer) in the
        /// <see cref="EddPresentationComponentCollection" /> within the range of elements in the <see cref="EddPresentationComponentCollection" />
        /// that extends from <paramref name="startIndex" /> to the last element, or -1 if not found.</returns>
        /// <exception cref="PreconditionException">if <paramref name="startIndex"/> is out of range.</exception>
        /// <remarks>
        /// Comparison is by reference and not by value.
        /// </remarks>
        public int IndexOf(IEddManagedItem value, int startIndex)
        {
            DbC.Require(this, startIndex >= 0, "The 'startIndex' argument must be greater than or equal to zero.");

            if (value != null)
            {
                for (int i = startIndex; i < List.Count; i++)
                {
                    // Matching is on the managed item reference held by each component; a null
                    // value returns -1 without scanning.
                    if (this[i].ManagedItem == value)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Searches for the specified object and returns the first presentation component managing it within the entire <see cref="EddPresentationComponentCollection" />,
        /// starting at the begining.
        /// </summary>
        /// <param name="managedItem">The <see cref="IEddManagedItem" /> to locate in the presentation components within the <see cref="EddPresentationComponentCollection" />.</param>
        /// <returns>The first presentation component managing <paramref name="managedItem" /> (valid pointer) in the
        /// <see cref="EddPresentationComponentCollection" />, or null if not found.</returns>
        /// <remarks>
        /// Comparison is by reference and not by value.
        /// </remarks>
        public IEddPresentationComponent this[IEddManagedItem managedItem]
        {
            get
            {
                return this[managedItem, 0];
            }
        }

        /// <summary>
        /// Searches for the specified object and returns the first presentation component managing it within the entire <see cref="EddPresentationComponentCollection" />,
        /// starting at the specified index position.
        /// </summary>
        /// <param name="managedItem">The <see cref="IEddManagedItem" /> to locate in the presentation components within the <see cref="EddPresentationComponentCollection" />.</param>
        /// <param name="startIndex">The zero-based starting index of the search.</param>
        /// <returns>The first presentation component managing <paramref name="managedItem" /> (valid pointer) in the
        /// <see cref="EddPresentationComponentCollection" /> within the range of elements in the <see cref="EddPresentationComponentCollection" />
        /// that extends from <paramref name="startIndex" /> to the last element, or null if not found.</returns>
        /// <exception cref="PreconditionException"><paramref name="startIndex"/> is out of range.</exception>
        /// <remarks>
        /// Comparison is by reference and not by value.
        /// </remarks>
        public IEddPresentationComponent this[IEddManagedItem managedItem, int startIndex]
        {
            get
            {
                int result = IndexOf(managedItem, startIndex);
                // Returns null instead of failing when nothing matches, so callers must check for
                // null.
                if (result == -1)
                {
                    return null;
                }
                else
                {
                    return this[result];
                }
            }
        }

        /// <summary>
        /// Determines whether an element is in the <see cref="EddPresentationComponentCollection" />.
        /// </summary>
        /// <param name="value">The object to locate in the <see cref="EddPresentationComponentCollection" />.</param>
        /// <returns>
        /// <c>true</c> if <paramref name="value"/> is found in the <see cref="EddPresentationComponentCollection" />;
        /// otherwise, <c>false</c>.
        /// </returns>
        /// <remarks>
        /// Comparison is by reference and not by value.
        /// </remarks>
        public bool Contains(IEddPresentationComponent value)
        {
            return Contains(value, 0);
        }

        /// <summary>
        /// Determines whether an element is in the <see cref="EddPresentationComponentCollection" />.
        /// </summary>
        /// <param name="value">The object to locate in the <see cref="EddPresentationComponentCollection" />.</param>
        /// <param name="startIndex">The zero-based starting index of the search.</param>
        /// <returns>
        /// <c>true</c> if <paramref name="value"/> is found in the <see cref="EddPresentationComponentCollection" />;
        /// otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="PreconditionException">if <paramref name="startIndex"/> is out of range.</exception>
        /// <remarks>
        /// Comparison is by reference and not by value.
        /// </remarks>
        public bool Contains(IEddPresentationComponent value, int startIndex)
        {
            return IndexOf(value, startIndex) != -1;
        }

        /// <summary>
        /// Copies the elements of the <see cref="EddPresentationComponentCollection" /> to a new <see cref="IEddPresentationComponent"/> array.
        /// </summary>
        /// <returns>An <see cref="IEddPresentationComponent"/> array containing copies of the elements of the <see cref="EddPresentationComponentCollection" />.</returns>
        public IEddPresentationComponent[] ToArray()
        {
            // Copies from InnerList directly, bypassing the List callbacks; the array is new but
            // holds the same component references.
            return (IEddPresentationComponent[])InnerList.ToArray(typeof(IEddPresentationComponent));
        }

        /// <summary>
        /// Adds an object to the end of the <see cref="EddPresentationComponentCollection" />.
        /// </summary>
        /// <param name="value">The <see cref="IEddPresentationComponent" /> to be added to the end of the <see cref="EddPresentationComponentCollection" />.</param>
        /// <returns>The <see cref="EddPresentationComponentCollection" /> index at which the <paramref name="value" /> has been added.</returns>
        public int Add(IEddPresentationComponent value)
        {
            return List.Add(value);
        }

        /// <summary>
        /// Inserts an element into the <see cref="EddPresentationComponentCollection" /> at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which <paramref name="value" /> should be inserted. To be valid the index must be larger than or equal to zero and less than or equal to the <see cref="Collection.Count" /> index</param>
        /// <param name="value">The object to insert or null.</param>
        /// <remarks>
        /// An invalid <paramref name="index" /> is logged as an error and nothing is inserted.
        /// </remarks>
        public void Insert(int index, IEddPresentationComponent value)
        {
            // Out-of-range indices are logged and ignored instead of thrown, unlike the indexer
            // and ChangeIndex; index equal to Count appends.
            if (index < 0)
            {
                Log.Error(this, "Omit inserting IEddPresentationComponent. Index to small: " + index);
                return;
            }

            if (index > List.Count)
            {
                Log.Error(this, "Omit inserting IEddPresentationComponent. Index to big: " + index + " (>" + List.Count + ")");
                return;
            }

            // A null value passes this method but is rejected by OnValidate through List.
            List.Insert(index, value);
        }

        #endregion Methods
    }
}
