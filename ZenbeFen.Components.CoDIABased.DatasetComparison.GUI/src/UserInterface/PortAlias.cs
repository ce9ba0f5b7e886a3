/*
 * Gathers the names of the ports used by the comparison GUI as string constants, so code can refer
 * to each port by one name instead of repeating the literal string.
 */
#pragma warning disable 1591

namespace ZenbeFen.Components.CoDIABased.DatasetComparison.GUI.UserInterface
{
	using System.Runtime.InteropServices;
	using CoDIA;
	using CoDIA.Infrastructure;
	using CoDIA.Infrastructure.AsynchronousExecution;
	using CoDIA.Infrastructure.DesignByContract;
	using CoDIA.Infrastructure.Logging;
	using CoDIA.Services;
	using CoDIA.Services.Application.DataAccess;
	using CoDIA.Services.Application.DataAccess.BaseSubscriptionService;
	using CoDIA.Services.Implementation.Clients.Application.DataAccess.BaseSubscriptionService;
	using CoDIA.Services.Implementation.Clients.Application.DataAccess.SnapshotService;
	using CoDIA.Services.Implementation.Clients.Infrastructure.DataAccess;
	using CoDIA.Services.Implementation.Clients.Infrastructure.FunctionExecution;
	using CoDIA.Services.Infrastructure.DataAccess.BaseSubscriptionService;
	using CoDIA.Services.Infrastructure.DataAccess.SnapshotService;
	using CoDIA.Services.Infrastructure.FunctionExecution;
	using CoDIA.Services.Infrastructure.NetworkOrdering;
	using ZenbeFen.Components.CoDIABased.DatasetComparison.GUI.StateMachine.MainStateMachine;
	using ZenbeFen.Components.CoDIABased.DatasetComparison.Service.DatasetDm;
	using ZenbeFen.Components.CoDIABased.DatasetComparison.GUI;

	/// <summary>
	/// With only const members the struct carries no instance data; the attribute fixes sequential
	/// layout with a size and packing of one byte.
	/// </summary>
	[StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 1, Pack = 1)]
	internal struct PortAlias
	{
		/// <summary>
		/// The constant's name differs from its value, which lacks the word Direct.
		/// </summary>
		public const string DM_DirectOnlineDataPort = "DM_OnlineDataPort";

		public const string DataAccessPort = "GuiDataPort";

		public const string MessagingPort = "MessagingPort";

		public const string FunctionExecutionPort = "FunctionExecutionPort";

		public const string BoDataset = "BoDatasetPort";
	}
}
