using System;
namespace PriviNia.Partners.Sage100Contractor.Database.TransactionScripts.Models
{
    /// <summary>
    /// Record for a vendor's year to date total in one fiscal year. The fiscal year is a short, and
    /// the actual amount is a non-nullable decimal that defaults to zero.
    /// </summary>
    public class VendorYearToDate
    {
        /// <summary>
        /// A guid reference the id of the Vendor table. Unique, mandatory.
        /// </summary>
        public Guid _idnum { get; set; }
        /// <summary>
        /// A guid for the vendor year todate row. 
        /// </summary>
        public Guid _idref { get; set; }
        /// <summary>
        /// Maintained by utility. Record number for the Vendor year todate table (VndYtd). It is the primary key and mandatory.
        /// </summary>
        public long vndnum { get; set; }
        /// <summary>
        /// Fiscal year for the fiscal year to date amount. Mandatory.
        /// </summary>
        public short fscyer { get; set; }
        /// <summary>
        /// Year to date actual amount.
        /// </summary>
        public decimal ytdact { get; set; }
        /// <summary>
        /// Entry date.
        /// </summary>
        public DateTime? insdte { get; set; }
        /// <summary>
        /// Enterer username for the record inserted.
        /// </summary>
        public string insusr { get; set; }
        /// <summary>
        /// Entry date for the record modified.
        /// </summary>
        public DateTime? upddte { get; set; }
        /// <summary>
        /// Enterer username for the record modified.
        /// </summary>
        public string updusr { get; set; }
    }
}
