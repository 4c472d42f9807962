/*
 * Holds one budget line as a conformed record: amounts, units, hours and percent as nullable
 * decimals, plus nullable integer ids named for its cost code, cost type and project.
 */
namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a BudgetLineItem in your source ERP.
    /// </summary>
    public class BudgetLineItem : ConformedBase
    {
        /// <summary>
        /// Every value is decimal?, so an unset value stays null and is kept apart from a real
        /// zero.
        /// </summary>
        public decimal? ApprovedBudgetChanges { get; set; }
        public decimal? ApprovedBudgetUnitChanges { get; set; }
        public decimal? ApprovedCommitmentChanges { get; set; }
        public decimal? CommitmentInvoiced { get; set; }
        /// <summary>
        /// The ids are nullable too, so a line need not name a cost code, a cost type or a project.
        /// </summary>
        public int? CostCode_Id { get; set; }
        public int? CostType_Id { get; set; }
        public decimal? DirectCost { get; set; }
        public decimal? JobToDateActualUnits { get; set; }
        public decimal? JobToDateCost { get; set; }
        public decimal? JobToDateDollarsPaid { get; set; }
        public decimal? MonthToDateCost { get; set; }
        public decimal? MonthToDateDollarsPaid { get; set; }
        public decimal? MonthToDateUnits { get; set; }
        public decimal? OriginalCommitment { get; set; }
        public decimal? OriginalCost { get; set; }
        public decimal? OriginalHours { get; set; }
        public decimal? OriginalUnits { get; set; }
        public decimal? PercentComplete { get; set; }
        public int? Project_Id { get; set; }
        public decimal? RemainingCommittedtCost { get; set; }
        public decimal? RevisedBudget { get; set; }
        public decimal? RevisedCommitment { get; set; }
    }
}
