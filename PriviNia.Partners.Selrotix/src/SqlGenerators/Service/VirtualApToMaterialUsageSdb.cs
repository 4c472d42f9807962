/*
 * Defines how virtual AP invoice lines in the conformed database become Sdb MaterialUsage rows.
 * DefineObjectRelationship joins each invoice line to its cost center, cost code and model. From
 * those joins it takes the Sdb job, phase, job phase and material. Quantity, unit cost,
 * description and source id come from the line, and cost type comes from the sync options. Only
 * lines flagged IsVirtual whose model has ModelType 15 are mapped. Both constructors store the
 * job-cost options, whose PhaseCodeOptional and CostType settings shape the mapping.
 */
using System.Linq;
using System.Linq.Expressions;
using PriviNia.Core;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Selrotix.ConfigModels.ServiceSync;
using PriviNia.Partners.Selrotix.Models;
using SqlGenerator;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Service
{
  public class VirtualApToMaterialUsageSdb : ViewpointConformedToSdbRelationship<ApInvoiceLine, MaterialUsage>
  {
    /// <summary>
    /// Hides the base SyncOptions with the JobCostSyncOptions type, which is where
    /// DefineObjectRelationship reads PhaseCodeOptional and CostType.
    /// </summary>
    public new JobCostSyncOptions SyncOptions { get; }

    public VirtualApToMaterialUsageSdb(
      int serviceId,
      int organizationId,
      JobCostSyncOptions syncOptions,
      AccountDbContext conformedContext = null)
      : base(serviceId, organizationId, syncOptions, conformedContext)
    {
      this.SyncOptions = syncOptions;
    }

    public VirtualApToMaterialUsageSdb(
      ISqlGeneratorExecutionContext executionContext,
      ITableProvider tableProvider,
      AccountDbContext conformedContext,
      ViewpointContext sdbContext)
      : base(executionContext, tableProvider, conformedContext, sdbContext)
    {
      // The execution context's options are cast, so any other options type throws
      // InvalidCastException here.
      this.SyncOptions = (JobCostSyncOptions) executionContext.SyncOptions;
    }

    /// <summary>
    /// When PhaseCodeOptional is set, the cost code is left-joined, so lines without a cost code
    /// are kept and their phase fields find no match. Otherwise the inner join drops those lines.
    /// </summary>
    public override void DefineObjectRelationship()
    {
      //join table = cost center, conformed = invoice line
      var costCenterJoin = this.InnerJoin<CostCenter>().On(SourceTable, (center, line) => center.Id == line.CostCenter_Id);
      //join table = cost code, conformed = invoice line
      var costcode = (this.SyncOptions.PhaseCodeOptional) ? this.LeftJoin<CostCode>().On(this.SourceTable, (center, line) => center.Id == line.CostCode_Id) : this.InnerJoin<CostCode>().On(this.SourceTable, (center, line) => center.Id == line.CostCode_Id);
      //join table = mdl, conformed = invoice line
      var mdlJoin = this.InnerJoin<Model>().On(SourceTable, (mdl, line) => mdl.Id == line.Model_Id);
      //destination tables
      var jobTable = SdbTableFor<Job>(costCenterJoin);
      // Job phase and phase are both reached through the same cost-code join, so they share its
      // inner or left behaviour.
      var jobPhaseTable = SdbTableFor<JobPhase>(costcode);
      var phaseTable = SdbTableFor<Phase>(costcode);
      var materialTable = SdbTableFor<Material>(mdlJoin);
      
      DestinationField(m => m.MaterialId).From(materialTable, m => m.ServiceDbId);
      DestinationField(m => m.JobId).From(jobTable, j => j.ServiceDbId);
      DestinationField(m => m.PhaseId).From(phaseTable, p => p.ServiceDbId);
      DestinationField(m => m.JobPhaseId).From(jobPhaseTable, p => p.ServiceDbId);
      
      // Cost type is the same fixed option value for every row, not taken from the line.
      DestinationField(m => m.CostType).TransformsDirectlyTo(this.SyncOptions.CostType);
      DestinationField(m => m.Units).From(this.SourceTable, (l => l.QuantityOrdered));
      // Unit cost is derived per line; for example, ExtendedPrice 250 over QuantityOrdered 10
      // gives 25.
      DestinationField(m => m.UnitCost).From(this.SourceTable, (l => l.ExtendedPrice/l.QuantityOrdered));
      DestinationField(m => m.OriginalSourceServiceId).From(this.SourceTable, (m => m.OriginalSourceServiceId));
      DestinationField(m => m.Description).From(this.SourceTable, (m => m.Description));
      DestinationField(m => m.PhaseCode).From(costcode, (c => c.Number));
      
      SourceWhere(invoice => invoice.IsVirtual == true);
      // The filter applies to the model join, so lines whose model has any other ModelType produce
      // no row.
      Where(mdlJoin, m => (int)m.ModelType == 15);
    }
  }
}
