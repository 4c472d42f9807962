/*
 * Handles a queued batch of daily payroll additions. Each entry under "items" becomes one partial
 * MBXML request, and all of them go out together through SubmitMany. A root-level error fails the
 * whole action. Otherwise each response is recorded either as a per-request failure or as a valid
 * status, and the work dates and line numbers of the valid ones drive a single database query.
 * Each returned row is matched back to its request to record a success with its idnum, and cache
 * upserts are attached only when the input's postCacheChanges flag is true.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Velrilin.Core.InterfaceSystem;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage100.ConfigModels;
using Velrilin.Attachments.Sage100.Extensions;
using Velrilin.Attachments.Sage100.Mbxml;
using Velrilin.Attachments.Sage100.Mbxml.Requests;
using Velrilin.Attachments.Sage100.Mbxml.Responses;
using Velrilin.Attachments.Sage100.pr._2.Models;
using Velrilin.Attachments.Sage100.VelrilinPlatform;
using Velrilin.Attachments.Sage100.SystemInterfaces.pr._2.DataAccess;
using System.Data.SqlClient;
using System.Linq;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.pr._2.daily_payrolls.add_many
{
    public class AddManyHandler : ActionHandlerBase
    {
        private readonly Sage100SystemConfig _systemConfig;

        private readonly IMbxmlClient _mbxmlApiClient;

        private readonly ILogger _logger;

        public AddManyHandler(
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
            ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            var jObjInput = JObject.Parse(actionInstance.InputJson);
            var isCanadian = _mbxmlApiClient.IsCanadianVersion();

            // The input must carry an items array of nested entries; each entry's Data holds the
            // daily payroll to add.
            var dailyPayrolls = jObjInput["items"].ToObject<IEnumerable<NestedDailyPayroll>>();

            // Canadian versions of Sage 100 don't use the <Certified> tag
            if (isCanadian) 
            {
                // Select is deferred, so Certified is cleared on each item as the ToList below
                // enumerates it, just before that item's request is built; because the same
                // objects are returned, the change is carried into the request.
                dailyPayrolls = dailyPayrolls.Select(i => {
                    i.Data.Certified = null;
                    return i;
                });
            }

            // A missing postCacheChanges property gives false, so cache changes are posted only
            // when the input asks for them.
            var postCacheChanges = jObjInput["postCacheChanges"]?.Value<bool>() ?? default;
            var requestsCollection = dailyPayrolls.Select(i =>
            {
                return DailyPayrollAddRq.GetPartialRequest(i.Data);
            }).ToList();

            var addManyHandlerResponse = new ActionManyHandlerResponse();
            var (reqXml, rsRootXml, responsesCollection) = _mbxmlApiClient.SubmitMany(requestsCollection);
            // The raw response is kept beside its status because matching later needs the
            // response's ObjectRef WorkDate as well as the status LineID.
            var validResponseStatuses = new List<(MbxmlStatus Status, System.Xml.Linq.XElement Response)>();

            var rootStatus = new MbxmlStatus(rsRootXml);
            // A root-level error fails the entire action, with no per-item successes or failures
            // recorded.
            if (rootStatus.IsError())
            {
                _logger.Error("Error at root level");
                _logger.ErrorResponse(reqXml, rsRootXml);
                return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1
                {
                    Code = "Unexpected Error",
                    Errors = new List<ActionError>()
                    {
                        new ActionError() {Text = rootStatus.StatusMessage}
                    }
                });
            }

            // Each failed response is recorded against its RequestId, so the caller sees which
            // item failed while the rest still proceed.
            foreach (var rs in responsesCollection)
            {
                var status = new MbxmlStatus(rs);

                if (status.IsError())
                {
                    addManyHandlerResponse.AddFailure(status.RequestId, new ActionErrorResponseV1()
                    {
                        Code = "Unexpected Error",
                        Errors = new List<ActionError>()
                        {
                            new ActionError() {Text = status.StatusMessage}
                        }
                    });

                    _logger.Error($"Error at index {status.RequestId}");
                    _logger.ErrorResponse(reqXml, rs);
                    continue;
                }
                else
                {
                    // The responses we need to get data off of are the ones that are valid
                    // Put them into a collection we'll use to run another query at the end of this method
                    validResponseStatuses.Add((status, rs));
                }
            }

            // The same error filter is applied again, so work dates and line numbers come only
            // from successful responses; for example, three requests where the second fails give
            // two (work date, line) pairs.
            var (workDates, lineNums) = DailyPayrollAddRs.GetDataMany(responsesCollection.Where(r =>
            {
                return !new MbxmlStatus(r).IsError();
            }));

            using (SqlConnection conn = _systemConfig.GetOpenConnection())
            {
                // One query fetches the rows for all successful pairs, rather than one query per
                // item.
                var dailyPayrollJObjs = DailyPayrollDataAccess.QueryByWorkDateAndLineId(workDates, lineNums, conn);
                // Dates are compared on their date part only, with the response WorkDate parsed
                // under the invariant culture, so a time component on either side doesn't block a
                // match.
                foreach(var obj in dailyPayrollJObjs)
                {
                    // Each stored row is matched back to its request by work date and line
                    // number, as line numbers start again on each work date. A row that matches
                    // no successful status, or more than one, cannot be attributed to a single
                    // request and is logged and skipped.
                    var matchingStatuses = validResponseStatuses.Where(e => e.Status.LineID == obj["line_num"].Value<long>()
                        && System.DateTime.Parse(e.Response.Element("ObjectRef").Element("WorkDate").Value, System.Globalization.CultureInfo.InvariantCulture).Date == obj["date"].Value<System.DateTime>().Date).ToList();
                    if (matchingStatuses.Count != 1)
                    {
                        _logger.Error($"Could not match line {obj["line_num"]} to a single request");
                        continue;
                    }
                    // The matched status's RequestId puts the success in the same slot as its
                    // request, so results line up with the input order whatever order the rows
                    // arrive in.
                    var requestIndex = matchingStatuses[0].Status.RequestId;
                    addManyHandlerResponse.AddSuccess(requestIndex, new
                    {
                        id = obj["idnum"]
                    }, "");
                }

                // The cache upserts cover every row the query returned, including any that were
                // skipped above as unmatched.
                if (postCacheChanges)
                {
                    var syncOperations = GetCacheChanges(actionInstance, dailyPayrollJObjs, "upsert");
                    return QueuedActionHandlerOutcome.Successful(addManyHandlerResponse, syncOperations);
                }

                return QueuedActionHandlerOutcome.Successful(addManyHandlerResponse);
            }
        }
    }
}
