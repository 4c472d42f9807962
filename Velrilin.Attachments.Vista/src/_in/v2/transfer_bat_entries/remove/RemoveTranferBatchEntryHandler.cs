/*
 * Handles removal of transfer batch entries by passing INTB, the in/2/data/transfer_bat_entries
 * path and INTransfer to BatchEntryRemoveHandlerBase. It adds no behavior of its own.
 */
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ActionProcessor.BatchEntryOperations.v1;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Core.InterfaceSystem;
using Velrilin.Attachments.Vista._in.v2._Models;

namespace Velrilin.Attachments.Vista._in.v2.transfer_bat_entries.remove
{
	public class RemoveTranferBatchEntryHandler : BatchEntryRemoveHandlerBase
	{
		public RemoveTranferBatchEntryHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) 
			: base(systemConfig, logger, organizationContext, "INTB", "in/2/data/transfer_bat_entries", "INTransfer")
		{ }
	}
}
