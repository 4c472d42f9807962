/*
 * Serializes one PO receiving header and its detail rows into one CSV text with no column-title
 * line: the header row comes first, then one row per detail in enumeration order. Each row is
 * written by its own CsvWriter over a fresh MemoryStream, with only that row's class map
 * registered. As a result, the header uses the sixteen-column indexed layout and each detail uses
 * the nine-column one.
 */
using CsvHelper;
using CsvHelper.Configuration;
using CsvConfiguration = CsvHelper.Configuration.Configuration;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace PriviNia.Partners.SeltaZa.Csv
{
    public class PoReceiving
    {
        public PoReceivingHeader Header { get; set; }

        public IEnumerable<PoReceivingDetail> Details { get; set; }

        public string ToCsvString()
        {
            CsvConfiguration csvConfig = new CsvConfiguration { HasHeaderRecord = false };

            StringBuilder sb = new StringBuilder();

            using (MemoryStream ms = new MemoryStream())
            {
                using (StreamReader reader = new StreamReader(ms))
                {
                    using (StreamWriter writer = new StreamWriter(ms))
                    {
                        using (var csvWriter = new CsvWriter(writer, csvConfig))
                        {
                            csvWriter.Configuration.RegisterClassMap<PoReceivingHeaderMap>();
                            csvWriter.WriteRecord(Header);
                            csvWriter.NextRecord();
                            // StreamWriter buffers its output, so without Flush the stream would
                            // still be empty. Rewinding to zero then lets the reader return
                            // exactly this one row, line terminator included.
                            writer.Flush();
                            ms.Position = 0;
                            sb.Append(reader.ReadToEnd());
                        }
                    }
                }
            }

            // A null Details throws here, after the header text is already in the builder. An
            // empty Details yields the header row alone.
            foreach (var poReceivingDetail in Details)
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    using (StreamReader reader = new StreamReader(ms))
                    {
                        using (StreamWriter writer = new StreamWriter(ms))
                        {
                            using (var csvWriter = new CsvWriter(writer, csvConfig))
                            {
                                csvWriter.Configuration.RegisterClassMap<PoReceivingDetailMap>();
                                csvWriter.WriteRecord(poReceivingDetail);
                                csvWriter.NextRecord();
                                writer.Flush();
                                ms.Position = 0;
                                sb.Append(reader.ReadToEnd());
                            }
                        }
                    }
                }
            }

            return sb.ToString();
        }
    }
}
