/*
 * Tests the ordering and equality of the EDD value objects used in menus: menu items, entity
 * references, enum items, bit-enumerated items, breaks, separators, static texts, line types,
 * edit-display items, vectors and wave-form points. Small instances are built with Var, and the
 * tests check CompareTo, Equals and the contract exceptions of the constructors. The results pin
 * down which fields take part. For example, a method item's extra numbers are ignored against an
 * entity item, and an enum item's value compares across integer types.
 */
using System;
using CoDIA.Infrastructure.DesignByContractExceptions;
using Xunit;
using ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes.MenuItems;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes.MenuItems;

namespace dTRANS_T07.Tests.GenericUI
{
    /// <summary>Ordering and equality of the EDD value objects (001 EddDataTypes).</summary>
    public class EddValueObjectTests
    {
        /// <summary>
        /// Every reference built here is of type Var, the kind that bit-enumerated and edit-display
        /// items require.
        /// </summary>
        private static EddEntityRef Var(string name)
        {
            return new EddEntityRef(name, EddEntityType.Var);
        }

        [Fact]
        public void MenuItemsOrderByTypeQualifiersAndReference()
        {
            IEddMenuItem[] items =
            {
                new EddEntityMenuItem(Var("b"), EddMenuItemQualifiers.None),
                new EddEntityMenuItem(Var("a"), EddMenuItemQualifiers.Weak),
                new EddEntityMenuItem(Var("a"), EddMenuItemQualifiers.None),
            };
            // The names come out a, b, a, so the order is a/None, b/None, a/Weak: for equal item
            // type the qualifiers weigh more than the reference name.
            Array.Sort(items);

            Assert.Equal(new[] { "a", "b", "a" }, Array.ConvertAll(items, i => ((IEddEntityMenuItem)i).EntityRef.EntityName));
            // A method item with the extra numbers 10 and 20 equals an entity item with the same
            // reference and qualifiers. An image item also compares as 0 with its matching entity
            // item.
            Assert.Equal(new EddEntityMenuItem(Var("a"), EddMenuItemQualifiers.None), new EddMethodMenuItem(Var("a"), EddMenuItemQualifiers.None, 10, 20));
            Assert.Equal(0, new EddImageMenuItem(Var("a"), 0, DisplayOptions.RegularImage).CompareTo(new EddEntityMenuItem(Var("a"), 0)));
            // Other kinds of menu item are ordered by item type, the same way from both sides.
            Assert.Equal(-1, items[0].CompareTo(new EddStaticTextMenuItem("text")));
            Assert.True(items[0].CompareTo(new EddSeparatorMenuItem()) < 0);
            Assert.True(new EddSeparatorMenuItem().CompareTo(items[0]) > 0);
            // A null comparand gives 1, while a comparand of a foreign type throws
            // ArgumentException.
            Assert.Equal(1, items[0].CompareTo(null));
            Assert.Throws<ArgumentException>(() => items[0].CompareTo("a"));
        }

        [Fact]
        public void EntityReferencesAndEnumItemsCompareByValue()
        {
            Assert.True(Var("a").CompareTo(Var("b")) < 0);
            // For the same name the entity type decides, Var before Method. Method and EddMethod
            // references still count as equal, and an empty name breaks the constructor's
            // contract.
            Assert.True(Var("a").CompareTo(new EddEntityRef("a", EddEntityType.Method)) < 0);
            Assert.True(Var("a").Equals(Var("a")));
            Assert.True(new EddEntityRef("m", EddEntityType.Method).Equals(new EddEntityRef("m", EddEntityType.EddMethod)));
            Assert.ThrowsAny<DesignByContractException>(() => new EddEntityRef("", EddEntityType.Var));

            // Enum items compare by number whatever the integer type. Int 2 equals long 2 and
            // ranks below uint 10 although Pt500 sorts after Ni100. Equal values fall back to the
            // label, and 2.5 is refused.
            Assert.True(new EddEnumItem(2, "Pt500", "").Equals(new EddEnumItem(2L, "Pt500", "")));
            Assert.True(new EddEnumItem(2, "Pt500", "").CompareTo(new EddEnumItem(10u, "Ni100", "")) < 0);
            Assert.True(new EddEnumItem(2, "A", "").CompareTo(new EddEnumItem(2, "B", "")) < 0);
            Assert.ThrowsAny<DesignByContractException>(() => new EddEnumItem(2.5, "x", ""));
        }

        [Fact]
        public void BitEnumeratedItemsCompareTheirMaskByValue()
        {
            // The mask 8 selects bit 3. It may be given as int, ulong or byte and compares by
            // value, 8 before 16.
            EddBitEnumeratedMenuItem bit3 = new EddBitEnumeratedMenuItem(Var("status"), 0, 8);

            Assert.True(bit3.Equals(new EddBitEnumeratedMenuItem(Var("status"), 0, 8UL)));
            Assert.True(bit3.CompareTo(new EddBitEnumeratedMenuItem(Var("status"), 0, (byte)16)) < 0);
            // Against a plain entity item on the same variable, the bit item ranks after it, yet
            // it still ranks before a separator.
            Assert.Equal(1, bit3.CompareTo(new EddEntityMenuItem(Var("status"), 0)));
            Assert.True(bit3.CompareTo(new EddSeparatorMenuItem()) < 0);
            // A reference that is not a variable and a mask given as a string both break the
            // constructor's contract.
            Assert.ThrowsAny<DesignByContractException>(() => new EddBitEnumeratedMenuItem(new EddEntityRef("m", EddEntityType.Method), 0, 8));
            Assert.ThrowsAny<DesignByContractException>(() => new EddBitEnumeratedMenuItem(Var("status"), 0, "8"));
        }

        [Fact]
        public void SeparatorsStaticTextsAndBreaks()
        {
            Assert.Equal(EddMenuItemType.RowBrake, new EddRowBreakMenuItem().MenuItemType);
            Assert.True(new EddColumnBreakMenuItem().Equals(new EddColumnBreakMenuItem()));
            // Two column breaks are equal, but a column break and a row break do not compare as
            // equal, nor do the two separator kinds.
            Assert.NotEqual(0, new EddColumnBreakMenuItem().CompareTo(new EddRowBreakMenuItem()));
            Assert.NotEqual(0, new EddSeparatorMenuItem().CompareTo(new EddHorizontalSeparatorMenuItem()));

            EddStaticTextMenuItem text = new EddStaticTextMenuItem("Note", null, new[] { "level" }, "a.rtf", null, true);
            // Changing the file name or the reference list makes CompareTo return 1. Equals still
            // holds against a text built from the label Note alone.
            Assert.Equal(0, text.CompareTo(new EddStaticTextMenuItem("Note", null, new[] { "level" }, "a.rtf", null, true)));
            Assert.Equal(1, text.CompareTo(new EddStaticTextMenuItem("Note", null, new[] { "level" }, "b.rtf", null, true)));
            Assert.Equal(1, text.CompareTo(new EddStaticTextMenuItem("Note", null, new[] { "unit" }, "a.rtf", null, true)));
            Assert.True(text.CompareTo(new EddSeparatorMenuItem()) < 0);
            Assert.True(text.Equals(new EddStaticTextMenuItem("Note")));
        }

        [Fact]
        public void LineTypesEditDisplayItemsVectorsAndWavePoints()
        {
            // For the same kind, line types order by width, and Default equals a solid line of
            // width 1.
            Assert.True(new EddLineType(EddLineKind.Solid, 1).CompareTo(new EddLineType(EddLineKind.Solid, 2)) < 0);
            Assert.True(EddLineType.Default.Equals(new EddLineType(EddLineKind.Solid, 1)));

            EddEditDisplayItem edit = new EddEditDisplayItem(Var("level"), true, "Level", "");
            Assert.True(edit.Equals(new EddEditDisplayItem(Var("level"), true, "Level", "")));
            Assert.Equal(0, edit.CompareTo(new EddEditDisplayItem(Var("level"), true, "Level", "")));
            // Edit-display items that differ only in their last text order as empty before x.
            Assert.True(edit.CompareTo(new EddEditDisplayItem(Var("level"), true, "Level", "x")) < 0);
            // An edit-display item on a method reference breaks the constructor's contract.
            Assert.ThrowsAny<DesignByContractException>(() => new EddEditDisplayItem(new EddEntityRef("m", EddEntityType.Method), false));

            EddVectorItem one = new EddVectorItem { Value = 1 };
            // Vectors are equal only when both the name and the item values match.
            Assert.True(EddVector.Equals(new EddVector("v", new IEddVectorItem[] { one }), new EddVector("v", new IEddVectorItem[] { new EddVectorItem { Value = 1 } })));
            Assert.False(EddVector.Equals(new EddVector("v", new IEddVectorItem[] { one }), new EddVector("w", new IEddVectorItem[] { one })));
            Assert.False(EddVector.Equals(new EddVector("v", new IEddVectorItem[] { one }), new EddVector("v", new IEddVectorItem[] { new EddVectorItem { Value = 2 } })));
            IEddEnumItem[] sensors = { new EddEnumItem(1, "Pt100", ""), new EddEnumItem(2, "Pt500", "") };
            // An item built on an enum variable with raw value 2 shows that value's label, Pt500,
            // as its Value.
            Assert.Equal("Pt500", new EddVectorItem { Variable = new EddVariableFormatTests.Variable("", "", "", EddVariableValueConverterTests.Value((byte)2, EddVariableTypeCode.Enum), sensors) }.Value);

            EddWaveFormPoint p = new EddWaveFormPoint { X = 1, Y = 2 };
            // Wave-form points order by X first, then Y: (1,2) comes before (1,3) but after (0,9).
            Assert.True(p.CompareTo(new EddWaveFormPoint { X = 1, Y = 3 }) < 0);
            Assert.True(p.CompareTo(new EddWaveFormPoint { X = 0, Y = 9 }) > 0);
            Assert.True(p.Equals(new EddWaveFormPoint { X = 1, Y = 2 }));
        }
    }
}
