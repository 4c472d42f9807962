/*
 * Describes one line of the sbcgln table: changes to budget hours, units and amount, plus optional
 * vendor, subcontract, cost code and cost type references. Each line points to its header through
 * the _idref Guid exposed as ChangeOrderId, and LineNumber numbers the lines under it.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
    [Table("sbcgln")]
    public class BudgetAndSubChangeDetail
    {
        [Column("_idnum")]
        public Nullable<Guid> Id { get; set; }
        [Column("_idref")]
        public Nullable<Guid> ChangeOrderId { get; set; }
        [Column("[recnum]")]
        public int? RecordNum { get; set; }
        [Column("linnum")]
        public int? LineNumber { get; set; }
        [Column("dscrpt")]
        public string Description { get; set; }
        /// <summary>
        /// All three change values are nullable and independent. A line can carry an hours change
        /// with no amount change, and nothing here keeps the three in step.
        /// </summary>
        [Column("chghrs")]
        public decimal? BudgetHoursChange { get; set; }
        [Column("chgunt")]
        public decimal? BudgetUnitsChange { get; set; }
        [Column("bdgprc")]
        public decimal? BudgetAmountChange { get; set; }
        [Column("vndnum")]
        public int? VendorNumber { get; set; }
        /// <summary>
        /// Subcontract and SubcontractLine hold the raw vndctc and ctclin numbers, and no related
        /// object is attached.
        /// </summary>
        [Column("vndctc")]
        public int? Subcontract { get; set; }
        [Column("ctclin")]
        public int? SubcontractLine { get; set; }
        [Column("chgnum")]
        public string ChangeNumber { get; set; }
        [Column("chgsts")]
        public int? Status { get; set; }
        [Column("chgdte")]
        public DateTime? Date { get; set; }
        [Column("cstcde")]
        public string CostCode { get; set; }
        [Column("csttyp")]
        public int? CostType { get; set; }
        [Column("usrdf1")]
        public string UserDefined1 { get; set; }
        [Column("ntetxt")]
        public string Notes { get; set; }

        public BudgetAndSubChangeDetail()
        {
        }
    }
}
