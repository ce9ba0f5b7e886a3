// Stand-in for CoDIA's EDD list values (CoDIA.Extension.EDDDataTypes.List): the enumeration and
// bit-enumeration item lists of a variable and the item list of a menu, as values read from a data object.
using System;
using System.Collections;
using System.Collections.Generic;
using CoDIA.BasicDataTypes;
using CoDIA.Extension.EDDDataTypes.ListItem;

namespace CoDIA.Extension.EDDDataTypes.List
{
    public interface IEnumItemsList : IEnumerable
    {
        /// <summary>The items standing for the given value.</summary>
        IEnumListItem[] GetItems(uint value);
        /// <summary>The items standing for the given value that are valid now.</summary>
        IEnumListItem[] GetValidItems(uint value);
    }

    public interface IBitEnumItemsList : IEnumerable
    {
        /// <summary>The items whose bit is set in the given value.</summary>
        IBitEnumListItem[] GetItems(uint value);
    }

    public class EnumItemsList : EDDListType, IEnumItemsList
    {
        private readonly IEnumListItem[] _Items;

        public EnumItemsList() : this(new IEnumListItem[0]) { }

        public object Clone() { return new EnumItemsList((IEnumListItem[])_Items.Clone()); }

        public int Count { get { return _Items.Length; } }

        public IEnumListItem this[int index] { get { return _Items[index]; } }

        public EnumItemsList(IEnumListItem[] items)
        {
            _Items = items ?? new IEnumListItem[0];
        }

        public override object BoxedValue { get { return _Items; } }

        public IEnumListItem[] GetItems(uint value)
        {
            return Array.FindAll(_Items, item => item.Value == value);
        }

        /// <summary>This list carries no validity conditions, so every item is valid.</summary>
        public IEnumListItem[] GetValidItems(uint value)
        {
            return GetItems(value);
        }

        public IEnumerator GetEnumerator() { return _Items.GetEnumerator(); }

        public override string ToString() { return "EnumItemsList(" + _Items.Length + ")"; }
    }

    public class BitEnumItemsList : EDDListType, IBitEnumItemsList
    {
        private readonly IBitEnumListItem[] _Items;

        public BitEnumItemsList(IBitEnumListItem[] items)
        {
            _Items = items ?? new IBitEnumListItem[0];
        }

        public override object BoxedValue { get { return _Items; } }

        public IBitEnumListItem[] GetItems(uint value)
        {
            return Array.FindAll(_Items, item => item.Value != 0 && (item.Value & value) == item.Value);
        }

        public IEnumerator GetEnumerator() { return _Items.GetEnumerator(); }

        public override string ToString() { return "BitEnumItemsList(" + _Items.Length + ")"; }
    }

    /// <summary>The entries of a menu, each with its validity and printability.</summary>
    public class MenuItemsList : CoDIAValue, IEnumerable
    {
        private readonly MenuListItem[] _Items;
        private readonly bool[] _Validities;
        private readonly bool[] _IsPrintableFlags;

        public MenuItemsList() : this(new MenuListItem[0], new bool[0], new bool[0]) { }

        public MenuItemsList(MenuListItem[] items, bool[] validities, bool[] isPrintableFlags)
        {
            if (items.Length != validities.Length || items.Length != isPrintableFlags.Length)
                throw new ArgumentException("items, validities and printable flags must be of the same length");
            _Items = items;
            _Validities = validities;
            _IsPrintableFlags = isPrintableFlags;
            for (int i = 0; i < items.Length; i++) items[i].Validity = validities[i];
        }

        public int Count { get { return _Items.Length; } }

        public MenuListItem this[int index] { get { return _Items[index]; } }

        public bool IsPrintable(int index) { return _IsPrintableFlags[index]; }

        public IEnumerator GetEnumerator() { return _Items.GetEnumerator(); }

        public override object BoxedValue { get { return _Items; } }

        public MenuListItem[] GetCompleteList() { return (MenuListItem[])_Items.Clone(); }
        public bool[] GetValidities() { return (bool[])_Validities.Clone(); }
        public bool[] GetIsPrintableFlags() { return (bool[])_IsPrintableFlags.Clone(); }

        /// <summary>Fails (DbC) when the index is outside the flags of a menu's items.</summary>
        public static void CheckIfIndexNotOutOfRange(object caller, int index, bool[] flags)
        {
            CoDIA.Infrastructure.DesignByContract.DbC.Require(caller, flags != null && index >= 0 && index < flags.Length, "Menu item index out of range: " + index);
        }

        public override string ToString() { return "MenuItemsList(" + _Items.Length + ")"; }
    }
}
