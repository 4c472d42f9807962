/*
 * Handles a queued action that adds one daily payroll entry through the MBXML client and then
 * reads the stored row back from SQL. The input JSON is deserialized, adjusted for Canadian
 * installs and sent as a single partial request. An error status fails the action with the status
 * message. Otherwise the work date and line number from the response locate the new row, whose
 * idnum is returned as the result along with an upsert cache change built from the stored row.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using GnetLogger;
using Velrilin.Attachments.Sage100.ConfigModels;
using PriviNia.Core;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Sage100.Extensions;
using Velrilin.Attachments.Sage100.Mbxml;
using Velrilin.Attachments.Sage100.Mbxml.Requests;
using Velrilin.Attachments.Sage100.Mbxml.Responses;
using Newtonsoft.Json;
using Velrilin.Attachments.Sage100.pr._2.Models;
using Velrilin.Attachments.Sage100.VelrilinPlatform;
using Velrilin.Attachments.Sage100.SystemInterfaces.pr._2.DataAccess;
using Dapper;
using Newtonsoft.Json.Linq;
using AutoMapper;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.pr._2.daily_payrolls.add
{
    public class AddDailyPayrollActionHandler : ActionHandlerBase
    {
        private readonly Sage100SystemConfig _systemConfig;

        private readonly IMbxmlClient _mbxmlApiClient;

        private readonly ILogger _logger;

        public AddDailyPayrollActionHandler(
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
            var dailyPayroll = JsonConvert.DeserializeObject<DailyPayroll>(actionInstance.InputJson);

            // Certified is cleared for Canadian installs before the request is built, as in the
            // many-item handler, so no certified value is carried into it.
            if (_mbxmlApiClient.IsCanadianVersion())
            {
                dailyPayroll.Certified = null;
            }

            var request = DailyPayrollAddRq.GetPartialRequest(dailyPayroll);
            // Both the request and the response XML come back so that they can be logged together
            // when the status is an error.
            var (reqXml, rsXml) = _mbxmlApiClient.SubmitRequest(request);
            var status = new MbxmlStatus(rsXml);

            // A failed add returns the generic "Unexpected Error" code, with the status message as
            // the only error text, and makes no database read or cache change.
            if (status.IsError())
            {
                _logger.ErrorResponse(reqXml, rsXml);
                return QueuedActionHandlerOutcome.Failed(new ActionErrorResponseV1
                {
                    Code = "Unexpected Error",
                    Errors = new List<ActionError>()
                    {
                        new ActionError() {Text = status.StatusMessage}
                    }
                });
            }

            // The response identifies the new entry by work date plus line number, not by idnum,
            // so the idnum has to be looked up in the database.
            var (workDate, lineNum) = DailyPayrollAddRs.GetData(rsXml);

            using (SqlConnection conn = _systemConfig.GetOpenConnection())
            {
                var dailyPayrollJObj = DailyPayrollDataAccess.QueryByWorkDateAndLineId(workDate, lineNum, conn);
                // The cache upsert is built from the row as stored in the database, not from the
                // input JSON.
                var syncOperations = GetCacheChanges(actionInstance, dailyPayrollJObj, "upsert");
                return QueuedActionHandlerOutcome.Successful(
                    new
                    {
                        id = dailyPayrollJObj["idnum"]
                    }, syncOperations);
            }

        }
    }
}
