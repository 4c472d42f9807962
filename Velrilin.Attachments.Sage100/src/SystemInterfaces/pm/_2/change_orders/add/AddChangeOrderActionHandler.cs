/*
 * Handles a queued add of a change order. The action's input JSON is deserialized into a
 * ChangeOrder, validated as an add, turned into an MBXML add request and submitted through the
 * client. On success the new record number is read from the response and the full record is reread
 * with ChangeOrdersDataReader. The result carries the record's ids along with an upsert of that
 * record for the cache, while validation failures and MBXML error statuses end the action as
 * failed at that point.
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
using Velrilin.Attachments.Sage100.pm._2.Models;
using Velrilin.Attachments.Sage100.Extensions;
using Velrilin.Attachments.Sage100.Mbxml;
using Velrilin.Attachments.Sage100.Mbxml.Requests;
using Velrilin.Attachments.Sage100.Mbxml.Responses;
using Velrilin.Attachments.Sage100.SystemInterfaces.pm._2.change_orders._Validation;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.pm._2.change_orders.add
{
    public class AddChangeOrderActionHandler : ActionHandlerBase
    {
        private readonly Sage100SystemConfig _systemConfig;
        private readonly IMbxmlClient _mbxmlApiClient;
        private readonly ILogger _logger;

        public AddChangeOrderActionHandler(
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

            var validationOutput = ChangeOrderValidation.Validate(model, ChangeOrderValidation.ADD_ACTION, _systemConfig, _logger);
            var validationErrors = validationOutput.Validation;
            var changeOrder = validationOutput.ChangeOrder;

            // Returns before any request is built, so an invalid model is never submitted.
            if (validationErrors.Count > 0)
            {
                return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1
                {
                    Code = "Bad Request",
                    Errors = validationErrors
                });
            }

            var changeOrderRequestBase = ChangeOrderAddRq.GetPartialRequest(changeOrder);

            var (requestXml, responseXml) = _mbxmlApiClient.SubmitRequest(changeOrderRequestBase);
            var mbxmlStatus = new MbxmlStatus(responseXml);
            // An error status logs both the request XML and the response XML, and the MBXML status
            // message becomes the only error text.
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

            var recNum = ChangeOrderAddRs.GetData(responseXml);

            var reader = new ChangeOrdersDataReader(_systemConfig, _logger);
            // The reread supplies the joined record, including the idnum column used for ttid and
            // the cache entry.
            var data = reader.GetSage100Object(recNum);

            var cacheChanges = GetCacheChanges(actionInstance, data, "upsert");

            // ttid is the record's idnum column and idnum is the record number from the response;
            // the keys are kept as they are.
            return QueuedActionHandlerOutcome.Successful(new
            {
                ttid = data["idnum"],
                idnum = recNum
            }, cacheChanges);
        }
    }
}
