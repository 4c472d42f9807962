/*
 * Turns an AP invoice into headerless CSV text: one header row, then one row per detail, with
 * column positions fixed by index in the two CsvHelper class maps. Each row is written by its own
 * CsvWriter over a fresh MemoryStream, flushed, rewound and read back into one shared
 * StringBuilder, so the header map and the detail map are never registered on the same writer.
 * SourceFilename travels on the objects but both maps ignore it. Details must not be null, because
 * ToCsvString enumerates it directly.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using CsvHelper;
using CsvHelper.Configuration;
using CsvConfiguration = CsvHelper.Configuration.Configuration;

namespace PriviNia.Partners.SeltaZa.Csv {
    /// <summary>
    /// Pairs one header with its detail lines; ToCsvString builds the file content from the two.
    /// </summary>
    public class ApInvoice{
        /// <summary>
        /// Header needs to be configured before details to get proper line endings for execution within azure functions
        /// </summary>
        public string ToCsvString() {
            // With HasHeaderRecord off, no row of column names is emitted, so every output line is
            // data; both passes share this configuration.
            var csvConfiguration = new CsvConfiguration {
                HasHeaderRecord = false
            };
            
            // Collects rows in output order: the header first, then the details in enumeration
            // order.
            var builder = new StringBuilder();

            using (var mem = new MemoryStream()) {
                // Reader and writer share one stream: the writer fills it, then the rewind below
                // lets the reader read back exactly what was written.
                using (var reader = new StreamReader(mem))
                using (var writer = new StreamWriter(mem))
                using (var csvWriter = new CsvWriter(writer, csvConfiguration)) {
                    // Places the 23 header fields at columns 0 to 22.
                    csvWriter.Configuration.RegisterClassMap<ApInvoiceHeaderMap>();
                    csvWriter.WriteRecord(Header);
                    // WriteRecord does not end the row; NextRecord writes the line terminator, so
                    // the next appended row starts on a new line.
                    csvWriter.NextRecord();
                    // Pushes the StreamWriter's buffer into the stream; without it the stream can
                    // still be empty when it is read.
                    writer.Flush();
                    // The write left the position at the end, so it is reset to read from the
                    // start.
                    mem.Position = 0;
                    builder.Append(reader.ReadToEnd());
                }
            }

            // Each detail gets a new stream and writer. An empty Details produces only the header
            // line, and a null Details throws here.
            foreach (var apInvoiceDetail in Details) {
                using (var mem = new MemoryStream())
                using (var reader = new StreamReader(mem))
                using (var writer = new StreamWriter(mem))
                using (var csvWriter = new CsvWriter(writer, csvConfiguration)) {
                    // Places the detail fields at columns 0 to 35.
                    csvWriter.Configuration.RegisterClassMap<ApInvoiceDetailMap>();
                    csvWriter.WriteRecord(apInvoiceDetail);
                    csvWriter.NextRecord();
                    writer.Flush();
                    mem.Position = 0;
                    builder.Append(reader.ReadToEnd());
                }
            }

            // For example, a header with two details gives three lines: one header row, then two
            // detail rows.
            return builder.ToString();
        }

        public ApInvoiceHeader Header { get; set; }
        public IEnumerable<ApInvoiceDetail> Details { get; set; }
        /// <summary>
        /// Not part of the CSV output; ToCsvString never writes it.
        /// </summary>
        public string SourceFilename { get; set; }
    }

    /// <summary>
    /// Every field is a string and is written as given, with no formatting or conversion.
    /// </summary>
    public class ApInvoiceHeader {
        /// <summary>
        /// ApInvoiceHeaderMap has no entry for this property, so it is not written. ToCsvString
        /// writes ApInvoice.Details as the detail rows instead.
        /// </summary>
        public IEnumerable<ApInvoiceDetail> ApInvoiceDetails { get; set; }
        public string RecordId { get; set; }
        public string VendorCode { get; set; }
        public string InvoiceNumber { get; set; }
        public string Type { get; set; }
        public string InvoiceDate { get; set; }
        public string TranDate { get; set; }
        public string BatchCode { get; set; }
        public string SubcontractNumber { get; set; }
        public string Status { get; set; }
        public string BankOrCreditAccountCode { get; set; }
        public string CheckNumber { get; set; }
        public string CashGlAccount { get; set; }
        public string CheckDate { get; set; }
        public string InvoiceAmount { get; set; }
        public string Retention { get; set; }
        public string PoNumber { get; set; }
        public string Remarks { get; set; }
        public string Routing { get; set; }
        public string CardNumber { get; set; }
        public string Imagefilename { get; set; }
        public string CostCenter { get; set; }
        public string VatCode { get; set; }
        public string VatTaxAmt { get; set; }
        public string SourceFilename { get; set; }
    }

    /// <summary>
    /// The Index values fix column order. Changing one moves that field in every output line, and a
    /// field left out of the map is not written.
    /// </summary>
    public sealed class ApInvoiceHeaderMap : ClassMap<ApInvoiceHeader> {
        public ApInvoiceHeaderMap() {
            Map(m => m.RecordId).Index(0);
            Map(m => m.VendorCode).Index(1);
            Map(m => m.InvoiceNumber).Index(2);
            Map(m => m.Type).Index(3);
            Map(m => m.InvoiceDate).Index(4);
            Map(m => m.TranDate).Index(5);
            Map(m => m.BatchCode).Index(6);
            Map(m => m.SubcontractNumber).Index(7);
            Map(m => m.Status).Index(8);
            Map(m => m.BankOrCreditAccountCode).Index(9);
            Map(m => m.CheckNumber).Index(10);
            Map(m => m.CashGlAccount).Index(11);
            Map(m => m.CheckDate).Index(12);
            Map(m => m.InvoiceAmount).Index(13);
            Map(m => m.Retention).Index(14);
            Map(m => m.PoNumber).Index(15);
            Map(m => m.Remarks).Index(16);
            Map(m => m.Routing).Index(17);
            Map(m => m.CardNumber).Index(18);
            Map(m => m.Imagefilename).Index(19);
            Map(m => m.CostCenter).Index(20);
            Map(m => m.VatCode).Index(21);
            Map(m => m.VatTaxAmt).Index(22);
            // Keeps SourceFilename out of the header row.
            Map(m => m.SourceFilename).Ignore();
        }
    }

    /// <summary>
    /// Detail rows have 36 columns (0 to 35). The first four positions hold RecordId, VendorCode,
    /// InvoiceNumber and Type, the same as the header row.
    /// </summary>
    public sealed class ApInvoiceDetailMap : ClassMap<ApInvoiceDetail> {
        public ApInvoiceDetailMap() {
            Map(m => m.RecordId).Index(0);
            Map(m => m.VendorCode).Index(1);
            Map(m => m.InvoiceNumber).Index(2);
            Map(m => m.Type).Index(3);
            Map(m => m.GlDistAccount).Index(4);
            Map(m => m.Amount).Index(5);
            Map(m => m.JobNumber).Index(6);
            Map(m => m.PhaseCode).Index(7);
            Map(m => m.CostType).Index(8);
            Map(m => m.Remarks).Index(9);
            Map(m => m.EquipCode).Index(10);
            Map(m => m.EquipCostCat).Index(11);
            Map(m => m.Uom).Index(12);
            Map(m => m.Quantity).Index(13);
            Map(m => m.BillItem).Index(14);
            Map(m => m.CompanyCode).Index(15);
            Map(m => m.TaxCode).Index(16);
            Map(m => m.WorkOrder).Index(17);
            Map(m => m.ItemCode).Index(18);
            Map(m => m.ItemDesc).Index(19);
            Map(m => m.UnitCost).Index(20);
            Map(m => m.WoSiteEquipment).Index(21);
            Map(m => m.WoSiteEquipComponent).Index(22);
            Map(m => m.ServiceContract).Index(23);
            Map(m => m.UnitBill).Index(24);
            Map(m => m.Imagefilename).Index(25);
            Map(m => m.PmWorkOrder).Index(26);
            Map(m => m.CostCenter).Index(27);
            Map(m => m.ContractLaborHours_Reg).Index(28);
            Map(m => m.LaborRate_Reg).Index(29);
            Map(m => m.ContractLaborHours_Ot).Index(30);
            Map(m => m.LaborRate_Ot).Index(31);
            Map(m => m.ContractLaborHours_Dt).Index(32);
            Map(m => m.LaborRate_Dt).Index(33);
            Map(m => m.LaborBillCode).Index(34);
            Map(m => m.TmMessage).Index(35);
            // Keeps SourceFilename out of each detail row.
            Map(m => m.SourceFilename).Ignore();
        }
    }
}
