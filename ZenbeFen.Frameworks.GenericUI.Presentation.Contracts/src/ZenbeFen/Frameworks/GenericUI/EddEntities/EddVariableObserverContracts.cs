using System;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Observers;

// The observers that feed a variable entity (014's EddVariable) and run a method entity (014's EddMethod),
// written from their users; the DTM bridge's observer manager creates them over the DTM's data.
namespace ZenbeFen.Frameworks.GenericUI.EddEntities.Properties
{
	/// <summary>
	/// The data of one EDD variable: its value and type, unit, formats, enumeration, ranges and handling.
	/// <see cref="IObserver.ValueChanged"/> tells a change of any of them; <see cref="WriteValue"/> hands an
	/// accepted value back to the DTM's data.
	/// </summary>
	public interface IEddVariableObserver : IObserver, IDisposedProperty
	{
		IEddVariableValue Value { get; }
		string Unit { get; }
		string DisplayFormat { get; }
		string EditFormat { get; }
		IEddEnumItem[] EnumItems { get; }
		IEddRangeInterval[] Ranges { get; }
		EddVariableHandling Handling { get; }

		/// <summary>Writes the value; false when the DTM's data refused it.</summary>
		bool WriteValue(IEddVariableValue value);
	}

	/// <summary>Runs an EDD method in the DTM; its result comes through the method's result observer.</summary>
	public interface IEddMethodExecutionObserver : IObserver, IDisposedProperty
	{
		void Execute();
	}
}

namespace ZenbeFen.Frameworks.GenericUI.EddEntities.Properties
{
	/// <summary>The EDD style of a menu (WINDOW, DIALOG, PAGE, GROUP, MENU, TABLE ...; empty: none given).</summary>
	public interface IEddStyleObserver : IObserver, IDisposedProperty
	{
		string Value { get; }
	}
}
