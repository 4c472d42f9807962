/*
 * Maps rows of the tkfprt table to a part record: identifiers, descriptions, costing and stock
 * quantities, warranty and flag values, plus insert and update audit fields. Most numeric and date
 * properties are non-nullable, so a new instance starts with 0 or DateTime.MinValue rather than
 * null.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
    /// <summary>
    /// This is the one table name in these models written with square brackets.
    /// </summary>
    [Table("[tkfprt]")]
    public class Part
    {
        [Column("[_idnum]")]
        public Guid Id { get; set; }
        /// <summary>
        /// PartNum, PartClass and LaborPartNum are Int64, while other models use int for
        /// recnum-like columns, so copying a value into one of those needs an explicit narrowing
        /// conversion that can overflow.
        /// </summary>
        [Column("[recnum]")]
        public Int64 PartNum { get; set; }
        [Column("[prtnme]")]
        public string Description { get; set; }
        [Column("[prtunt]")]
        public string Unit { get; set; }
        [Column("[binnum]")]
        public string BinNum { get; set; }
        [Column("[alpnum]")]
        public string AlphaPartNum { get; set; }
        [Column("[msdsnm]")]
        public string MSDSNum { get; set; }
        [Column("[mannme]")]
        public string Manufacturer { get; set; }
        [Column("[mannum]")]
        public string ManufPartNum { get; set; }
        [Column("[usrdf1]")]
        public string UserDef1 { get; set; }
        [Column("[usrdf2]")]
        public string UserDef2 { get; set; }
        /// <summary>
        /// CostCode and Task are nullable decimals here, whereas CostType is a non-nullable int.
        /// </summary>
        [Column("[cstcde]")]
        public decimal? CostCode { get; set; }
        [Column("[csttyp]")]
        public int CostType { get; set; }
        [Column("[prttsk]")]
        public decimal? Task { get; set; }
        [Column("[prtcls]")]
        public Int64 PartClass { get; set; }
        [Column("[dftloc]")]
        public int? DefaultLocation { get; set; }
        [Column("[lstupd]")]
        public DateTime LastUpdated { get; set; }
        [Column("[reordr]")]
        public decimal ReorderQuantity { get; set; }
        [Column("[minord]")]
        public decimal MinimumOrderQty { get; set; }
        [Column("[pkgqty]")]
        public decimal PackageQuantity { get; set; }
        [Column("[prtwgt]")]
        public decimal UnitWeight { get; set; }
        [Column("[avgcst]")]
        public decimal AverageCost { get; set; }
        [Column("[prtcst]")]
        public decimal DefaultCost { get; set; }
        [Column("[labunt]")]
        public decimal Quantity { get; set; }
        [Column("[prtbil]")]
        public decimal BillingAmount { get; set; }
        [Column("[qtyohn]")]
        public decimal QuantityonHand { get; set; }
        /// <summary>
        /// StockItem, SerializedItem, ServiceEquipmentItem, RequiredfromInv and SubjecttoPST are
        /// plain ints rather than bools, and the class does not define which values mean yes.
        /// </summary>
        [Column("[stkitm]")]
        public int StockItem { get; set; }
        [Column("[serinv]")]
        public int SerializedItem { get; set; }
        [Column("[mrkupr]")]
        public decimal MarkupPercent { get; set; }
        [Column("[labnum]")]
        public Int64 LaborPartNum { get; set; }
        [Column("[ntetxt]")]
        public string Notes { get; set; }
        [Column("[prtspc]")]
        public string SpecFile { get; set; }
        [Column("[imgfle]")]
        public string ImageFile { get; set; }
        [Column("[srvprt]")]
        public int ServiceEquipmentItem { get; set; }
        /// <summary>
        /// Int16 caps this at 32767, so no larger duration fits in this property.
        /// </summary>
        [Column("[oemdur]")]
        public Int16 OEMWarrantyDuration { get; set; }
        [Column("[reqivt]")]
        public int RequiredfromInv { get; set; }
        [Column("[sbjpst]")]
        public int SubjecttoPST { get; set; }
        /// <summary>
        /// In these audit fields the timestamps are non-nullable DateTime and the user names are
        /// strings; nothing in the class fills them in automatically.
        /// </summary>
        [Column("[insdte]")]
        public DateTime InsertedTimestamp { get; set; }
        [Column("[insusr]")]
        public string InsertedByUser { get; set; }
        [Column("[upddte]")]
        public DateTime UpdatedTimestamp { get; set; }
        [Column("[updusr]")]
        public string UpdatedByUser { get; set; }

    }
}
