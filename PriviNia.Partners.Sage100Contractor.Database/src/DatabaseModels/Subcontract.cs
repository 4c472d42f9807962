/*
 * Maps a subcontract header row of the subcon table to an object through Table and Column
 * attributes. SubcontractLines holds the contract's SubcontractLineItem objects as a sequence with
 * no column mapping, and each line's SubcontractId has the same Guid? type as this Id. Totals,
 * dates and flags are plain settable values, and none is computed from another. UserName and the
 * three tax amounts have only getters, returning "supervisor" and 0.00.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
    [Table("subcon")]
    public class Subcontract
    {
        public IEnumerable<SubcontractLineItem> SubcontractLines { get; set; }

        [Column("[_idnum]")]
        public Guid? Id { get; set; }
        [Column("[recnum]")]
        public int? RecordNum { get; set; }
        [Column("[ctcnum]")]
        public string SubcontractNumber { get; set; }

        [Column("[divnum]")]
        public double? CostDivision { get; set; }
        [Column("[vndnum]")]
        public double VendorNumber { get; set; }
        /// <summary>
        /// JobNumber and PhaseNumber are non-nullable here, unlike on PurchaseOrder, so a
        /// subcontract always carries a job and phase value, which is 0 when unset.
        /// </summary>
        [Column("[jobnum]")]
        public double JobNumber { get; set; }
        [Column("[phsnum]")]
        public double PhaseNumber { get; set; }
        [Column("[dscrpt]")]
        public string Description { get; set; }
        [Column("[taxdst]")]
        public int? TaxDistrict { get; set; }
        [Column("[usrdf1]")]
        public string UserDefined1 { get; set; }
        [Column("[usrdf2]")]
        public string UserDefined2 { get; set; }
        [Column("[status]")]
        public short Status { get; set; }
        [Column("[contyp]")]
        public short? ContractType { get; set; }
        /// <summary>
        /// Retention and both bond amounts are non-nullable decimals, so they read 0 when not
        /// assigned.
        /// </summary>
        [Column("[rtnrte]")]
        public decimal Retention { get; set; }
        [Column("[pmtbnd]")]
        public decimal BidBond { get; set; }
        [Column("[prfbnd]")]
        public decimal PerformanceBond { get; set; }
        // Clerical Dates
        [Column("[appdte]")]
        public DateTime? ApprovalDate { get; set; }
        [Column("[condte]")]
        public DateTime? ContractDate { get; set; }
        [Column("[orgstr]")]
        public DateTime? ScheduledStartDate { get; set; }
        [Column("[orgfin]")]
        public DateTime? ScheduledFinishDate { get; set; }
        [Column("[strdte]")]
        public DateTime? ActualStartDate { get; set; }
        [Column("[subcmp]")]
        public DateTime? CompleteDate { get; set; }
        [Column("[findte]")]
        public DateTime? ActualFinishDate { get; set; }
        // Background to display in Sage Contractor in blue (True = 1 and False 0)
        [Column("[hotlst]")]
        public short Hotlist { get; set; }
        // (True = 1 and False 0)
        [Column("[paysts]")]
        public short HoldPayment { get; set; }
        // Locked for Edit (True = 1 and False 0)
        [Column("[lckedt]")]
        public short LockedEdit { get; set; }
        [Column("[entdte]")]
        public DateTime? EnteredDate { get; set; }
        // Default value is supervisor
        [Column("[usrnme]")]
        public string UserName { get { return "supervisor"; } }

        /// <summary>
        /// These six totals are stored independently. NewSubcontractTotal is not recomputed from
        /// OriginalSubcontractTotal plus ChangesTotal, so code that changes one has to set the
        /// related totals itself if they are to agree.
        /// </summary>
        [Column("[cntttl]")]
        public decimal OriginalSubcontractTotal { get; set; }
        [Column("[chgttl]")]
        public decimal ChangesTotal { get; set; }
        [Column("[ctcttl]")]
        public decimal NewSubcontractTotal { get; set; }
        [Column("[taxttl]")]
        public decimal TaxTotal { get; set; }
        [Column("[invttl]")]
        public decimal InvoicedTotal { get; set; }
        [Column("[balttl]")]
        public decimal RemainingTotal { get; set; }
        [Column("[ntetxt]")]
        public string Notes { get; set; }

        /// <summary>
        /// There is no setter, so every read returns 0.00M. That value equals 0M but keeps a scale
        /// of two, so ToString gives "0.00".
        /// </summary>
        [Column("[gstamt]")]
        public decimal GstAmount
        {
            get
            {
                return 0.00M;
            }
        }
        [Column("[pstamt]")]
        public decimal PstAmount
        {
            get
            {
                return 0.00M;
            }
        }
        [Column("[hstamt]")]
        public decimal HstAmount
        {
            get
            {
                return 0.00M;
            }
        }
    }
}
