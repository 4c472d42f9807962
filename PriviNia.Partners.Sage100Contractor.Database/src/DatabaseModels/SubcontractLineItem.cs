/*
 * Maps one row of the sbcnln table, a single subcontract line, to an object through Table and
 * Column attributes. SubcontractId has the same Guid? type as Subcontract.Id, and
 * Subcontract.SubcontractLines holds objects of this type. The three tax subject fields have only
 * getters, each returning an empty string.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
    [Table("sbcnln")]
    public class SubcontractLineItem
    {
        [Column("[_idnum]")]
        public Guid? Id { get; set; }

        [Column("[_idref]")]
        public Guid? SubcontractId { get; set; }

        [Column("[recnum]")]
        public int? RecordNum { get; set; }
        [Column("[linnum]")]
        public int LineNumber { get; set; }
        [Column("[dscrpt]")]
        public string Description { get; set; }

        /// <summary>
        /// CostCode is int? here but decimal? on PurchaseOrderLineItem. Copying a purchase order
        /// line's cost code into this property needs an explicit cast, which drops any fractional
        /// part, so 12.5 becomes 12.
        /// </summary>
        [Column("[cstcde]")]
        public int? CostCode { get; set; }
        
        [Column("[csttyp]")]
        public short? CostType { get; set; }
        /// <summary>
        /// The original, change, new, billed and remaining amounts are set independently, and none
        /// is derived from the others here.
        /// </summary>
        [Column("[amount]")]
        public decimal OriginalSubcontractAmount { get; set; }
        [Column("[change]")]
        public decimal Changes { get; set; }
        [Column("[cntrct]")]
        public decimal NewSubcontractAmount { get; set; }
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
        [Column("[billed]")]
        public decimal BilledAmount { get; set; }
        [Column("[remain]")]
        public decimal RemainingAmount { get; set; }
        [Column("[usrdf1]")]
        public string UserDefined1 { get; set; }
        [Column("[ntetxt]")]
        public string Notes { get; set; }
        // Item Reference Number
        [Column("[linref]")]
        public string LineRef { get; set; }
    }
}
