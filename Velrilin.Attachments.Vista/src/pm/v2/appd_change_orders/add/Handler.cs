/*
 * Creates an AcoKey header record through HeaderFormDataHandler inside the supplied transaction.
 * It then reports the cached records that changed: the new header key, plus one PcoKey for each
 * distinct PCO that the entry's line items point to. An ActionErrorException passes its prepared
 * error response through unchanged. Any other exception becomes a bad-request result carrying the
 * exception message.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.Exceptions;
using Velrilin.Attachments.Vista.FormTooling;
using PriviNia.Core;
using System;
using System.Data;
using System.Threading.Tasks;
using GnetLogger;
using Velrilin.Attachments.Vista.pm.v2.appd_change_orders._Utils;
using Velrilin.Attachments.Vista.pm.v2.appd_change_orders._Models;
using Velrilin.Attachments.Vista.pm.v2.appd_change_orders._Form;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Models;
using System.Collections.Generic;
using System.Linq;

namespace Velrilin.Attachments.Vista.pm.v2.appd_change_orders.add
{
    public class Handler : FormBasedActionHandler<AcoKey>
    {
        /// <summary>
        /// One header handler instance serves both CreateForm and the add call.
        /// </summary>
        private readonly HeaderFormDataHandler _headerFormDataHandler;

        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext)
        {
            _headerFormDataHandler = new HeaderFormDataHandler(systemConfig, logger);
        }
        
        protected override async Task<FormResult<AcoKey, PriviNia.Core.SystemInterface.ActionErrorResponseV1>> HandleQueuedActionAsync(Form form, IDbTransaction transaction, JObject entryObject)
        {
            try
            {
                // Add runs before the related PCOs are collected, so a failure while reading
                // LineItems is raised after the header has been added in this transaction.
                AcoKey aco = _headerFormDataHandler.Add(form, transaction, entryObject);

                var cacheChanges = new SuccessResponseBuilder(SystemConfig, Logger).GetCacheChanges(aco, GetRelatedPcos(entryObject));
                return Success(aco, cacheChanges);
            }
            catch (ActionErrorException ex)
            {
                return Failed(ex.ErrorResponse);
            }
            catch (Exception ex)
            {
                // Any other exception becomes BadRequest with only its message. This includes an
                // InvalidCastException when LineItems is present but is not a JSON array.
                return BadRequest()
                    .WithError(ex.Message);
            }
        }

        protected override Form CreateForm(IDbTransaction transaction)
        {
            return _headerFormDataHandler.CreateForm(transaction);
        }

        /// <summary>
        /// Keeps only line items whose __LineItemType is "PCO_Related". An item with no type is
        /// skipped through the null-conditional. PMCo and Project come from the entry's top level,
        /// so duplicates are matched on PCO and PCOType alone. For example, lines (7, A), (7, A)
        /// and (7, B) give two keys. Returns an empty list when LineItems is absent.
        /// </summary>
        private IEnumerable<PcoKey> GetRelatedPcos(JObject entryObject)
        {
            var pcos = new List<PcoKey>();

            if (entryObject["LineItems"] != null)
            {
                foreach (var lineItem in (JArray)entryObject["LineItems"])
                {
                    if (lineItem["__LineItemType"]?.Value<string>() == "PCO_Related"
                        && !pcos.Where(p => p.PCO == lineItem["PCO"].Value<string>()
                             && p.PCOType == lineItem["PCOType"].Value<string>()).Any())
                    {
                        pcos.Add(new PcoKey() { PMCo = entryObject["PMCo"].Value<int>(),Project = entryObject["Project"].Value<string>(),
                            PCO = lineItem["PCO"].Value<string>(), PCOType = lineItem["PCOType"].Value<string>() });
                    }
                }
            }

            return pcos;
        }
    }
}
