/*
 * XML-serializable model of a data template. The Data root holds arrays of menus, parameters,
 * attributes, images and localized strings, plus the inch display units and the language. Fields
 * left null in a template are the ones the readers fetch, and Data.Contains and the Add methods
 * let them append entries while walking. Parameter turns a raw value into display text lazily and
 * caches it until a new value, list or format arrives. Each bool XSpecified field follows the
 * XmlSerializer convention of marking whether X is written and was read.
 */
using System;
using System.Xml.Serialization;
using ZenbeFen.PrintUtility.DataAquisition.XML.Elements;
using List = CoDIA.Extension.EDDDataTypes.List;
using ZenbeFen.Frameworks.GenericUI.GenericInterfaces.CustomControl;
using System.Collections.Generic;


namespace ZenbeFen.PrintUtility.DataAquisition.XML.Elements
{
    #region Elements

    /// <summary>
    /// An attribute whose Value is null in the template is read by ID; for an ID of A1, ToString
    /// yields Attribute(A1).
    /// </summary>
    [Serializable]
    public class Attribute
    {
        [XmlAttribute]
        public string ID;
        
        [XmlElement]
        public string Value;

        public override string ToString()
        {
            return string.Format("Attribute({0})", ID);
        }
    }

    /// <summary>
    /// Image taken from a resource when Reference is set, or read by ID when it is null.
    /// XmlSerializer writes the Value bytes as base64, and ValueHeader holds the prefix that makes
    /// them a data URI.
    /// </summary>
    [Serializable]
    public class Image
    {
        [XmlElement]
        public ImageReference Reference; //null for local images

        [XmlAttribute]
        public string ID;

        [XmlElement]
        public byte[] Value;

        [XmlElement]
        public string ValueHeader;

        /// <summary>
        /// Visibility is written only when VisibilitySpecified is true; readers request .Flags
        /// while either flag of the pair is unspecified.
        /// </summary>
        [XmlElement]
        public bool Visibility;
        [XmlIgnore]
        public bool VisibilitySpecified;

        [XmlElement]
        public bool Printability;
        [XmlIgnore]
        public bool PrintabilitySpecified;

        /// <summary>
        /// Encodes the bitmap as PNG in memory and stores the bytes with the matching data-URI
        /// prefix; a null bitmap leaves Value and ValueHeader unchanged.
        /// </summary>
        public void SetImage(System.Drawing.Bitmap bitmap)
        {
            if (bitmap != null)
            {
                using (System.IO.MemoryStream fileStream = new System.IO.MemoryStream())
                {
                    bitmap.Save(fileStream, System.Drawing.Imaging.ImageFormat.Png);

                    this.Value = fileStream.ToArray();
                    this.ValueHeader = "data:image/png;base64,";
                }
            }
        }
    }

    [Serializable]
    public class ImageReference
    {
        /// <summary>
        /// IsNullable makes a null member appear as an element marked xsi:nil instead of being left
        /// out.
        /// </summary>
        [XmlElement(IsNullable = true)]
        public string ResourceNamespace;
        [XmlElement(IsNullable = true)]
        public string ID;
        [XmlIgnore]
        public CoDIA.Infrastructure.Localization.LocalizedImage Value
        {
            // Builds a new LocalizedImage from the two fields on every read.
            get
            {
                return new CoDIA.Infrastructure.Localization.LocalizedImage(ResourceNamespace,ID);
            }
        }
    }

    [Serializable]
    public class LocalizedString
    {
        /// <summary>
        /// Without a Value, the plugin reader fills it by translating this Reference; a string that
        /// already has a Value is kept.
        /// </summary>
        [XmlElement(IsNullable = true)]
        public LocalizedStringReference Reference; //null for local localized strings
        [XmlElement]
        public string Value;

        [XmlAttribute]
        public string ID;
    }

    [Serializable]
    public class LocalizedStringReference
    {
        [XmlElement(IsNullable = true)]
        public string Namespace;
        [XmlElement(IsNullable = true)]
        public string ID;
        [XmlElement(IsNullable = true)]
        public string UUID;
        [XmlElement(IsNullable = true)]
        public string DefaultText;
        [XmlElement(IsNullable = true)]
        public string MetaInfo;
        [XmlIgnore]
        public CoDIA.Infrastructure.Localization.LocalizedString Value
        {
            // Creates a new LocalizedString from the five fields on every read.
            get
            {
                return new CoDIA.Infrastructure.Localization.LocalizedString(Namespace, ID, UUID, DefaultText, MetaInfo);
            }
        }
    }

    [Serializable]
    public partial class Menu
    {
        [XmlAttribute]
        public string ID;

        /// <summary>
        /// FillRecursively is written only when FillRecursivelySpecified is true; Data.AddMenu sets
        /// that flag just for recursive menus.
        /// </summary>
        [XmlAttribute]
        public bool FillRecursively = false;
        [XmlIgnore]
        public bool FillRecursivelySpecified = false;

        [XmlElement]
        public bool Visibility;
        [XmlIgnore]
        public bool VisibilitySpecified;

        [XmlElement]
        public bool Printability;
        [XmlIgnore]
        public bool PrintabilitySpecified;

        [XmlElement()]
        public string Label;
        [XmlElement()]
        public string Help;

        /// <summary>
        /// _Items is the serialized form; ItemsInternal is not serialized and is the source when
        /// _Items is unset.
        /// </summary>
        private MenuItems _Items = null;
        [XmlIgnore]
        public List.MenuItemsList ItemsInternal;
        [XmlElement()]
        public MenuItems Items
        {
            // Builds _Items from ItemsInternal on first need and keeps it; while the conversion
            // yields null, it is tried again on each read. The reader's Items null check runs
            // through this getter.
            get
            {
                if (_Items == null)
                {
                    _Items = ConvertFromMenuItemsList(ItemsInternal);
                }

                return _Items;
            }
            set
            {
                _Items = value;
            }
        }
    }

    [Serializable]
    public class MenuItems
    {
        /// <summary>
        /// Each child element name selects the Item subclass, so a MenuItem element with ID X
        /// becomes a MenuItem with ID X, in document order.
        /// </summary>
        [XmlElement("ImageItem", typeof(ImageItem))]
        [XmlElement("MenuItem", typeof(MenuItem))]
        [XmlElement("ParameterItem", typeof(ParameterItem))]
        public Item[] Item;
    }

    [Serializable]
    public abstract class Item
    {
        private string _ID;

        [XmlAttribute]
        public string ID
        {
            get { return _ID; }
            // A leading "$." and a trailing ".Base" are each removed once, so "$.Setup.Base"
            // becomes "Setup", and "Setup" stays unchanged.
            set 
            {
                if (value.StartsWith("$."))
                {
                    value = value.Substring("$.".Length);
                }

                if(value.EndsWith(".Base"))
                {
                    value = value.Substring(0,value.Length - ".Base".Length);
                }

                _ID = value;
            }
        }
        [XmlAttribute]
        public bool IsVisible;
        [XmlAttribute]
        public bool IsPrintable;
    }

    [Serializable]
    public class ParameterItem : Item
    {}

    [Serializable]
    public class MenuItem : Item
    {}

    [Serializable]
    public class ImageItem : Item
    {}

    [Serializable]
    public class Parameter
    {
        /// <summary>
        /// Caches for the display text and the raw-format text, both computed from _valueRaw on
        /// first read.
        /// </summary>
        private string _value = null;
        private string _valueRawFormated = null;
        private CoDIA.BasicDataTypes.CoDIAValue _valueRaw = null;
        private IPlugin _plugin = null;
        private List.IEnumItemsList _enumlist = null;
        private List.IBitEnumItemsList _bitenumlist = null;
        private string _inch8DisplayUnit = null;
        private string _inch16DisplayUnit = null;
        private string _displayFormat = null;
        
        [XmlAttribute]
        public string ID;

        /// <summary>
        /// Not part of the XML, so it is null for every parameter read from a template, which makes
        /// the reader request the type first.
        /// </summary>
        [XmlIgnore]
        public CoDIA.Extension.EDDDataTypes.VariableType.EDDVariableType EDDType;
        
        [XmlElement]
        public bool Visibility;
        [XmlIgnore]
        public bool VisibilitySpecified;

        [XmlElement]
        public bool Printability;
        [XmlIgnore]
        public bool PrintabilitySpecified;
        
        [XmlElement]
        public string Unit;

        [XmlElement]
        public string Label;
        [XmlElement]
        public string Help;

        [XmlElement]
        public string Value
        {
            // When no text is cached but a raw value is present, GetValue formats it with the enum
            // lists, display format and two inch flags. Each flag is true only when Unit equals
            // the matching display unit given to SetValue. The text stays cached until SetValue,
            // SetList or the DisplayFormat setter clears it. A Value given in the template is
            // returned as is.
            get
            {
                if (_value == null && _valueRaw != null)
                {
                    bool inch8 = Unit!=null && Unit == _inch8DisplayUnit;
                    bool inch16 = Unit!=null && Unit == _inch16DisplayUnit;

                    string msg = "Parameter "+ID;

                    _value = HelperMethods.GetValue(_valueRaw, _plugin, _enumlist, _bitenumlist, inch8, inch16, DisplayFormat, msg);
                }
                return _value;
            }
            set
            {
                _value = value;
            }
        }

        [XmlElement]
        public string ValueRaw
        {
            // Same formatting of the raw value but without enum lists or inch flags, cached
            // separately.
            get
            {
                if (_valueRawFormated == null && _valueRaw != null)
                {
                    string msg = "Parameter " + ID;

                    _valueRawFormated = HelperMethods.GetValue(_valueRaw, _plugin, null, null, false, false, DisplayFormat, msg);
                }
                return _valueRawFormated;
            }
            set
            {
                _valueRawFormated = value;
            }
        }

        /// <summary>
        /// Stores the raw value, plugin and inch display units used by Value, and clears the cached
        /// text so the next read reformats.
        /// </summary>
        public void SetValue(CoDIA.BasicDataTypes.CoDIAValue value, IPlugin plugin, string inch8DisplayUnit, string inch16DisplayUnit)
        {
            _valueRaw = value;
            _plugin = plugin;
            _inch8DisplayUnit = inch8DisplayUnit;
            _inch16DisplayUnit = inch16DisplayUnit;
            _value = null;
        }

        /// <summary>
        /// Keeps whichever enum list interface the value implements and leaves the other null; a
        /// value implementing neither leaves both null, so NeedEnumList stays true.
        /// </summary>
        public void SetList(CoDIA.BasicDataTypes.CoDIAValue value)
        {
            _enumlist = value as List.IEnumItemsList;
            _bitenumlist = value as List.IBitEnumItemsList;
            _value = null;
        }

        [XmlIgnore]
        public bool NeedEnumList
        {
            get
            {
                bool need = false;

                // True only for an Enumeration-typed parameter with neither list yet; false while
                // EDDType is unknown.
                if (EDDType != null && EDDType is CoDIA.Extension.EDDDataTypes.VariableType.Enumeration &&
                    _enumlist == null && _bitenumlist == null)
                {
                    need = true;
                }

                return need;
            }
        }

        [XmlIgnore]
        public bool NeedDisplayFormat
        {
            get
            {
                bool need = false;

                // True only for an Arithmetic-typed parameter without a display format.
                if (EDDType != null && EDDType is CoDIA.Extension.EDDDataTypes.VariableType.Arithmetic &&
                    DisplayFormat == null)
                {
                    need = true;
                }

                return need;
            }  
        }

        [XmlIgnore]
        public string DisplayFormat
        {
            get
            {
                return _displayFormat;
            }
            set
            {
                // Clearing _value makes the next Value read format with the new format.
                _displayFormat = value;
                _value = null;
            }
        }

        public override string ToString()
        {
            return string.Format("Parameter({0})", ID);
        }
    }
    #endregion Elements
}

namespace ZenbeFen.PrintUtility.DataAquisition.XML
{
    /// <summary>
    /// Root element of a template. The two inch units go to the plugin reader's pool, and Language
    /// is overwritten from the caller's argument when a template is created.
    /// </summary>
    [Serializable]
    [XmlRoot]
    public class Data
    {
        [XmlElement]
        public Menu[] Menu;

        [XmlElement]
        public Parameter[] Parameter;

        [XmlElement]
        public Elements.Attribute[] Attribute;

        [XmlElement]
        public Image[] Image;

        [XmlElement]
        public LocalizedString[] LocalizedString;

        [XmlAttribute]
        public string Inch8DisplayUnit;
        [XmlAttribute]
        public string Inch16DisplayUnit;

        [XmlElement]
        public string Language;
     
        /// <summary>
        /// Searches parameters, then menus, then images for an exact ID match, skipping null arrays
        /// and stopping at the first hit. Attributes and localized strings are not searched, so an
        /// ID used only there counts as absent.
        /// </summary>
        public bool Contains(string id)
        {
            bool result = false;

            if (Parameter != null && !result)
            {
                foreach (Parameter par in Parameter)
                {
                    if (par.ID == id)
                    {
                        result = true;
                        break;
                    }
                }
            }

            if (Menu != null && !result)
            {
                foreach (Menu menu in Menu)
                {
                    if (menu.ID == id)
                    {
                        result = true;
                        break;
                    }
                }
            }

            if (Image != null && !result)
            {
                foreach (Image image in Image)
                {
                    if (image.ID == id)
                    {
                        result = true;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Appends by copying into a new array one element longer. The field then refers to a new
        /// array, so a loop that re-reads the field sees the entry, but a caller holding the old
        /// array does not.
        /// </summary>
        public Parameter AddParameter(string id)
        {
            Parameter par = new Parameter();
            par.ID = id;

            if (Parameter == null)
            {
                Parameter = new Parameter[] { par };
            }
            else
            {
                Parameter[] temp = new Parameter[Parameter.Length + 1];
                Parameter.CopyTo(temp, 0);
                temp[Parameter.Length] = par;
                Parameter = temp;
            }

            return par;
        }

        public Menu AddMenu(string id, bool fillRecursively)
        {
            Menu menu = new Menu();
            menu.ID = id;
            menu.FillRecursively = fillRecursively;
            // FillRecursivelySpecified is set only for true, so the attribute is serialized only
            // for recursive menus.
            if (fillRecursively)
            {
                menu.FillRecursivelySpecified = true;
            }

            if (Menu == null)
            {
                Menu = new Menu[] { menu };
            }
            else
            {
                Menu[] temp = new Menu[Menu.Length + 1];
                Menu.CopyTo(temp, 0);
                temp[Menu.Length] = menu;
                Menu = temp;
            }

            return menu;
        }

        /// <summary>
        /// Same append pattern; the new image has no Reference, so the plugin reader treats it as
        /// local and reads it by ID.
        /// </summary>
        public Image AddImage(string id)
        {
            Image image = new Image();
            image.ID = id;

            if (Image == null)
            {
                Image = new Image[] { image };
            }
            else
            {
                Image[] temp = new Image[Image.Length + 1];
                Image.CopyTo(temp, 0);
                temp[Image.Length] = image;
                Image = temp;
            }

            return image;
        }
    }
}
