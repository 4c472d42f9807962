/*
 * Handles a queued modification of an existing change order along the same path as the add
 * handler. Validation runs as a change, which fills a blank number, status or description from the
 * stored record before the approved-date rule is checked. The filled model becomes an MBXML modify
 * request. After a successful submit, the record number from the modify response is used to reread
 * the record, and the outcome returns its ids and an upsert of the refreshed record for the cache.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Core.InterfaceSystem;
using Velrilin.Attachments.Sage100.ConfigModels;
using Velrilin.Attachments.Sage100.Extensions;
using Velrilin.Attachments.Sage100.Mbxml;
using Velrilin.Attachments.Sage100.Mbxml.Requests;
using Velrilin.Attachments.Sage100.Mbxml.Responses;
using Velrilin.Attachments.Sage100.pm._2.Models;
using Velrilin.Attachments.Sage100.SystemInterfaces.pm._2.change_orders._Validation;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.pm._2.change_orders.change
{
    public class ChangeChangeOrderActionHandler : ActionHandlerBase
    {
        private readonly Sage100SystemConfig _systemConfig;
        private readonly IMbxmlClient _mbxmlApiClient;
        private readonly ILogger _logger;

        public ChangeChangeOrderActionHandler(
            ILogger logger,
            IOrganizationContext organizationContext,
            Sage100SystemConfig systemConfig,
            IMbxmlClient mbxmlApiClient)

            : base(logger, organizationContext, systemConfig)
        {
            _systemConfig = systemConfig;
            _mbxmlApiClient = mbxmlApiClient;
            _logger = logger;
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(
            ActionInstance actionInstance,
            CancellationToken cancellationToken)
        {
            var model = JsonConvert.DeserializeObject<ChangeOrder>(actionInstance.InputJson);

            using var connection = _systemConfig.GetOpenConnection();

            // The model returned by validation is used from here on instead of the deserialized
            // one, because its blanks may have been filled from the stored record.
            var validationOutput = ChangeOrderValidation.Validate(model, ChangeOrderValidation.CHANGE_ACTION, _systemConfig, _logger);
            var validationErrors = validationOutput.Validation;
            var changeOrder = validationOutput.ChangeOrder;
            
            if (validationErrors.Count > 0)
            {
                return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1
                {
                    Code = "Bad Request",
                    Errors = validationErrors
                });
            }

            var changeOrderRequestBase = ChangeOrderModRq.GetPartialRequest(changeOrder);

            var (requestXml, responseXml) = _mbxmlApiClient.SubmitRequest(changeOrderRequestBase);
            var mbxmlStatus = new MbxmlStatus(responseXml);
            // On an MBXML error both XML documents are logged and the status message becomes the
            // failure text, and no cache change is returned.
            if (mbxmlStatus.IsError())
            {
                _logger.ErrorResponse(requestXml, responseXml);
                return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1
                {
                    Code = "Unexpected Error",
                    Errors = new List<ActionError>
                    {
                        new ActionError
                        {
                            Text = mbxmlStatus.StatusMessage
                        }
                    }
                });
            }

            var recNum = ChangeOrderModRs.GetData(responseXml);

            var reader = new ChangeOrdersDataReader(_systemConfig, _logger);
            // Rereading after the modify makes the upserted cache entry reflect the stored record
            // rather than the submitted model.
            var data = reader.GetSage100Object(recNum);

            var cacheChanges = GetCacheChanges(actionInstance, data, "upsert");

            // The output has the same shape as the add handler's: ttid comes from the idnum column
            // and idnum from the response's record number.
            return QueuedActionHandlerOutcome.Successful(new
            {
                ttid = data["idnum"],
                idnum = recNum
            }, cacheChanges);
        }
    }
}
