/*
 * Pairs each field of a conformed JobRequisition with its partner-side Models.JobRequisition
 * property for the SeltaZa service relationship base. The constructor only forwards its arguments,
 * and the override registers nineteen pairs through the base's fluent calls, each flagged with
 * IsUsedInChangeCompare.
 */
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using System.Data.SqlClient;
using PriviNia.Core;

namespace PriviNia.Partners.SeltaZa.SqlGenerators.Service
{
    /// <summary>
    /// The source type comes from the core conformed models, and the target is the SeltaZa
    /// Models.JobRequisition, whose property names use underscores.
    /// </summary>
    public class ConformedJobRequisitionToJobRequisitionSdb : SeltaZaServiceRelationshipBase<JobRequisition, Models.JobRequisition>
    {
        /// <summary>
        /// Keeps no state of its own: all four arguments go straight to the base, and confContext
        /// is null when a caller leaves it out.
        /// </summary>
        public ConformedJobRequisitionToJobRequisitionSdb(int serviceId, int organizationId, SyncOptions options, AccountDbContext confContext = null) : base(serviceId, organizationId, options, confContext)
        {
        }

        /// <summary>
        /// This override does not call base.DefineObjectRelationship, so only the pairs below are
        /// registered here.
        /// </summary>
        public override void DefineObjectRelationship()
        {
            // In each chain, the first lambda picks the conformed property and the second picks
            // the partner property it equals. Some names differ, such as Cost with Standard_Cost.
            this.SourceField(a => a.Status).IsEqualTo(b => b.Status).IsUsedInChangeCompare();
            this.SourceField(a => a.SpecialInstructions).IsEqualTo(b => b.Special_Instructions).IsUsedInChangeCompare();
            this.SourceField(a => a.Reason).IsEqualTo(b => b.Reason).IsUsedInChangeCompare();
            this.SourceField(a => a.ShippingQuantity).IsEqualTo(b => b.Ship_Quantity).IsUsedInChangeCompare();
            this.SourceField(a => a.TransactionQuantity).IsEqualTo(b => b.Transaction_Quantity).IsUsedInChangeCompare();
            this.SourceField(a => a.Cost).IsEqualTo(b => b.Standard_Cost).IsUsedInChangeCompare();
            this.SourceField(a => a.ItemCode).IsEqualTo(b => b.Item_Code).IsUsedInChangeCompare();
            this.SourceField(a => a.ItemCategory).IsEqualTo(b => b.Item_Category).IsUsedInChangeCompare();
            this.SourceField(a => a.TransactionDate).IsEqualTo(b => b.Transaction_Date).IsUsedInChangeCompare();
            this.SourceField(a => a.ShippingDate).IsEqualTo(b => b.Ship_Date).IsUsedInChangeCompare();
            this.SourceField(a => a.BatchCode).IsEqualTo(b => b.Batch_Code).IsUsedInChangeCompare();
            this.SourceField(a => a.Location).IsEqualTo(b => b.Warehouse).IsUsedInChangeCompare();
            this.SourceField(a => a.FromLocation).IsEqualTo(b => b.From_Warehouse).IsUsedInChangeCompare();
            this.SourceField(a => a.MarkupPercent).IsEqualTo(b => b.Markup_Percent).IsUsedInChangeCompare();
            this.SourceField(a => a.Department).IsEqualTo(b => b.GL_Department).IsUsedInChangeCompare();
            this.SourceField(a => a.GlAccount).IsEqualTo(b => b.GL_Debit_Account).IsUsedInChangeCompare();
            this.SourceField(a => a.JobNumber).IsEqualTo(b => b.Job_Number).IsUsedInChangeCompare();
            this.SourceField(a => a.PhaseCode).IsEqualTo(b => b.Phase_Code).IsUsedInChangeCompare();
            this.SourceField(a => a.CostType).IsEqualTo(b => b.Cost_Type).IsUsedInChangeCompare();
        }
    }
}
