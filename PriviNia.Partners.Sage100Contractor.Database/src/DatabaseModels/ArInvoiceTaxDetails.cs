/*
 * Describes one row of the artxdt table: a tax entity, subject amount, rate and tax amount, linked
 * through the _idref Guid exposed as ArInvoiceId. Its column names carry no brackets, and every
 * number is nullable, so missing data reads as null rather than zero.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
    [Table("artxdt")]
    public class ArInvoiceTaxDetails
    {
        [Column("_idnum")]
        public Nullable<Guid> Id { get; set; }
        [Column("_idref")]
        public Nullable<Guid> ArInvoiceId { get; set; }
        [Column("recnum")]
        public int? RecordNum { get; set; }
        [Column("taxent")]
        public int? TaxEntityId { get; set; }
        [Column("sbjtax")]
        public decimal? SubjectToTax { get; set; }
        [Column("taxrte")]
        public decimal? TaxRate { get; set; }
        [Column("taxamt")]
        public decimal? TaxAmount { get; set; }

        public ArInvoiceTaxDetails()
        {
        }
    }
}
