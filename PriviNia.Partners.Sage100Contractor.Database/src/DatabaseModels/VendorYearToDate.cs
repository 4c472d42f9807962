/*
 * Maps one row of the vndytd table: a decimal amount in ytdact for one vendor and fiscal year,
 * referenced both by a Guid in _idref and an integer vendor number.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
    [Table("vndytd")]
    public class VendorYearToDate
    {
        [Column("[_idnum]")]
        public Guid? Id { get; set; }

        [Column("[_idref]")]
        public Guid? VendorId { get; set; }

        [Column("[vndnum]")]
        public Int32? VendorNumber { get; set; }

        [Column("[fscyer]")]
        public Int32? FiscalYear { get; set; }

        [Column("[ytdact]")]
        public decimal? InvoiceActivity { get; set; }
    }
}
