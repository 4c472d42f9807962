/*
 * Builds equipment revenue transactions from AP invoice lines flagged as virtual. Each line is
 * inner-joined to its cost center, item and cost code, and those joins are used to reach the job,
 * job phase and equipment tables. Destination fields are filled from the line, those tables,
 * today's date and the job-cost sync options. Because the joins are inner joins, a line missing
 * any of the three links produces no transaction.
 */
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.SeltaZa.Models;
using System;
using PriviNia.Partners.SeltaZa.ConfigModels;
using CostCenter = PriviNia.Core.ConformedDbModels.CostCenter;


namespace PriviNia.Partners.SeltaZa.SqlGenerators.Service
{
    public class VirtualApInvoiceLinesToEquipmentRevenue : SeltaZaServiceRelationshipBase<ApInvoiceLine, EquipmentRevenueTransaction>
    {
        /// <summary>
        /// Keeps the options typed as JobCostServiceSyncOptions so that the GL credit and debit
        /// accounts can be read from them.
        /// </summary>
        public JobCostServiceSyncOptions SyncOptions { get; }
        public string CompanyCode { get; }


        public VirtualApInvoiceLinesToEquipmentRevenue(int serviceId, int organizationId, JobCostServiceSyncOptions options,string companyCode, PriviNia.Core.AccountDbContext confContext = null) : base(serviceId, organizationId, options, confContext)
        {
            this.SyncOptions = options;
            CompanyCode = companyCode;
        }

        public override void DefineObjectRelationship()
        {
            base.DefineObjectRelationship();
            var costCenter = base.InnerJoin<CostCenter>().On<ApInvoiceLine>(this.SourceTable, (center, line) => center.Id == line.CostCenter_Id);
            // Despite its name, apInvoice holds the Item join, which leads to the equipment table;
            // apInvoiceLine holds the CostCode join, which leads to the job phase table.
            var apInvoice = base.InnerJoin<Item>().On<ApInvoiceLine>(this.SourceTable, (center, line) => center.Id == line.Item_Id);
            var apInvoiceLine = base.InnerJoin<CostCode>().On<ApInvoiceLine>(this.SourceTable, (center, line) => center.Id == line.CostCode_Id);

            var jobOutput = SdbTableFor<Job>(costCenter);
            var jobPhaseOutput = SdbTableFor<JobPhase>(apInvoiceLine);
            var equipmentOutput = SdbTableFor<Equipment>(apInvoice);

            DestinationField(m => m.Description).From(this.SourceTable, m => m.Description);
            // Read once so that TransactionDate and BatchCode use the same day even if the mapping
            // runs across midnight.
            var today = DateTime.Today;
            DestinationField(m => m.TransactionDate).TransformsDirectlyTo(today);
            DestinationField(m => m.JobCode).From(jobOutput, j => j.Code);
            // Uses the cost code number when present and falls back to the job phase code when it
            // is null.
            DestinationField(m => m.JobPhaseCode).From(apInvoiceLine, jobPhaseOutput, (cc, jp) => (cc.Number ?? jp.Code));
            DestinationField(m => m.Amount).From(this.SourceTable, s => s.ExtendedPrice);
            // Gives a six-digit yyMMdd date with "-1" appended, so all lines mapped on one day
            // share a single batch.
            DestinationField(m => m.BatchCode).TransformsDirectlyTo(today.ToString("yyMMdd") + "-1");
            DestinationField(m => m.GlCreditAccount).TransformsDirectlyTo(this.SyncOptions.GlCreditAccount);
            DestinationField(m => m.GlDebitAccount).TransformsDirectlyTo(this.SyncOptions.GlDebitAccount);

            DestinationField(d => d.EquipmentCode).From(equipmentOutput, s => s.Code);
            DestinationField(d => d.Rate).TransformsDirectlyTo(Rate.D);
            // Limits the source to invoice lines whose IsVirtual is true; lines where it is false
            // or null are excluded.
            SourceWhere(invoice => invoice.IsVirtual == true);
        }
    }
}
