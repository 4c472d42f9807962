/*
 * Runs as a MEF-imported service runner that executes a series of Sage300Cre sync scripts in a
 * fixed order, awaiting each one before starting the next. Each step is gated by its own option
 * flag, so a missing configuration or options block skips that step instead of throwing. The order
 * is: AP invoice lines to GL transactions, AP invoice lines to job-cost CSV, insurance coverage
 * sets, insurance coverages, then subcontract commitments. The insurance and commitment scripts
 * share one account database context created at the start of the run.
 */
using System;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Threading.Tasks;
using PriviNia.Core;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Sage300Cre.ConfigModels;
using PriviNia.Partners.Sage300Cre.Models.FlatFile;
using PriviNia.Partners.Sage300Cre.Models.GlMessaging;
using PriviNia.Partners.Sage300Cre.Models.Timberline;
using PriviNia.Partners.Sage300Cre.SqlGenerators.ToSdb;
using PriviNia.Partners.Sage300Cre.SqlGenerators.ToSdb.Insurance;

namespace PriviNia.Partners.Sage300Cre
{
    /// <summary>Defines the <see cref="Sage300CreServiceSynchronizer" />.</summary>
    [ServiceRunner("Sage300Cre Service Synchronizer", typeof(Sage300CreServiceSyncConfig))]
    public class Sage300CreServiceSynchronizer : Synchronizer<Sage300CreServiceSyncConfig>
    {
        #region Constructors

        /// <summary>Initializes a new instance of the <see cref="Sage300CreServiceSynchronizer" /> class.</summary>
        /// <param name="serviceConfiguration">The serviceConfiguration<see cref="ServiceConfigurationBase" /></param>
        /// <param name="jobId">The jobId<see cref="Guid" /></param>
        [ImportingConstructor]
        public Sage300CreServiceSynchronizer(
          [Import("serviceConfiguration")] ServiceConfigurationBase serviceConfiguration, [Import("jobId")] Guid jobId)
          : base(serviceConfiguration, jobId)
        {
        }

        #endregion

        #region Methods

        /// <summary>The RunAsync.</summary>
        /// <returns>The <see cref="Task"/>.</returns>
        public override async Task RunAsync()
        {
            // Created once per run and passed to the three insurance and commitment scripts, so
            // they all use the same context instance; the two AP invoice-line scripts receive null
            // instead.
            var acDb = new AccountDbContext();
            var connectedContext = new Sage300CreContext();

            // Comparing to true treats a null Config, a null options object and a false Sync flag
            // the same way, so in each case this step is skipped.
            if (Config?.ConfApInvoiceLineToGlTransactionSyncOptions?.Sync == true)
            {
                var script = new ConfApInvoiceLineToGlTransaction(ServiceId, OrganizationId, Config?.ConfApInvoiceLineToGlTransactionSyncOptions, null);

                await ExecuteAsync(script);
            }



            if (Config?.ConformedApInvoiceLineToSdbGlProcessBatchSyncOptions?.Sync == true)
            {
                var jobCostScript = new ConfApInvoiceLineToSdbJobCostCsv(ServiceId, OrganizationId, Config?.ConformedApInvoiceLineToSdbGlProcessBatchSyncOptions, null);

                await ExecuteAsync(jobCostScript);
            }

            // The coverage-set and coverage flags are independent booleans on the same insurance
            // options, and both scripts receive the whole options object; when both flags are set,
            // coverage sets run before coverages.
            if (Config?.InsuranceSyncOptions?.VendorInsuranceCoverageSetSyncOptions == true)
            {
                var script = new ConformedVendorInsuranceCoverageSetsToSdb(ServiceId, OrganizationId, Config.InsuranceSyncOptions, acDb);

                await ExecuteAsync(script);
            }

            if (Config?.InsuranceSyncOptions?.VendorInsuranceCoverageSyncOptions == true)
            {
                var script = new ConformedVendorInsuranceCoveragesToSdb(ServiceId, OrganizationId, Config.InsuranceSyncOptions, acDb);

                await ExecuteAsync(script);
            }

            // The commitment script also takes the insurance options, and their CSharpScript is
            // passed to TryExecuteScriptAsync before ExecuteUpdateAsync runs the same script
            // object.
            if (Config?.CommitmentSyncOptions?.Sync == true)
            {
                var script = new ConfSubcontractToJcmMasterCommitmentTm(ServiceId, OrganizationId, Config.CommitmentSyncOptions, Config?.InsuranceSyncOptions, acDb);
                await TryExecuteScriptAsync(script, Config?.InsuranceSyncOptions?.CSharpScript);

                var result = await ExecuteUpdateAsync(script);
            }
        }

        #endregion
    }
}
