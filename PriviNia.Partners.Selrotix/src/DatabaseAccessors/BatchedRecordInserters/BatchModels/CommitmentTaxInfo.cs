/*
 * Plain mutable holder pairing a tax code and nullable tax type with two decimal rates, with no
 * logic.
 */
using System;

namespace PriviNia.Partners.Selrotix.DatabaseAccessors.BatchedRecordInserters.BatchModels
{
    public class CommitmentTaxInfo
    {
        public string TaxCode { get; set; }
        public int? TaxType { get; set; }
        public Decimal TaxRate { get; set; }
        public Decimal GstTaxRate { get; set; }
    }
}
