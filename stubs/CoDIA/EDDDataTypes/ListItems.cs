// Stand-in for CoDIA's EDD list item types (CoDIA.Extension.EDDDataTypes.ListItem): the entries of
// enumeration, bit-enumeration and menu item lists of a device description.
using System;
using CoDIA.BasicDataTypes;
using CoDIA.Infrastructure.Localization;

namespace CoDIA.Extension.EDDDataTypes.ListItem
{
    public interface IEnumListItem
    {
        int Index { get; }
        uint Value { get; }
        LocalizedString Description { get; }
        LocalizedString Help { get; }
        bool Validity { get; }
    }

    public interface IBitEnumListItem
    {
        int Index { get; }
        /// <summary>The bit (mask) this item stands for.</summary>
        uint Value { get; }
        LocalizedString Description { get; }
        LocalizedString Help { get; }
        bool Validity { get; }
    }

    public class EnumListItem : IEnumListItem
    {
        /// <param name="index">position of the item in its list</param>
        /// <param name="value">the device value the item stands for</param>
        /// <param name="description">the text shown for the value</param>
        public EnumListItem(int index, uint value, LocalizedString description)
        {
            Index = index;
            Value = value;
            Description = description;
        }

        public int Index { get; private set; }
        public uint Value { get; private set; }
        public LocalizedString Description { get; private set; }
        public LocalizedString Help { get { return new LocalizedString(null, null, null, string.Empty, null); } }
        public bool Validity { get { return true; } }
    }

    public class BitEnumListItem : EnumListItem, IBitEnumListItem
    {
        public BitEnumListItem(int index, uint value, LocalizedString description) : base(index, value, description) { }
    }

    [Flags]
    public enum MenuListItemAttribute
    {
        None = 0,
        Secured = 1
    }

    /// <summary>One entry of a menu's item list.</summary>
    public abstract class MenuListItem
    {
        /// <summary>The item's validity in its list (set by the list).</summary>
        public bool Validity { get; internal set; }
    }

    /// <summary>An entry that refers to another data object by name.</summary>
    public abstract class ComplexMenuListItem : MenuListItem
    {
        protected ComplexMenuListItem(DataObjectReferenceValue name, MenuListItemAttribute attributes)
        {
            Name = name;
            Attributes = attributes;
        }

        public DataObjectReferenceValue Name { get; private set; }
        public MenuListItemAttribute Attributes { get; private set; }
    }

    public class MenuMenuListItem : ComplexMenuListItem
    {
        public MenuMenuListItem(DataObjectReferenceValue name, MenuListItemAttribute attributes) : base(name, attributes) { }
    }

    public class ParameterMenuListItem : ComplexMenuListItem
    {
        public ParameterMenuListItem(DataObjectReferenceValue name, MenuListItemAttribute attributes) : base(name, attributes) { }
    }

    public class ImageMenuListItem : ComplexMenuListItem
    {
        public ImageMenuListItem(DataObjectReferenceValue name, MenuListItemAttribute attributes) : base(name, attributes) { }
    }

    /// <summary>A text line of a menu.</summary>
    public class StringMenuListItem : MenuListItem
    {
        public StringMenuListItem(LocalizedString text) { Text = text; }

        public LocalizedString Text { get; private set; }
    }
}
