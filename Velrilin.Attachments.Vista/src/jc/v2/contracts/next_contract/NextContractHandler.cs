/*
 * Answers a request for the next contract code within a company. The company and an optional
 * like-filter are read from the "input" object, and ContractServices computes the result over one
 * open connection. The outcome then either reports not found or echoes the inputs together with
 * whether a match was found and the next code.
 */
using System.Threading;
using System.Threading.Tasks;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Core.InterfaceSystem;

#nullable enable

namespace Velrilin.Attachments.Vista.jc.v2.contracts.next_contract
{
    public class NextContractHandler : ActionHandlerBase
    {
        public NextContractHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext)
        { }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            var dataAsJObject = JObject.Parse(actionInstance.InputJson);

            // A missing "input" object or missing "JCCo" gives company 0; a missing filter stays
            // null and is passed on as is.
            var jCCo = dataAsJObject["input"]?["JCCo"]?.Value<int>() ?? 0;
            var contractLikeFilter = dataAsJObject["input"]?["ContractLikeFilter"]?.Value<string>();

            using (var con = GetOpenConnection())
            {
                // The connection stays open only for this awaited call and is disposed once the
                // outcome has been built.
                var response = await ContractServices.GetNextContractCodeAsync(jCCo, contractLikeFilter, con);

                // A null result becomes a failed outcome built by ActionFailed from these three
                // strings.
                if (response == null)
                    return ActionFailed(
                                        "No records for provided key found in Vista DB",
                                        "JCCo, ContractLikeFilter",
                                        "Not Found");

                return ActionSuccess(
                                     jCCo, contractLikeFilter, response);
            }
        }

        /// <summary>
        /// Wraps the result in a payload typed "counter_like" that echoes the company and filter
        /// beside Found and Next. The null argument means no cache changes are sent.
        /// </summary>
        private static QueuedActionHandlerOutcome ActionSuccess(
            int jCCo,
            string? contractLikeFilter,
            ContractServices.GetNextContractCodeResult queryResult)
        {
            return QueuedActionHandlerOutcome.Successful(
                                                         new
                                                         {
                                                             type = "counter_like",
                                                             result =
                                                                 new {jCCo = jCCo, contractLikeFilter, found = queryResult.Found, next = queryResult.Next}
                                                         },
                                                         null);
        }
    }
}
