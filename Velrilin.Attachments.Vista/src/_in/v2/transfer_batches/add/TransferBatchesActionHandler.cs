/*
 * Adds transfer batches by giving BatchAddHandlerBase the source "IN Trnsfr " with its trailing
 * space, INTB and the in/2/data/transfer_batches path, which is also the cache path the post
 * handler updates.
 */
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using Velrilin.Core.InterfaceSystem;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using PriviNia.Core;

namespace Velrilin.Attachments.Vista._in.v2.transfer_batches.add
{
	public class TransferBatchesActionHandler : BatchAddHandlerBase
	{
		public TransferBatchesActionHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) 
			: base(systemConfig, logger, organizationContext, "IN Trnsfr ", "INTB", "in/2/data/transfer_batches")
		{}
	}
}
