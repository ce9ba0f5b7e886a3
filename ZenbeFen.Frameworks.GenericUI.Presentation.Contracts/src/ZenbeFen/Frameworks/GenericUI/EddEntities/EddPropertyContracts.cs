/*
 * Each property interface pairs a value with getter and setter and its matching Changed event with
 * a settable observer. Each observer interface declared here extends IObserver and
 * IDisposedProperty and gives the same type read-only as Value. An entity takes on a property by
 * inheriting its interface, as IEddMethod and IEddSource do. None of these observers has a write
 * member, so these contracts give no path from a set value back to the DTM. Only
 * IEddVariableObserver has WriteValue.
 */
using System;
using System.Drawing;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Observers;
using ZenbeFen.Frameworks.GenericUI.Observers.Edd;

// GenericUI EddEntities.Properties: one observable property of an EDD entity each (the value, its change
// event and the observer that feeds it), and the observer contracts (implemented by 001's Edd*Property
// classes and by the observers of the DTM bridge).
namespace ZenbeFen.Frameworks.GenericUI.EddEntities.Properties
{
	public interface IEddLabelProperty
	{
		string Label { get; set; }
		event EventHandler LabelChanged;
		/// <summary>
		/// A plain setting with no change event or observer of its own.
		/// </summary>
		bool EnsureLabelEndsWithColon { get; set; }
		IEddLabelObserver LabelObserver { get; set; }
	}

	public interface IEddLabelObserver : IObserver, IDisposedProperty
	{
		string Value { get; }
	}

	public interface IEddHelpProperty
	{
		string Help { get; set; }
		event EventHandler HelpChanged;
		IEddHelpObserver HelpObserver { get; set; }
	}

	public interface IEddHelpObserver : IObserver, IDisposedProperty
	{
		string Value { get; }
	}

	public interface IEddHelpLinkProperty
	{
		string HelpLink { get; set; }
		event EventHandler HelpLinkChanged;
		IEddHelpLinkObserver HelpLinkObserver { get; set; }
	}

	public interface IEddHelpLinkObserver : IObserver, IDisposedProperty
	{
		string Value { get; }
	}

	public interface IEddMembersProperty
	{
		IEddMember[] Members { get; set; }
		event EventHandler MembersChanged;
		IEddMembersObserver MembersObserver { get; set; }
	}

	public interface IEddMembersObserver : IObserver, IDisposedProperty
	{
		IEddMember[] Value { get; }
	}

	public interface IEddEmphasisProperty
	{
		bool Emphasis { get; set; }
		event EventHandler EmphasisChanged;
		IEddEmphasisObserver EmphasisObserver { get; set; }
	}

	public interface IEddEmphasisObserver : IObserver, IDisposedProperty
	{
		bool Value { get; }
	}

	public interface IEddLineColorProperty
	{
		Color LineColor { get; set; }
		event EventHandler LineColorChanged;
		IEddLineColorObserver LineColorObserver { get; set; }
	}

	public interface IEddLineColorObserver : IObserver, IDisposedProperty
	{
		Color Value { get; }
	}

	public interface IEddLineTypeProperty
	{
		/// <summary>
		/// IEddLineType gives a Kind and a DataIndex, and EddLineKind declares only Solid.
		/// </summary>
		IEddLineType LineType { get; set; }
		event EventHandler LineTypeChanged;
		IEddLineTypeObserver LineTypeObserver { get; set; }
	}

	public interface IEddLineTypeObserver : IObserver, IDisposedProperty
	{
		IEddLineType Value { get; }
	}

	public interface IEddAxisRefProperty
	{
		/// <summary>
		/// Holds a reference by EntityName and EntityType, not the axis entity itself, so reaching
		/// the axis needs a lookup by that reference.
		/// </summary>
		IEddEntityRef AxisRef { get; set; }
		event EventHandler AxisRefChanged;
		IEddAxisRefObserver AxisRefObserver { get; set; }
	}

	public interface IEddAxisRefObserver : IObserver, IDisposedProperty
	{
		IEddEntityRef Value { get; }
	}

	public interface IEddValidityProperty
	{
		bool Validity { get; set; }
		event EventHandler ValidityChanged;
		IEddValidityObserver ValidityObserver { get; set; }
	}

	public interface IEddValidityObserver : IObserver, IDisposedProperty
	{
		bool Value { get; }
	}

	public interface IEddHandlingProperty
	{
		/// <summary>
		/// EddHandlingFlags is a [Flags] enum, so its bits combine. Writeable | Compare is 0x10 |
		/// 0x1 = 0x11, and a test such as (Handling &amp; EddHandlingFlags.Writeable) != 0 reads
		/// one bit. eDDEntityHandling.Writeable is the same 0x10.
		/// </summary>
		EddHandlingFlags Handling { get; set; }
		event EventHandler HandlingChanged;
		IEddHandlingObserver HandlingObserver { get; set; }
	}

	public interface IEddHandlingObserver : IObserver, IDisposedProperty
	{
		EddHandlingFlags Value { get; }
	}

	public interface IEddImageLinkProperty
	{
		/// <summary>
		/// ImageLink is an entity reference, while ImagePath below holds an Image.
		/// </summary>
		IEddEntityRef ImageLink { get; set; }
		event EventHandler ImageLinkChanged;
		IEddImageLinkObserver ImageLinkObserver { get; set; }
	}

	public interface IEddImageLinkObserver : IObserver, IDisposedProperty
	{
		IEddEntityRef Value { get; }
	}

	public interface IEddImagePathProperty
	{
		/// <summary>
		/// Holds an Image, as does its observer's Value.
		/// </summary>
		Image ImagePath { get; set; }
		event EventHandler ImagePathChanged;
		IEddImagePathObserver ImagePathObserver { get; set; }
	}

	public interface IEddImagePathObserver : IObserver, IDisposedProperty
	{
		Image Value { get; }
	}

	public interface IEddImageParameterSelectedForVisibilityProperty
	{
		/// <summary>
		/// An array of entity references, unlike the string array ParameterSelectedForVisibility on
		/// IEddStaticTextMenuItem.
		/// </summary>
		IEddEntityRef[] ImageParameterSelectedForVisibility { get; set; }
		event EventHandler ImageParameterSelectedForVisibilityChanged;
		IEddImageParameterSelectedForVisibilityObserver ImageParameterSelectedForVisibilityObserver { get; set; }
	}

	public interface IEddImageParameterSelectedForVisibilityObserver : IObserver, IDisposedProperty
	{
		IEddEntityRef[] Value { get; }
	}

	public interface IEddLengthProperty
	{
		int Length { get; set; }
		event EventHandler LengthChanged;
		IEddLengthObserver LengthObserver { get; set; }
	}

	public interface IEddLengthObserver : IObserver, IDisposedProperty
	{
		int Value { get; }
	}

	public interface IEddMenuItemsProperty
	{
		/// <summary>
		/// Entries are told apart by MenuItemType, for example EntityMenu against Separator or
		/// ColumnBreak.
		/// </summary>
		IEddMenuItem[] MenuItems { get; set; }
		event EventHandler MenuItemsChanged;
		IEddMenuItemsObserver MenuItemsObserver { get; set; }
	}

	public interface IEddMenuItemsObserver : IObserver, IDisposedProperty
	{
		IEddMenuItem[] Value { get; }
	}

	public interface IEddParameterImageProperty
	{
		Image ParameterImage { get; set; }
		event EventHandler ParameterImageChanged;
		IEddParameterImageObserver ParameterImageObserver { get; set; }
	}

	public interface IEddParameterImageObserver : IObserver, IDisposedProperty
	{
		Image Value { get; }
	}

	public interface IEddGridVectorsProperty
	{
		/// <summary>
		/// Each IEddVector has a Label and IEddVectorItem items, each with a Value, a
		/// CanChangeValue flag and its IEddVariable.
		/// </summary>
		IEddVector[] Vectors { get; set; }
		event EventHandler VectorsChanged;
		IEddGridVectorsObserver VectorsObserver { get; set; }
	}

	public interface IEddGridVectorsObserver : IObserver, IDisposedProperty
	{
		IEddVector[] Value { get; }
	}

	public interface IEddMethodResultProperty
	{
		/// <summary>
		/// MethodResult keeps its text and post action in readonly fields, so a different result
		/// can only come as a new object set here.
		/// </summary>
		MethodResult MethodResult { get; set; }
		event EventHandler MethodResultChanged;
		IEddMethodResultObserver MethodResultObserver { get; set; }
	}

	public interface IEddMethodValueProperty
	{
		/// <summary>
		/// MethodValue declares no members, so this property carries only the object's identity and
		/// type.
		/// </summary>
		MethodValue MethodValue { get; set; }
		event EventHandler MethodValueChanged;
		IEddMethodValueObserver MethodValueObserver { get; set; }
	}
}
