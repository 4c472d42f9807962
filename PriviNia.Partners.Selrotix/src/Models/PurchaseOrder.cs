/*
 * Describes one purchase order header and builds the query that reads such headers from Viewpoint.
 * SqlQuery aliases each column with the nameof of a property, so a reader that maps by column name
 * fills the matching property. The KeyIDs of the vendor, job and shipping location come back in
 * the NotMapped KeyId properties, which sit beside the SdbId foreign keys behind the navigation
 * properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using PriviNia.Partners.Selrotix.Models.RecordBases;

namespace PriviNia.Partners.Selrotix.Models
{
    /// <summary>
    /// One purchase order header from bPOHD, with its job, vendor and shipping location linked
    /// through their KeyIDs. Property names double as the column aliases in SqlQuery.
    /// </summary>
    public class PurchaseOrder : ViewpointBaseWithCompany
    {
        public string PurchaseOrderNumber { get; set; }
        [ViewpointTrimCode(nameof(PurchaseOrderNumber))]
        public string CleanPurchaseOrderNumber { get; set; }
        public int? JobCompany { get; set; }
        public string JobNumber { get; set; }
        [ViewpointTrimCode(nameof(JobNumber))]
        public string CleanJobNumber { get; set; }
        public int VendorGroup { get; set; }
        public int VendorCode { get; set; }
        public string Description { get; set; }
        public DateTime? OrderDate { get; set; }
        public DateTime? ExpectedDate { get; set; }
        /// <summary>
        /// bPOHD.Status: 0 open, 1 complete, 2 closed, 3 pending.
        /// </summary>
        public PurchaseOrderStatus Status { get; set; }
        /// <summary>
        /// SqlQuery turns a 'Y' flag into 1 and any other value into 0, so a header read by it has
        /// true or false here, never null.
        /// </summary>
        public bool? Approved { get; set; }
        public string ComplianceGroup { get; set; }
        public string ShipLocation { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// The date the order was posted, carried from the conformed order's posting date.
        /// </summary>
        public DateTime? BatchDate { get; set; }

        /// <summary>
        /// Filled from the job's KeyID in SqlQuery, and not a column of its own (NotMapped). The
        /// left join leaves it null for an order that has no matching job master row.
        /// </summary>
        [ViewpointWeakForeignEntity(typeof(Job))]
        [NotMapped]
        public int? JobKeyId { get; set; }
        [ForeignKey(nameof(JobSdbId))]
        public virtual Job Job { get; set; }
        public int? JobSdbId { get; set; }

        /// <summary>
        /// Not nullable, because SqlQuery's inner join on the vendor master drops any order whose
        /// vendor has no bAPVM row.
        /// </summary>
        [ViewpointWeakForeignEntity(typeof(Vendor))]
        [NotMapped]
        public int VendorKeyId { get; set; }
        [ForeignKey(nameof(VendorSdbId))]
        public virtual Vendor Vendor { get; set; }
        public int VendorSdbId { get; set; }

        /// <summary>
        /// As with JobKeyId, this is null when the left join finds no shipping location for the
        /// order's company and location code.
        /// </summary>
        [ViewpointWeakForeignEntity(typeof(PurchaseOrderShippingLocation))]
        [NotMapped]
        public int? PurchaseOrderShippingLocationKeyId { get; set; }
        [ForeignKey(nameof(PurchaseOrderShippingLocationSdbId))]
        public virtual PurchaseOrderShippingLocation PurchaseOrderShippingLocation { get; set; }
        public int? PurchaseOrderShippingLocationSdbId { get; set; }

        /// <summary>
        /// Starts as an empty list, so items can be added to a new order without a null check.
        /// </summary>
        public virtual ICollection<PurchaseOrderItem> PurchaseOrderItems { get; set; } = new List<PurchaseOrderItem>();

        /// <summary>
        /// Reads the headers of the @Companies purchase order companies, or of the given jobs, the
        /// way PurchaseOrderItem.SqlQuery reads their lines; with addOrderDateParameter only
        /// orders after @MinOrderDate are read.
        /// </summary>
        public static string SqlQuery(bool addJobParameter = false, bool addOrderDateParameter = false, IEnumerable<JobFilterParameters> jobCodes = null)
        {
            // The WHERE clause takes one of two forms. With addJobParameter, each
            // JobFilterParameters pair becomes a condition matching po.POCo to its JCCo and po.Job
            // to its job, with single quotes doubled, and the conditions are joined by OR. For
            // pairs {1, "A'1"} and {2, "7"} this gives "((po.POCo = 1 AND po.Job = 'A''1') OR
            // (po.POCo = 2 AND po.Job = '7'))". Otherwise the clause filters on the @Companies
            // list, and jobCodes is not read. addOrderDateParameter adds a strict "after" test on
            // OrderDate.
            return "SELECT \r\n" +
                   "po.POCo " + nameof(Company) +
                   "\r\n,po.PO " + nameof(PurchaseOrderNumber) +
                   "\r\n,po.JCCo " + nameof(JobCompany) +
                   "\r\n,po.Job " + nameof(JobNumber) +
                   "\r\n,po.VendorGroup " + nameof(VendorGroup) +
                   "\r\n,po.Vendor " + nameof(VendorCode) +
                   "\r\n,po.Description " + nameof(Description) +
                   "\r\n,po.OrderDate " + nameof(OrderDate) +
                   "\r\n,po.ExpDate " + nameof(ExpectedDate) +
                   "\r\n,po.Status " + nameof(Status) +
                   "\r\n,CASE WHEN po.Approved = 'Y' THEN 1 ELSE 0 END " + nameof(Approved) +
                   "\r\n,po.CompGroup " + nameof(ComplianceGroup) +
                   "\r\n,po.ShipLoc " + nameof(ShipLocation) +
                   "\r\n,po.Notes " + nameof(Notes) +
                   "\r\n,po.KeyID " + nameof(KeyId) +
                   "\r\n,j.KeyID " + nameof(JobKeyId) +
                   "\r\n,v.KeyID " + nameof(VendorKeyId) +
                   "\r\n,sl.KeyID " + nameof(PurchaseOrderShippingLocationKeyId) +
                   "\r\nFROM bPOHD po (NOLOCK)\r\n" +
                   "INNER JOIN bAPVM v (NOLOCK) ON v.VendorGroup = po.VendorGroup AND v.Vendor = po.Vendor\r\n" +
                   "LEFT JOIN bJCJM j (NOLOCK) ON j.JCCo = po.JCCo AND j.Job = po.Job\r\n" +
                   "LEFT JOIN POSL sl (NOLOCK) ON sl.POCo = po.POCo AND sl.ShipLoc = po.ShipLoc\r\n" +
                   "WHERE  " + (addJobParameter ?
                   " (" + string.Join(" OR ",
                        jobCodes.Select(x => $"(po.POCo = {x.JCCo} AND po.Job = '{x.Job?.ToString().Replace("'", "''")}')")) + ") " :
                        $" po.POCo IN @Companies") + (addOrderDateParameter ? " AND po.OrderDate > @MinOrderDate" : "");
        }
    }
}
