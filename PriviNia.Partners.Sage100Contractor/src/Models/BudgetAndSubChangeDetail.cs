/*
 * Entity for one budget or subcontract detail line of a change order, holding hour, unit and
 * amount changes. The subcontract, subcontract line, cost code and cost type each appear three
 * ways: the raw value from the source, a nullable integer key with its navigation object, and a
 * NotMapped string reference tagged with WeakForeignEntity. The parent change order is linked
 * through SdbChangeOrderId, alongside the string ChangeOrderId and ParentChangeOrderRef.
 */
using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Core.Contracts;

namespace PriviNia.Partners.Sage100Contractor.Models
{
    public class BudgetAndSubChangeDetail : Sage100ContractorBase
    {

        public string ChangeOrderId { get; set; }
        
        public  int? ObjectRef { get; set; }
        public int? LineNumber { get; set; }
        public string Description { get; set; }        

        public decimal? BudgetHoursChange { get; set; }
        public decimal? BudgetUnitsChange { get; set; }
        public decimal? BudgetAmountChange { get; set; }

        public int? VendorNumber { get; set; }
        public int? SubcontractLine { get; set; }

        public int? Subcontract { get; set; }
      
        [ForeignKey("SubcontractSbdId")]
        public virtual PriviNia.Partners.Sage100Contractor.Models.Subcontract SubcontractObj { get; set; }
        public int? SubcontractSbdId { get; set; }

        /// <summary>
        /// NotMapped keeps this string out of the database columns, and nothing in this class keeps
        /// it in step with SubcontractSbdId.
        /// </summary>
        [NotMapped]
        [WeakForeignEntity(typeof(Subcontract), "Id")]
        public string __SubcontractRefId { get; set; }

        /// <summary>
        /// SubcontractLine holds the raw line number; this navigation and SubcontractLineSdbId
        /// carry the stored line item.
        /// </summary>
        [ForeignKey("SubcontractLineSdbId")]
        public virtual PriviNia.Partners.Sage100Contractor.Models.SubcontractLineItem SubcontractLineObj { get; set; }
        public int? SubcontractLineSdbId { get; set; }


        [NotMapped]
        [WeakForeignEntity(typeof(SubcontractLineItem), "Id")]
        public string __SubcontractLineRefId { get; set; }


        public string ChangeNumber { get; set; }
        public int? Status { get; set; }

        public System.DateTime? Date { get; set; }
        public string CostCode { get; set; }


        [ForeignKey("CostCodeSdbId")]
        public virtual PriviNia.Partners.Sage100Contractor.Models.CostCode CostCodeObj { get; set; }
        public int? CostCodeSdbId { get; set; }

        [NotMapped]
        [WeakForeignEntity(typeof(CostCode), "Id")]
        public string __CostCodeRefId { get; set; }

        public int? CostType { get; set; }

        [ForeignKey("CostTypeSdbId")]
        public virtual PriviNia.Partners.Sage100Contractor.Models.CostType CostTypeObj { get; set; }
        public int? CostTypeSdbId { get; set; }

        [NotMapped]
        [WeakForeignEntity(typeof(CostType), "Id")]
        public string __CostTypeRefId { get; set; }
        public string UserDefined1 { get; set; }
        public string Notes { get; set; }

        [ForeignKey("SdbChangeOrderId")]
        public ChangeOrder ChangeOrder { get; set; }
        public int? SdbChangeOrderId { get; set; }

        public string ParentChangeOrderRef { get; set; }
        

    }
}
