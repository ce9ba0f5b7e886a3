/*
 * IDtmInfo exposes each piece of DTM state as a getter paired with a plain EventHandler event. The
 * events carry no value, so a handler reads the matching property again. The enums list the states
 * those getters return.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;

// GenericUI DtmDataTypes: the state of the DTM shown by the user interface (user, data source, connection,
// dataset, diagnosis); 001 holds the classes.
namespace ZenbeFen.Frameworks.GenericUI.DtmDataTypes
{
	/// <summary>
	/// Empty has value 0, so it is the default of an unset DtmUserRole.
	/// </summary>
	public enum DtmUserRole
	{
		Empty,
		UNKNOWN,
		View,
		Operator,
		hand_held,
		OemRole,
	}

	public enum DtmConnectionState
	{
		NotConnected,
	}

	public enum DtmDatasetState
	{
		NotAvailable,
	}

	public enum DtmDataSourceType
	{
		None,
		Device,
	}

	public enum DtmDataSourceState
	{
		Offline,
		Online,
		Editable,
	}

	public enum DeviceDiagnosisStatus
	{
		Gray,
	}

	public interface IDtmUserInfo : IComparable
	{
		DtmUserRole UserRole { get; }
		string UserName { get; }
		bool IsOemUser { get; }
	}

	public interface IDtmDataSourceInfo : IComparable
	{
		DtmDataSourceType DataSourceType { get; }
		DtmDataSourceState DataSourceState { get; }
	}

	public interface IDtmInfo
	{
		IDtmUserInfo User { get; }
		event EventHandler UserChanged;
		IDtmDataSourceInfo DataSource { get; }
		event EventHandler DataSourceChanged;
		DeviceDiagnosisStatus DiagnosisStatus { get; }
		event EventHandler DiagnosisStatusChanged;
		DtmConnectionState ConnectionState { get; }
		/// <summary>
		/// The connection state is the only state here with a method that sets it, and it has two
		/// events, ConnectionStateUpdate and ConnectionStateChanged.
		/// </summary>
		void UpdateConnectionState(DtmConnectionState value);
		event EventHandler ConnectionStateUpdate;
		event EventHandler ConnectionStateChanged;
		DtmDatasetState DatasetState { get; }
		event EventHandler DatasetStateChanged;
		bool DirectChangesOnDevice { get; }
		event EventHandler DirectChangesOnDeviceChanged;
		event EventHandler CommunicationProgress;
		event EventHandler ProgressBarSettingsChanged;
		/// <summary>
		/// ProgressBarSettings goes with ProgressBarSettingsChanged, while CommunicationProgress
		/// has no matching property.
		/// </summary>
		GuiBarProgressItemSettings ProgressBarSettings { get; }
		string GetLanguageId { get; }
	}
}
