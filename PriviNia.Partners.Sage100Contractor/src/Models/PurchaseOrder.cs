/*
 * Defines the purchase order header and its line items as entity classes, with relationships
 * declared through Entity Framework data annotations. Both classes inherit the key, organization
 * and XML status/error fields from Sage100ContractorBase. Links to other records come in pairs: a
 * navigation property whose [ForeignKey] names an integer SdbId column, and an unmapped string
 * __…RefId tagged with the target type. An order holds its lines in PurchaseOrderLineItems, and
 * each line points back through PurchaseOrderSdbId and its PurchaseOrder navigation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Core;
using PriviNia.Core.Contracts;
using PriviNia.Core.ServiceDatabase;

namespace PriviNia.Partners.Sage100Contractor.Models
{
    public class PurchaseOrder : Sage100ContractorBase
    {
        public string ObjectID { get; set; }
        public string OrderNumber { get; set; }
        public DateTime? OrderDate { get; set; }
        public string Attention { get; set; }
        public double? OrderedBy { get; set; }
        public string Description { get; set; }
        public string DocumentNumber { get; set; }
        public short DocumentSource { get; set; }
        public DateTime? ApprovedDate { get; set; }
        public DateTime? ScheduledDate { get; set; }
        public DateTime? DeliveredDate { get; set; }
        public string DeliveredVia { get; set; }
        public string Terms { get; set; }
        public short? OrderType { get; set; }
        public PurchaseOrderStatus Status { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string UserDefined1 { get; set; }
        public string UserDefined2 { get; set; }
        public decimal ReceivedAmount { get; set; }
        public decimal CurrentAmount { get; set; }
        public decimal CanceledAmount { get; set; }
        public decimal SubTotal { get; set; }
        public decimal SalesTax { get; set; }
        public decimal Total { get; set; }
        public decimal BalanceAmount { get; set; }
        public DateTime? EnteredDate { get; set; }
        /// <summary>
        /// Get-only with no setter, so every instance returns the same fixed text and nothing
        /// assigned elsewhere can change it.
        /// </summary>
        public string UserName => "supervisor";

        public short HotList { get; set; }
        public short LockedEdit { get; set; }
        public string Notes { get; set; }
        public decimal? TaskNumber { get; set; }

        /// <summary>
        /// The [ForeignKey] on the navigation names the integer column that holds the related
        /// Vendor's key. Marking it virtual lets Entity Framework substitute a lazy-loading proxy.
        /// </summary>
        [ForeignKey("VendorSdbId")]
        public virtual Vendor Vendor { get; set; }

        /// <summary>
        /// Non-nullable, so Entity Framework treats the vendor relationship as required. The Job,
        /// JobPhase, Equipment and TaxDistrict keys below are nullable and therefore optional.
        /// </summary>
        public int VendorSdbId { get; set; }


        /// <summary>
        /// [NotMapped] keeps this string out of the table. It carries a text reference to a Vendor,
        /// separate from the numeric VendorSdbId, and the attribute records the entity type it
        /// points to.
        /// </summary>
        [NotMapped]
        [WeakForeignEntity(typeof(Vendor))]
        public string __VendorRefId { get; set; }

        [ForeignKey("JobSdbId")]
        public virtual Job Job { get; set; }

        public int? JobSdbId { get; set; }

        [NotMapped]
        [WeakForeignEntity(typeof(Job))]
        public string __JobRefId { get; set; }

        [ForeignKey("JobPhaseSdbId")]
        public virtual JobPhase JobPhase { get; set; }

        public int? JobPhaseSdbId { get; set; }

        [NotMapped]
        [WeakForeignEntity(typeof(JobPhase))]
        public string __JobPhaseRefId { get; set; }

        [ForeignKey("EquipmentSdbId")]
        public virtual Equipment Equipment { get; set; }

        public int? EquipmentSdbId { get; set; }

        [NotMapped]
        [WeakForeignEntity(typeof(Equipment))]
        public string __EquipmentRefId { get; set; }

        [ForeignKey("TaxDistrictSdbId")]
        public virtual TaxDistrict TaxDistrict { get; set; }

        public int? TaxDistrictSdbId { get; set; }

        [NotMapped]
        [WeakForeignEntity(typeof(TaxDistrict))]
        public string __TaxDistrictRefId { get; set; }

        /// <summary>
        /// Starts as an empty list, so a newly built order can take lines through Add without a
        /// null check. Each line's PurchaseOrderSdbId ties it back to this order.
        /// </summary>
        public virtual ICollection<PurchaseOrderLineItem> PurchaseOrderLineItems { get; set; } =
            new List<PurchaseOrderLineItem>();
    }

    public class PurchaseOrderLineItem : Sage100ContractorBase
    {
        public int LineNumber { get; set; }
        public double? PartNumber { get; set; }
        public string PartDescription { get; set; }
        public string AlphaPart { get; set; }
        public string UnitDecription { get; set; }
        public decimal Quantity { get; set; }
        public decimal Price { get; set; }
        public decimal Total { get; set; }
        public decimal ReceivedAmount { get; set; }
        public decimal CurrentAmount { get; set; }
        public string UserDefined1 { get; set; }
        public string Notes { get; set; }
        public decimal CanceledAmount { get; set; }

        [ForeignKey("CostCodeSdbId")]
        public virtual CostCode CostCode { get; set; }

        public int? CostCodeSdbId { get; set; }

        [NotMapped]
        [WeakForeignEntity(typeof(CostCode))]
        public string __CostCodeRefId { get; set; }

        [ForeignKey("CostTypeSdbId")]
        public virtual CostType CostType { get; set; }

        public int? CostTypeSdbId { get; set; }

        [NotMapped]
        [WeakForeignEntity(typeof(CostType))]
        public string __CostTypeRefId { get; set; }

        /// <summary>
        /// Here the key column is declared before its navigation. The mapping depends on the name
        /// given in [ForeignKey], not on declaration order.
        /// </summary>
        public int? LedgerAccountSdbId { get; set; }

        [ForeignKey("LedgerAccountSdbId")]
        public virtual LedgerAccount LedgerAccount { get; set; }

        /// <summary>
        /// The name follows the account rather than the LedgerAccount navigation. The attribute's
        /// type argument is what ties it to LedgerAccount; __SubAccountRefId below follows the same
        /// pattern.
        /// </summary>
        [NotMapped]
        [WeakForeignEntity(typeof(LedgerAccount))]
        public string __AccountRefId { get; set; }

        public int? LedgerSubaccountSdbId { get; set; }

        [ForeignKey("LedgerSubaccountSdbId")]
        public virtual LedgerSubaccount LedgerSubaccount { get; set; }

        [NotMapped]
        [WeakForeignEntity(typeof(LedgerSubaccount))]
        public string __SubAccountRefId { get; set; }

        /// <summary>
        /// Unlike the other navigations on the line item, this one is not virtual. Its key column
        /// is InventoryLocationSdbId rather than a name derived from the property.
        /// </summary>
        [ForeignKey("InventoryLocationSdbId")]
        public Location Location { get; set; }

        public int? InventoryLocationSdbId { get; set; }

        /// <summary>
        /// Here [ForeignKey] sits on the key and names the navigation, the reverse of the other
        /// pairs. Because the key is nullable, a line can exist without a parent order.
        /// </summary>
        [ForeignKey("PurchaseOrder")]
        public int? PurchaseOrderSdbId { get; set; }

        public PurchaseOrder PurchaseOrder { get; set; }

        /// <summary>
        /// A plain string with no mapping attribute. Nothing in these classes connects it to
        /// PurchaseOrderSdbId.
        /// </summary>
        public string ParentPurchaseOrderRef { get; set; }
    }
}
