/*
 * Runs one sync job for this job's organisation, reading each step's settings from Config. An
 * optional first block, gated by a config flag, copies the PaControlFiles rows of organisation 45
 * from a source database into a destination database, all inside one destination transaction. The
 * config-gated sync steps follow in a fixed order: AP invoice headers, then AP invoice lines,
 * pre-time cards, scale tickets, customers and vendors. Each step is built from ServiceId,
 * OrganizationId and its options, then passed to the base class's execute helpers. Only the
 * customer and vendor steps are caught and logged, so a failure anywhere earlier ends the job with
 * an exception.
 */
using System;
using System.ComponentModel.Composition;
using System.Data.SqlClient;
using System.Threading.Tasks;
using PriviNia.Core;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Partners.SeltaZa.ConfigModels;
using PriviNia.Partners.SeltaZa.Models;
using PriviNia.Partners.SeltaZa.SqlGenerators.Service;
using Task = System.Threading.Tasks.Task;

namespace PriviNia.Partners.SeltaZa
{
    [ServiceRunner("SeltaZa Service Synchronizer", typeof(SeltaZaServiceSyncConfig))]
    public class SeltaZaServiceSynchronizer : Synchronizer<SeltaZaServiceSyncConfig>
    {
        /// <summary>
        /// MEF supplies the service configuration and job id by the contract names
        /// "serviceConfiguration" and "jobId", and the constructor hands both to the base class.
        /// </summary>
        [ImportingConstructor]
        public SeltaZaServiceSynchronizer([Import("serviceConfiguration")] ServiceConfigurationBase serviceConfiguration, [Import("jobId")] Guid jobId) : base(serviceConfiguration, jobId) { }

        public override async Task RunAsync()
        {
            if (Config.DebugLoadTranDatesForValrato)
            {
                var sourceConnectionString = "Data Source=sdb-source.example;Integrated Security=False;User ID=readonly_user;Password=" + Config.DebugReaderPassword + ";Encrypt=False;ApplicationIntent=ReadOnly;Initial Catalog=DexterAndChaneySpectrumSdb;";
                var destinationConnectionString = "Data Source=sdb-target.example;User ID=app_user;Password=<DB_PASSWORD>;Initial Catalog=DexterAndChaneySpectrumSdb";

                using (var sourceConnection = new SqlConnection(sourceConnectionString))
                {
                    using (var destinationConnection = new SqlConnection(destinationConnectionString))
                    {
                        // The select runs on its own source connection, so its open reader does
                        // not block the destination commands that run while it streams.
                        var selectCommand = new SqlCommand("SELECT * FROM [dbo].[PaControlFiles] WHERE OrganizationId = 45", sourceConnection);

                        sourceConnection.Open();
                        destinationConnection.Open();

                        // The delete, both updates and the bulk copy all enlist in this
                        // transaction, so nothing shows until Commit. If a step throws first,
                        // disposing the connection rolls the work back.
                        var transaction = destinationConnection.BeginTransaction();

                        var deleteOrgIdParameter = new SqlParameter
                        {
                            ParameterName = "@OrgId",
                            Value = OrganizationId
                        };
                        // Emptying this job's organisation first makes its id hold only the rows
                        // moved aside next, which the closing CASE update relies on.
                        new SqlCommand("DELETE FROM [dbo].[PaControlFiles] WHERE OrganizationId = @OrgId", destinationConnection, transaction) { Parameters = { deleteOrgIdParameter } }.ExecuteNonQuery();

                        // Rows already held by organisation 45 are moved aside to this job's now empty
                        // organisation, so that after the copy only the copied rows carry 45.
                        new SqlCommand("UPDATE [dbo].[PaControlFiles] SET OrganizationId = @OrgId WHERE OrganizationId = 45", destinationConnection, transaction) { Parameters = { new SqlParameter { ParameterName = "@OrgId", Value = OrganizationId } } }.ExecuteNonQuery();

                        var reader = selectCommand.ExecuteReader();

                        // With no column mappings, SqlBulkCopy maps columns by ordinal, so the
                        // source table's column order must match the destination's.
                        using (var bulkCopy = new SqlBulkCopy(destinationConnection, SqlBulkCopyOptions.Default, transaction))
                        {
                            // Rows go to the server in batches of 1000. For example, 2500 rows are
                            // sent as 1000, 1000 and 500, and all of them stay inside the outer
                            // transaction.
                            bulkCopy.BatchSize = 1000;
                            bulkCopy.NotifyAfter = 1000;
                            bulkCopy.DestinationTableName = "[dbo].[PaControlFiles]";
                            bulkCopy.WriteToServer(reader);
                        }

                        // Worked case with OrganizationId 7: the destination holds A (7) and B
                        // (45), and the source holds C (45). The delete drops A, and the first
                        // update sets B to 7. The copy then adds C as 45, and the CASE update ends
                        // with C at 7 and B at 45.
                        var updateOrgIdParameter = new SqlParameter
                        {
                            ParameterName = "@OrgId",
                            Value = OrganizationId
                        };
                        // Rows copied from the source keep OrganizationId 45, so this remaps them
                        // to this job's organisation after the bulk copy, and in the same statement
                        // returns the rows moved aside earlier to organisation 45.
                        new SqlCommand("UPDATE [dbo].[PaControlFiles] SET OrganizationId = CASE WHEN OrganizationId = 45 THEN @OrgId ELSE 45 END FROM [dbo].[PaControlFiles] WHERE OrganizationId = 45 OR OrganizationId = @OrgId", destinationConnection, transaction) { Parameters = { updateOrgIdParameter } }.ExecuteNonQuery();

                        transaction.Commit();
                    }
                }
            }

            // A missing options block yields null, and the ?? false turns that into a skipped
            // step.
            if (Config.ApInvoiceCsvImportSyncOptions?.Sync ?? false)
            {
                var apInvoiceSync = new ConformedApInvoiceToSpectrumApInvoiceHeader(ServiceId, OrganizationId, Config.ApInvoiceCsvImportSyncOptions);

                // The header's script runs before its insert, and headers are inserted before
                // lines.
                await TryExecuteScriptAsync(apInvoiceSync, Config.ApInvoiceCsvImportSyncOptions.CSharpScript);

                await ExecuteInsertAsync(apInvoiceSync);

                // The line step reuses the same options object but takes its script from
                // LineItemCSharpScript.
                var apInvoiceLineSync = new ConformedApInvoiceLineToSpectrumApInvoiceDetail(ServiceId, OrganizationId, Config.ApInvoiceCsvImportSyncOptions);
                await TryExecuteScriptAsync(apInvoiceLineSync, Config.ApInvoiceCsvImportSyncOptions.LineItemCSharpScript);
                await ExecuteInsertAsync(apInvoiceLineSync);
            }

            if (Config.PretimeCardCsvImportOptions?.Sync ?? false)
            {
                var preTimeCardSync = new ConformedTimeEntryToSpectrumPreTimeCardImport(ServiceId, OrganizationId, Config.PretimeCardCsvImportOptions);

                await ExecuteAsync(preTimeCardSync);
            }

            if (Config.ScaleTicketCsvSyncOptions?.Sync ?? false)
            {
                var scaleTicketSync = new ConformedScaleTicketToScaleTicketSdb(ServiceId, OrganizationId, Config.ScaleTicketCsvSyncOptions);

                await ExecuteAsync(scaleTicketSync);
            }

            // Customers and vendors share one try, so a customer failure also skips the vendor
            // step.
            try
            {
                if (Config.CustomerSyncOptions?.Sync ?? false)
                {
                    await ExecuteAsync(new ConformedCustomerToSdbCustomer(ServiceId, OrganizationId, Config.CustomerSyncOptions));
                }

                if (Config.VendorSyncOptions?.Sync ?? false)
                {
                    await ExecuteAsync(new ConformedVendorsToSdbVendors(ServiceId, OrganizationId, Config.VendorSyncOptions));
                }
            }
            catch (Exception ex)
            {
                // The exception is logged with the job id and organisation and then swallowed, so
                // RunAsync still returns normally.
                Log.Error($"Error occured during SeltaZa Service Sync for Org: {OrganizationId}.", ex, new GnetLogger.Models.LogContext { jobid = JobId.ToString(), OrganizationId = OrganizationId });
            }
        }
    }
}
