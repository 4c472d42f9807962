/*
 * Looks up invoices for one company, vendor group, vendor and reference. It queries APTH, APHB and
 * APUI with the same parameters and returns their rows as invoices, unPostedInvoices and
 * unapprovedInvoices. The three queries run one after another on a single connection. The action
 * reports success whenever they complete, with empty lists when nothing matches.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using Newtonsoft.Json.Linq;
using GnetLogger;
using Velrilin.Attachments.Vista.ConfigModels;
using PriviNia.Core.SystemInterface;
using PriviNia.Core;

using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Core.InterfaceSystem;
using System.Data.SqlClient;
using System.Collections.Generic;

namespace Velrilin.Attachments.Vista.internal_api.v2.invoices.search
{
    public class Handler : Velrilin.Attachments.Vista.ActionProcessor.ActionHandlerBase
    {
        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext)
        {

        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            var jInputData = JObject.Parse(actionInstance.InputJson);
            // This one anonymous object supplies @Co, @VendorGroup, @Vendor and @APRef to all
            // three queries. APHB is matched on its Co column, while the other two tables use
            // APCo.
            var queryObject = new
            {
                Co = jInputData["Co"].Value<int>(),
                VendorGroup = jInputData["VendorGroup"].Value<int>(),
                Vendor = jInputData["Vendor"].Value<int>(),
                APRef = jInputData["APRef"].ToString(),
            };

            using (var connection = this.GetOpenConnection())
            {
                // WITH (NOLOCK) reads without taking shared locks, so rows from uncommitted
                // transactions may appear in the results.
                IEnumerable<dynamic> invoices = await connection.QueryAsync<dynamic>(@"SELECT * FROM APTH WITH (NOLOCK) WHERE APCo = @Co AND VendorGroup = @VendorGroup AND Vendor = @Vendor AND APRef = @APRef", queryObject);
                IEnumerable<dynamic> unPostedInvoices = await connection.QueryAsync<dynamic>(@"SELECT * FROM APHB WITH (NOLOCK) WHERE Co = @Co AND VendorGroup = @VendorGroup AND Vendor = @Vendor AND APRef = @APRef", queryObject);
                IEnumerable<dynamic> unapprovedInvoices = await connection.QueryAsync<dynamic>(@"SELECT * FROM APUI WITH (NOLOCK) WHERE APCo = @Co AND VendorGroup = @VendorGroup AND Vendor = @Vendor AND APRef = @APRef", queryObject);

                return QueuedActionHandlerOutcome.Successful(new { invoices, unPostedInvoices, unapprovedInvoices });

            }

        }
    }
}
