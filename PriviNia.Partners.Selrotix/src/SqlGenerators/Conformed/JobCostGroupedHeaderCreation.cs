/*
 * Builds JobCosts header rows in batches from one organization's AP job cost detail rows,
 * repeating one SQL statement until it inserts nothing. Each header covers one combination of
 * organization, company, AP reference, vendor, job and subcontractor flag.
 * JobCostDetailToSubInvDirectCostLineItem joins details back to these headers.
 */
using GnetLogger;
using GnetLogger.Models;
using System;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
    public class JobCostGroupedHeaderCreation
    {
        private ViewpointContext Context { get; }
        private int OrganizationId { get; }
        private ILogger Log { get; }

        public JobCostGroupedHeaderCreation(ILogger logger, ViewpointContext context, int organizationId)
        {
            Log = logger;
            Context = context;
            OrganizationId = organizationId;
        }

        public async Task CreateJobCostFromDetailGrouping()
        {
            Log.Info("Creating Job Cost Headers");
            await ExecuteJobCostCreateCommand();
        }


        private async Task ExecuteJobCostCreateCommand()
        {
            int totalRows = 0;
            // Starts at 1 so the loop runs at least once.
            int rowsAffected = 1;
            var sqlConnection = Context.Database.Connection as SqlConnection;
            if (sqlConnection != null)
            {
                if (sqlConnection.State != System.Data.ConnectionState.Open) sqlConnection.Open();

                using (SqlCommand command = new SqlCommand(SqlStatement, sqlConnection))
                {
                    // The 360 seconds apply to each execution, not to the whole loop.
                    command.CommandTimeout = 360;
                    command.Parameters.AddWithValue("@OrganizationId", OrganizationId);
                    command.Parameters.AddWithValue("@JCTransType", "AP");
                    command.Parameters.AddWithValue("@Source", "AP Entry");
                    command.Parameters.AddWithValue("@BatchSize", 100);
                    // Set once, so every header created by this call shares the same CreatedUtc
                    // and ModifiedUtc.
                    command.Parameters.AddWithValue("@UtcNow", DateTime.UtcNow);

                    // Each pass inserts headers for up to 100 detail rows. Details whose key
                    // columns now match an inserted header drop out of the left join, and the loop
                    // stops on the first pass that inserts nothing. Example: passes inserting 12,
                    // 7 and 0 headers give totalRows 19.
                    while (rowsAffected > 0)
                    {
                        rowsAffected = await command.ExecuteNonQueryAsync();
                        totalRows += rowsAffected;
                    }

                    Log.Info($"Creating Job Cost headers complete {totalRows} records were created.");

                }
            }
        }

        private static string SqlStatement
        {
            get
            {
                // TOP picks detail rows, not groups, so one invoice's rows can span batches. The
                // header then takes its MAX values only from the rows in the batch that created
                // it. Rows of that invoice picked up later find the header and are skipped.
                return @"INSERT INTO JobCosts (OrganizationId,CreatedUtc,ModifiedUtc,Company,JobCode,VendorCode,APRef,PostedDate,ActualDate,Description,VendorSdbId,JobSdbId,IsSubcontractorInvoice) 
SELECT OrganizationId,
@UtcNow,
@UtcNow,
Company,
MAX(JobCode),
MAX(VendorCode),
APRef,
MAX(Mth),
MAX(ActualDate),
MAX(InvoiceDescription),
VendorSdbId,
JobSdbId,
IsSubcontractorInvoice
FROM (
SELECT TOP (@BatchSize)
details.OrganizationId,
details.Company,
details.JobCode,
details.VendorCode,
details.APRef,
details.Mth,
details.ActualDate,
details.InvoiceDescription,
details.VendorSdbId,
details.JobSdbId,
details.IsSubcontractorInvoice
FROM JobCostDetails details
LEFT JOIN JobCosts jobCost
ON jobCost.OrganizationId = details.OrganizationId
AND jobCost.Company = details.Company
AND jobCost.APRef = details.APRef
AND jobCost.JobSdbId = details.JobSdbId
AND jobCost.VendorSdbId = details.VendorSdbId
AND jobCost.IsSubcontractorInvoice = details.IsSubcontractorInvoice
WHERE 
details.OrganizationId = @OrganizationId 
AND details.JCTransType = @JCTransType
AND details.Source = @Source
AND details.VendorSdbId IS NOT NULL
AND jobCost.ServiceDbId IS NULL)
AS recordToInsert
GROUP BY OrganizationId, Company, APRef, VendorSdbId, JobSdbId, IsSubcontractorInvoice
OPTION(USE HINT('ENABLE_PARALLEL_PLAN_PREFERENCE'))
";
            }
        }
    }
}
