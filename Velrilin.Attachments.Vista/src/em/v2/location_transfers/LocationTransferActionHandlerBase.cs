/*
 * Base for location transfer action handlers built on FormBasedActionHandler: it supplies the main
 * "EMLocationTransfer" form and the "EMLocationTransferAttach" attachments form, and gives
 * subclasses GetCacheChanges to refresh the cache after an action. Both forms are loaded through
 * FormFactory inside the caller's transaction.
 */
using System.Collections.Generic;
using Velrilin.Attachments.Vista.ActionProcessor;
using System.Data;
using GnetLogger;
using Velrilin.Attachments.Vista.FormTooling;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ConfigModels;
using JObject=Newtonsoft.Json.Linq.JObject;

namespace Velrilin.Attachments.Vista.em.v2.location_transfers
{
    public abstract class LocationTransferActionHandlerBase<TSuccess> : FormBasedActionHandler<TSuccess>
        where TSuccess : class
    {

        protected LocationTransferActionHandlerBase(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext)
        {
        }

        protected override Form CreateForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<Form>("EMLocationTransfer", transaction);
        }
        
        /// <summary>
        /// Virtual so a subclass can supply another attachments form; it is loaded in the same
        /// transaction as the main form.
        /// </summary>
        protected virtual Form CreateAttachmentsForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<Form>("EMLocationTransferAttach", transaction);
        }


        /// <summary>
        /// Reads the transfer back and wraps it as one upsert for the location transfer cache
        /// endpoint. For id 42 the key is "LocationHistoryId/42". If no record is found, a warning
        /// is logged and an empty dictionary is returned, so callers get no cache change instead of
        /// null.
        /// </summary>
        protected Dictionary<string, List<CacheChange>> GetCacheChanges(int locationHistoryId)
        {
	        var reader = new DataReader(SystemConfig, Logger, new CacheWriterObjectConfig());
	        var record = reader.GetLocationTransfer(locationHistoryId);

            var cacheChanges = new Dictionary<string, List<CacheChange>>();
            if (record == null)
            {
                Logger.Warn($"Could not find vendor entry record for LocationHistoryId:{locationHistoryId}");
            }
            else
            {
                cacheChanges.Add("em/2/data/location_transfers", new List<CacheChange>(1)
                {
                    new CacheChange
                    {
                        Data = record,
                        Key = $"LocationHistoryId/{locationHistoryId}",
                        Operation = "upsert",
                    },
                });
            }

            return cacheChanges;
        }
    }
}
