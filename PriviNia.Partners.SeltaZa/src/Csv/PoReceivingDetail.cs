/*
 * Defines the nine-column PO receiving detail row and its CsvHelper map. The map fixes each column
 * by index, so output runs from RecordId to Image regardless of how the properties are declared.
 */
using CsvHelper.Configuration;

namespace PriviNia.Partners.SeltaZa.Csv
{
    public class PoReceivingDetail
    {
        public string RecordId { get; set; }

        public string PoNumber { get; set; }

        public string InvoiceNumber { get; set; }

        public string PoLineNumber { get; set; }

        public string PoItemCode { get; set; }

        /// <summary>
        /// Filled through CsvMapper.FormatSpecMoney, so it carries two to nine decimals.
        /// </summary>
        public string QtyReceived { get; set; }

        public string Amount { get; set; }

        public string TaxCode { get; set; }

        public string Image { get; set; }
    }

    public class PoReceivingDetailMap : ClassMap<PoReceivingDetail>
    {
        public PoReceivingDetailMap()
        {
            Map(m => m.RecordId).Index(0);
            Map(m => m.PoNumber).Index(1);
            Map(m => m.InvoiceNumber).Index(2);
            Map(m => m.PoLineNumber).Index(3);
            Map(m => m.PoItemCode).Index(4);
            Map(m => m.QtyReceived).Index(5);
            Map(m => m.Amount).Index(6);
            Map(m => m.TaxCode).Index(7);
            Map(m => m.Image).Index(8);
        }
    }
}
