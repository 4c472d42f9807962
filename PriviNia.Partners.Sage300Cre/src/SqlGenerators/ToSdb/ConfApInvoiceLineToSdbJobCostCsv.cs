/*
 * Maps AP invoice lines into job cost CSV rows for the Sage 300 CRE database. Only lines flagged
 * as virtual are included. Each line is left-joined to its project, cost center and cost code, and
 * then to the matching SDB job and cost-code tables. Those joins supply the job ID and cost code.
 * Amounts and units come straight from the line, and the remaining columns are constants taken
 * from the sync options. Every mapped field is marked for change comparison.
 */
using PriviNia.Core;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Sage300Cre.Models.Timberline;
using SqlGenerator;
using PriviNia.Partners.Sage300Cre.Models.FlatFile;
using PriviNia.Partners.Sage300Cre.ConfigModels;

namespace PriviNia.Partners.Sage300Cre.SqlGenerators.ToSdb
{
    public class ConfApInvoiceLineToSdbJobCostCsv : ConformedToSdbRelationship<ApInvoiceLine, JobCostCsv>
    {
        /// <summary>
        /// Kept as the typed options so DefineObjectRelationship can read the default category and
        /// account codes.
        /// </summary>
        private JobCostCsvSyncOptions _jobCostCsvSyncOptions;
        public ConfApInvoiceLineToSdbJobCostCsv(int serviceId,
                                                                int organizationId,
                                                                JobCostCsvSyncOptions syncOptions,
                                                                AccountDbContext conformedContext = null)
            : base(serviceId,
                     organizationId,
                     syncOptions,
                     new Sage300CreContext(),
                     conformedContext)
        {
            _jobCostCsvSyncOptions = syncOptions;

        }

        public override void DefineObjectRelationship()
        {
            // Joins
            var projectJoin = LeftJoin<Project>().On<ApInvoiceLine>(SourceTable, (project, apInvoiceLine) => project.Id == apInvoiceLine.Project_Id);
            var sdbJob = SdbTableFor<JcmMasterJobTm>(projectJoin);

            var costCenterJoin = LeftJoin<CostCenter>().On<ApInvoiceLine>(SourceTable, (costCenter, apInvoiceLine) => costCenter.Id == apInvoiceLine.CostCenter_Id);
            var sdbJobByCostCenter = SdbTableFor<JcmMasterJobTm>(costCenterJoin);

            // The project's SDB job is preferred, and the cost center's job fills in when that is
            // null. For example, a line with no project but a cost center mapped to job 42 yields
            // JobId 42.
            SourceField(sdbJob, sdbJobByCostCenter, (pJob, ccJob) => (pJob.Id ?? ccJob.Id)).
                IsEqualTo(destTable => destTable.JobId).IsUsedInChangeCompare();

            // Lines whose IsVirtual is false or null are left out entirely.
            SourceWhere(apInvoice => apInvoice.IsVirtual == true);

            var costCodeJoin = LeftJoin<CostCode>().On<ApInvoiceLine>(SourceTable, (costCode, apInvoiceLine) => costCode.Id == apInvoiceLine.CostCode_Id);
            var sdbCostCodeTable = SdbTableFor<JcmMasterCostCodeTm>(costCodeJoin);
            // The cost code comes from the SDB cost-code row matched through the line's
            // CostCode_Id join.
            SourceField(sdbCostCodeTable, sdbCostCode => sdbCostCode.Cost_Code)
               .IsEqualTo(destTable => destTable.CostCode).IsUsedInChangeCompare();

            SourceField(apInvoiceLine => apInvoiceLine.ExtendedPrice)
               .IsEqualTo(destTable => destTable.Amount).IsUsedInChangeCompare();
            SourceField(apInvoiceLine => apInvoiceLine.UnitPrice)
               .IsEqualTo(destTable => destTable.UnitCost).IsUsedInChangeCompare();
            SourceField(apInvoiceLine => apInvoiceLine.QuantityOrdered)
               .IsEqualTo(destTable => destTable.Units).IsUsedInChangeCompare();

            // These columns get the same configured value on every row rather than a value taken
            // from the invoice line.
            DestinationField(d => d.Category, false).TransformsDirectlyTo(_jobCostCsvSyncOptions.DefaultCategoryCode).IsUsedInChangeCompare();
            DestinationField(d => d.CreditAccount, false).TransformsDirectlyTo(_jobCostCsvSyncOptions.DefaultCreditAccount).IsUsedInChangeCompare();
            DestinationField(d => d.DebitAccount, false).TransformsDirectlyTo(_jobCostCsvSyncOptions.DefaultDebitAccount).IsUsedInChangeCompare();

            // Every row is written with record type "DC" and Download set to true.
            DestinationField(d => d.RecordId, false).TransformsDirectlyTo("DC").IsUsedInChangeCompare();
            DestinationField(d => d.Download, false).TransformsDirectlyTo(true).IsUsedInChangeCompare();
        }
    }
}
