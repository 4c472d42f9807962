/*
 * Maps a purchase order header row of the pchord table to an object through Table and Column
 * attributes, with each property naming its bracketed column. PurchaseOrderLines holds the order's
 * PurchaseOrderLineItem objects as a sequence with no column mapping, and each line's
 * PurchaseOrdertId has the same Guid? type as this Id. Most properties are plain settable values.
 * UserName and the four amounts at the end have only getters that return constants, so a
 * PurchaseOrder always reports "supervisor" and zero for them, whatever data it was filled from.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
    [Table("pchord")]
    public class PurchaseOrder
    {
        /// <summary>
        /// This is the only property here without a Column attribute. It stays null until assigned,
        /// and code that enumerates it has to treat null differently from an empty sequence.
        /// </summary>
        public IEnumerable<PurchaseOrderLineItem> PurchaseOrderLines { get; set; }

        [Column("[_idnum]")]
        public Guid? Id { get; set; }
        [Column("[recnum]")]
        public int? RecordNum { get; set; }
        [Column("[ordnum]")]
        public string OrderNumber { get; set; }
        [Column("[orddte]")]
        public DateTime? OrderDate { get; set; }
        // Sage Vendor Number
        [Column("[vndnum]")]
        public double VendorNumber { get; set; }
        [Column("[attion]")]
        public string Attention { get; set; }
        [Column("[odrdby]")]
        public double? OrderedBy { get; set; }
        // Project and Phase for the items found on this project
        [Column("[jobnum]")]
        public double? JobNumber { get; set; }
        [Column("[phsnum]")]
        public double? PhaseNumber { get; set; }
        // Heavy equipment maintenance
        [Column("[eqpmnt]")]
        public double? EquipmentNumber { get; set; }
        [Column("[dscrpt]")]
        public string Description { get; set; }
        [Column("[docnum]")]
        public string DocumentNumber { get; set; }
        /// <summary>
        /// DocumentSource, like Status, HotList and LockedEdit below, is a non-nullable short, so
        /// an order built without setting it holds 0 rather than null.
        /// </summary>
        [Column("[docsrc]")]
        public short DocumentSource { get; set; }
        // Tax Id specified where PO is ordered from (a 0 value = "N/A")
        [Column("[taxdst]")]
        public int? TaxDistrict { get; set; }
        [Column("[appdte]")]
        public DateTime? ApprovedDate { get; set; }
        [Column("[schdte]")]
        public DateTime? ScheduledDate { get;  set;}
        [Column("[deldte]")]
        public DateTime? DeliveredDate { get; set; }
        [Column("[delvia]")]
        public string DeliveredVia { get; set; }
        [Column("[ordtrm]")]
        public string Terms { get; set; }
        [Column("[ordtyp]")]
        public short? OrderType { get; set; }
        [Column("[status]")]
        public short Status { get; set; }
        // Billing address
        [Column("[addrs1]")]
        public string Address1 { get; set; }
        [Column("[addrs2]")]
        public string Address2 { get; set; }
        [Column("[ctynme]")]
        public string City { get; set; }
        [Column("[state_]")]
        public string State { get; set; }
        [Column("[zipcde]")]
        public string Zip { get; set; }
        [Column("[usrdf1]")]
        public string UserDefined1 { get; set; }
        [Column("[usrdf2]")]
        public string UserDefined2 { get; set; }
        /// <summary>
        /// The amounts from here through BalanceAmount are independent settable values, and none is
        /// computed from another in this class. For example, Total is not recalculated as SubTotal
        /// plus SalesTax when either of them changes.
        /// </summary>
        [Column("[rcvdte]")]
        public decimal ReceivedAmount { get; set; }
        [Column("[currnt]")]
        public decimal CurrentAmount { get; set; }
        [Column("[cancel]")]
        public decimal CanceledAmount { get; set; }
        [Column("[subttl]")]
        public decimal SubTotal { get; set; }
        [Column("[slstax]")]
        public decimal SalesTax { get; set; }
        [Column("[pchttl]")]
        public decimal Total { get; set; }
        [Column("[pchbal]")]
        public decimal BalanceAmount { get; set; }
        [Column("[entdte]")]
        public DateTime? EnteredDate { get; set; }
        // Literally the default value is "supervisor"
        [Column("[usrnme]")]
        public string UserName { get { return "supervisor"; } }
        [Column("[hotlst]")]
        public short HotList { get; set; }
        // Locked for Edit
        [Column("[lckedt]")]
        public short LockedEdit { get; set; }
        // For notes
        [Column("[ntetxt]")]
        public string Notes { get; set; }
        /// <summary>
        /// TaskNumber is a decimal? while the job, phase and equipment numbers above are double?,
        /// so assigning between them needs an explicit conversion.
        /// </summary>
        [Column("[tsknum]")]
        public decimal? TaskNumber { get; set; }
        [Column("[issdat]")]
        public DateTime? IsDate { get; set; }
        /// <summary>
        /// IsBatch is non-nullable, so an order built without it reads 0.
        /// </summary>
        [Column("[issbch]")]
        public double IsBatch { get; set; }
        /// <summary>
        /// There is no setter, so every read returns 0 and neither an object initializer nor a
        /// mapper can give this object another value.
        /// </summary>
        [Column("[gstamt]")]
        public decimal GstAmount
        {
            get
            {
                return 0M;
            }
        }
        [Column("[pstamt]")]
        public decimal PstAmount
        {
            get
            {
                return 0M;
            }
        }
        [Column("[hstamt]")]
        public decimal HstAmount
        {
            get
            {
                return 0M;
            }
        }
        [Column("[expcst]")]
        public decimal ExpectedCost
        {
            get
            {
                return 0M;
            }
        }
    }
}
