/*
 * Maps AP invoice lines into job cost transactions by declaring, for a SQL generator, where each
 * destination field comes from. DefineObjectRelationship joins each line to its cost center and
 * cost code, reaches the job and job phase through those joins, binds fields to source columns or
 * constants, and keeps only virtual lines.
 */
using PriviNia.Partners.SeltaZa.ConfigModels;
using CostCenter = PriviNia.Core.ConformedDbModels.CostCenter;
using PriviNia.Partners.SeltaZa.Models;
using PriviNia.Core;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.SeltaZa.RemoteDatabase;
using SqlGenerator.FieldRelationships.Joins;

using System;


namespace PriviNia.Partners.SeltaZa.SqlGenerators.Service
{
  public class VirtualApInvoiceLinesToJobCost : SeltaZaServiceRelationshipBase<ApInvoiceLine, JobCostTransaction>
  {
    public JobCostServiceSyncOptions SyncOptions { get; }

    public string CompanyCode { get; }

    public VirtualApInvoiceLinesToJobCost(
      int serviceId,
      int organizationId,
      JobCostServiceSyncOptions options,
      string companyCode,
      AccountDbContext confContext = null
    ) : base(serviceId, organizationId, options, confContext)
    {
      // Kept as the typed options so DefineObjectRelationship can read the GL credit and debit
      // accounts.
      this.SyncOptions = options;

      this.CompanyCode = companyCode;
    }

    public override void DefineObjectRelationship()
    {
      base.DefineObjectRelationship();
      TableJoinWithPredicate<CostCenter, ApInvoiceLine> costCenter = InnerJoin<CostCenter>()
        .On<ApInvoiceLine>(SourceTable, (center, line) => center.Id == line.CostCenter_Id);

      TableJoinWithPredicate<CostCode, ApInvoiceLine> costCode = InnerJoin<CostCode>()
        .On<ApInvoiceLine>(SourceTable, (center, line) => center.Id == line.CostCode_Id);

      SqlGenerator.ITable<Models.Job> job = SdbTableFor<Models.Job>(costCenter);
      SqlGenerator.ITable<Models.JobPhase> jobPhase = SdbTableFor<Models.JobPhase>(costCode);

      // "JournalDescription"
      DestinationField(m => m.Description)
        .From<ApInvoiceLine>(SourceTable, m => m.Description);

      // "JournalDate"
      DateTime today = DateTime.Today;

      // Today is read once, so the transaction date and the batch code always agree.
      DestinationField(m => m.TransactionDate)
        .TransformsDirectlyTo(today);

      // "Job"
      DestinationField(m => m.JobCode)
        .From(job, j => j.Code);

      // "Phase"
      DestinationField(m => m.JobPhaseCode)
        .From(costCode, jobPhase, (cc, jp) => cc.Number ?? jp.Code);

      // "Amount"
      DestinationField(m => m.Amount)
        .From<ApInvoiceLine>(SourceTable, s => s.ExtendedPrice);

      // "BatchCode"
      DestinationField(m => m.BatchCode)
        .TransformsDirectlyTo($"{today.ToString("yyMMdd")}-1");

      // "CreditAccount"
      DestinationField(m => m.GlCreditAccount)
        .TransformsDirectlyTo(this.SyncOptions.GlCreditAccount);

      // "DebitAccount"
      DestinationField(m => m.GlDebitAccount)
        .TransformsDirectlyTo(this.SyncOptions.GlDebitAccount);

      // "ReferenceNumber"
      DestinationField(d => d.ReferenceNumber)
        .From<ApInvoiceLine>(SourceTable, s => s.Id);

      // Comparing with true also excludes lines whose flag is null, if the column is nullable.
      SourceWhere(invoice => invoice.IsVirtual == true);
    }
  }
}
