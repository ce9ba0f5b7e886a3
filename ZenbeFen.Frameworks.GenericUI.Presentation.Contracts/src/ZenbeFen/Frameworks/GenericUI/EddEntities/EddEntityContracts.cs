/*
 * Every entity gives its reference, name, type and access and takes an IDtmBridge through
 * Initialize. Methods and sources add Execute, Refresh, Enter and Leave. They also take on their
 * label, help, validity and the like by inheriting one property interface per value.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities.Properties;

// GenericUI EddEntities: the contracts of the EDD entities shown by the user interface (variables,
// methods, chart sources, edit displays); 001 holds their bases, 014 the entities.
namespace ZenbeFen.Frameworks.GenericUI.EddEntities
{
	public interface IEddEntity
	{
		IEddEntityRef EntityRef { get; }
		string EntityName { get; }
		EddEntityType EntityType { get; }
		EddAccessType GetAccessType();
		void Initialize(IDtmBridge dtmBridge);
		IDtmBridge GetDtmBridge();
	}

	public interface IEddVariable : IEddEntity
	{
		/// <summary>
		/// These members match those of IEddVariableObserver, except for its Ranges and WriteValue.
		/// </summary>
		string DisplayFormat { get; }
		string EditFormat { get; }
		string Unit { get; }
		IEddEnumItem[] EnumItems { get; }
		EddVariableHandling Handling { get; }
		IEddVariableValue VariableValue { get; }
	}

	public interface IEddMethod : IEddEntity, IEddLabelProperty, IEddHelpProperty, IEddValidityProperty,
		IEddHandlingProperty, IEddParameterImageProperty, IEddMethodResultProperty, IEddMethodValueProperty
	{
		/// <summary>
		/// Access is settable here, beside the read-only GetAccessType inherited from IEddEntity.
		/// </summary>
		EddAccessType Access { get; set; }
		void Execute();
		void Enter();
		void Leave();
	}

	public interface IEddSource : IEddEntity, IEddLabelProperty, IEddHelpProperty, IEddMembersProperty,
		IEddEmphasisProperty, IEddLineColorProperty, IEddLineTypeProperty, IEddAxisRefProperty, IEddValidityProperty
	{
		void Refresh();
		void Enter();
		void Leave();
	}

	public interface IEddEditDisplay : IEddEntity
	{
	}

	/// <summary>
	/// Has no members and, unlike the other contracts here, does not derive from IEddEntity.
	/// </summary>
	public interface IEddMethodModule
	{
	}
}
