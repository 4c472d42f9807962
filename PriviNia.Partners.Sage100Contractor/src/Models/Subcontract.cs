/*
 * Defines a subcontract header and its line items as entity classes whose links use Entity
 * Framework data annotations, on top of the key and XML status/error fields of
 * Sage100ContractorBase. Each link pairs a navigation property with an integer SdbId column and,
 * for most targets, an unmapped string __…RefId. A subcontract holds its lines in
 * SubcontractLineItems, and each line points back through SubcontractSdbId.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.InteropServices.ComTypes;
using PriviNia.Core;
using PriviNia.Core.Contracts;

namespace PriviNia.Partners.Sage100Contractor.Models
{
    public class Subcontract : Sage100ContractorBase
    {
        public string ObjectID { get; set; }
        public string SubcontractNumber { get; set; }

        public string Description { get; set; }

        public string UserDefined1 { get; set; }

        public string UserDefined2 { get; set; }

        public SubcontractStatus Status { get; set; }

        public short? ContractType { get; set; }

        public decimal Retention { get; set; }

        public decimal BidBond { get; set; }

        public decimal PerformanceBond { get; set; }

        public DateTime? ApprovalDate { get; set; }

        public DateTime? ContractDate { get; set; }

        public DateTime? ScheduledStartDate { get; set; }

        public DateTime? ScheduledFinishDate { get; set; }

        public DateTime? ActualStartDate { get; set; }

        public DateTime? CompleteDate { get; set; }

        public DateTime? ActualFinishDate { get; set; }

        public short Hotlist { get; set; }

        public short HoldPayment { get; set; }

        public short LockedEdit { get; set; }

        public DateTime? EnteredDate { get; set; }

        /// <summary>
        /// These totals are stored exactly as given. No code here derives NewSubcontractTotal from
        /// OriginalSubcontractTotal and ChangesTotal, or RemainingTotal from InvoicedTotal.
        /// </summary>
        public decimal OriginalSubcontractTotal { get; set; }

        public decimal ChangesTotal { get; set; }

        public decimal NewSubcontractTotal { get; set; }

        public decimal TaxTotal { get; set; }

        public decimal InvoicedTotal { get; set; }

        public decimal RemainingTotal { get; set; }

        public string Notes { get; set; }
        #region Foreign data references 
        /// <summary>
        /// Division is an optional link with no matching __DivisionRefId string, unlike the other
        /// links on this class.
        /// </summary>
        [ForeignKey("DivisionSdbId")]
        public virtual Division Division { get; set; }

        public int? DivisionSdbId { get; set; }

        [ForeignKey("VendorSdbId")]
        public virtual Vendor Vendor { get; set; }

        /// <summary>
        /// Non-nullable, so the vendor relationship is required.
        /// </summary>
        public int VendorSdbId { get; set; }

        [NotMapped]
        [WeakForeignEntity(typeof(Vendor))]
        public string __VendorRefId { get; set; }

        [ForeignKey("JobSdbId")]
        public virtual Job Job { get; set; }

        /// <summary>
        /// Job and JobPhase keys are non-nullable here, which makes both links required for a
        /// subcontract. On PurchaseOrder the same two keys are nullable.
        /// </summary>
        public int JobSdbId { get; set; }

        [NotMapped]
        [WeakForeignEntity(typeof(Job))]
        public string __JobRefId { get; set; }

        [ForeignKey("JobPhaseSdbId")]
        public virtual JobPhase JobPhase { get; set; }

        public int JobPhaseSdbId { get; set; }

        [NotMapped]
        [WeakForeignEntity(typeof(JobPhase))]
        public string __JobPhaseRefId { get; set; }

        [ForeignKey("TaxDistrictSdbId")]
        public virtual TaxDistrict TaxDistrict { get; set; }

        public int? TaxDistrictSdbId { get; set; }

        [NotMapped]
        [WeakForeignEntity(typeof(TaxDistrict))]
        public string __TaxDistrictRefId { get; set; }

        /// <summary>
        /// Starts as an empty list, so lines can be added to a new subcontract without a null
        /// check.
        /// </summary>
        public virtual ICollection<SubcontractLineItem> SubcontractLineItems { get; set; } =
            new List<SubcontractLineItem>();
        #endregion
    }

    public class SubcontractLineItem : Sage100ContractorBase
    {
        public int LineNumber { get; set; }

        public string Description { get; set; }

        public decimal OriginalSubcontractAmount { get; set; }

        public decimal Changes { get; set; }

        public decimal NewSubcontractAmount { get; set; }

        public decimal BilledAmount { get; set; }

        public decimal RemainingAmount { get; set; }

        public string UserDefined1 { get; set; }

        public string Notes { get; set; }

        #region Foreign Data References
        /// <summary>
        /// CostCode and CostType on subcontract lines are not virtual, unlike the matching
        /// navigations on purchase order lines.
        /// </summary>
        [ForeignKey("CostCodeSdbId")]
        public CostCode CostCode { get; set; }

        public int? CostCodeSdbId { get; set; }

        [NotMapped]
        [WeakForeignEntity(typeof(CostCode))]
        public string __CostCodeRefId { get; set; }

        [ForeignKey("CostTypeSdbId")]
        public CostType CostType { get; set; }

        public int? CostTypeSdbId { get; set; }

        [NotMapped]
        [WeakForeignEntity(typeof(CostType))]
        public string __CostTypeRefId { get; set; }

        /// <summary>
        /// [ForeignKey] on the key names the navigation. Because the key is nullable, a line can
        /// exist without a parent subcontract.
        /// </summary>
        [ForeignKey("Subcontract")]
        public int? SubcontractSdbId { get; set; }

        public Subcontract Subcontract { get; set; }

        /// <summary>
        /// A plain string with no mapping attribute. Nothing here links it to SubcontractSdbId.
        /// </summary>
        public string ParentSubcontractRef { get; set; }
        #endregion
    }
}
