/*
 * Maps one row of the pcorln table, a single purchase order line, to an object through Table and
 * Column attributes. PurchaseOrdertId has the same Guid? type as PurchaseOrder.Id, and the
 * header's PurchaseOrderLines sequence holds objects of this type. The received, current and
 * canceled amounts and the three tax subject fields have only getters returning fixed values, so
 * every line reports 0.00 and empty strings for them.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
    [Table("pcorln")]
    public class PurchaseOrderLineItem
    {
        [Column("[_idnum]")]
        public Guid? Id { get; set; }
        [Column("[_idref]")]
        public Guid? PurchaseOrdertId { get; set; }
        [Column("[recnum]")]
        public int? RecordNum { get; set; }
        /// <summary>
        /// LineNumber is a non-nullable int, so a line built without it reads 0, unlike the
        /// nullable Id and RecordNum.
        /// </summary>
        [Column("[linnum]")]
        public int LineNumber { get; set; }
        [Column("[prtnum]")]
        public double? PartNumber { get; set; }
        [Column("[prtdsc]")]
        public string PartDescription { get; set; }
        [Column("[alpnum]")]
        public string AlphaPart { get; set; }
        [Column("[untdsc]")]
        public string UnitDecription { get; set; }
        [Column("[linqty]")]
        public decimal Quantity { get; set; }
        [Column("[linprc]")]
        public decimal Price { get; set; }
        /// <summary>
        /// Total is stored as assigned and is not derived from Quantity and Price. A line with
        /// Quantity 2 and Price 5.00 still holds 0 here unless Total is set.
        /// </summary>
        [Column("[extttl]")]
        public decimal Total { get; set; }
        [Column("[rcvdte]")]
        public decimal ReceivedAmount
        {
            get
            {
                return 0.00M;
            }
        }
        [Column("[currnt]")]
        public decimal CurrentAmount
        {
            get
            {
                return 0.00M;
            }
        }
        [Column("[cancel]")]
        public decimal CanceledAmount
        {
            get
            {
                return 0.00M;
            }
        }
        // Taxes
        [Column("[gstsbj]")]
        public string GstSubject
        {
            get
            {
                return "";
            }
        }
        [Column("[pstsbj]")]
        public string PstSubject
        {
            get
            {
                return "";
            }
        }
        [Column("[hstsbj]")]
        public string HstSubject
        {
            get
            {
                return "";
            }
        }
        // Cost Codes
        [Column("[cstcde]")]
        public decimal? CostCode { get; set; }
        [Column("[csttyp]")]
        public short? CostType { get; set; }
        // Inventory Location
        [Column("[invloc]")]
        public int? InventoryLocation { get; set; }

        /// <summary>
        /// Both ledger fields are double?, so they stay null when not assigned.
        /// </summary>
        [Column("[lgract]")]
        public double? LedgerAccount { get; set; }
        [Column("[subact]")]
        public double? LedgerSubAccount { get; set; }
        [Column("[usrdf1]")]
        public string UserDefined1 { get; set; }
        [Column("[ntetxt]")]
        public string Notes { get; set; }
    }
}
