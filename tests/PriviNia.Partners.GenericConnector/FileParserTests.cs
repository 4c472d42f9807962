/*
 * Builds a minimal spreadsheet package in memory and checks that the Excel parser reads the first
 * row as headers. It should then make one dynamic record per later row, apply a property-name
 * override and infer each column's type.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using PriviNia.Partners.GenericConnector.ConfigModels;
using PriviNia.Partners.GenericConnector.FileParsers;
using Xunit;

namespace PriviNia.Tests.GenericConnectorPart
{
    public class FileParserTests
    {
        private const string Main = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";

        /// <summary>The smallest .xlsx with one sheet "Parts", its cells written inline.</summary>
        private static MemoryStream Workbook(string rows)
        {
            var stream = new MemoryStream();
            // leaveOpen is true, so disposing the archive writes the zip directory without closing
            // the stream; the stream is then rewound for the parser.
            using (var zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
            {
                void Entry(string name, string xml)
                {
                    using (var writer = new StreamWriter(zip.CreateEntry(name).Open(), Encoding.UTF8)) writer.Write(xml);
                }
                // The workbook names sheet "Parts" with relationship id rId1, and the rels part
                // maps rId1 to worksheets/sheet1.xml, where the rows go.
                Entry("xl/workbook.xml", $"<workbook xmlns=\"{Main}\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\"><sheets><sheet name=\"Parts\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>");
                Entry("xl/_rels/workbook.xml.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>");
                Entry("xl/worksheets/sheet1.xml", $"<worksheet xmlns=\"{Main}\"><sheetData>{rows}</sheetData></worksheet>");
            }
            stream.Position = 0;
            return stream;
        }

        [Fact]
        public async Task Excel_file_becomes_one_record_per_row_keyed_by_the_header_with_overridden_names()
        {
            // Text cells are inline strings (t="inlineStr"), so no shared-string table is needed;
            // numbers sit in plain <v> elements.
            var workbook = Workbook("<row r=\"1\"><c r=\"A1\" t=\"inlineStr\"><is><t>Name</t></is></c><c r=\"B1\" t=\"inlineStr\"><is><t>Qty</t></is></c></row>" +
                                    "<row r=\"2\"><c r=\"A2\" t=\"inlineStr\"><is><t>Bolt</t></is></c><c r=\"B2\"><v>5</v></c></row>" +
                                    "<row r=\"3\"><c r=\"A3\" t=\"inlineStr\"><is><t>Nut</t></is></c><c r=\"B3\"><v>2.5</v></c></row>");

            var result = await new ExcelDataReaderParser(workbook).ParseAsync(new FileParserOptions(),
                new[] { new PropertyNameOverride { OriginalName = "Qty", OverrideName = "Quantity" } });

            // Both numeric cells come back as double, 5 as 5.0. The column is read under the
            // overridden name Quantity, not Qty.
            Assert.Equal(new[] { ("Bolt", 5.0), ("Nut", 2.5) }, result.Objects.Cast<dynamic>().Select(o => ((string) o.Name, (double) o.Quantity)));
            // The schema field carries the overridden name as well, and the column is typed
            // double.
            Assert.Equal(new[] { ("Name", typeof(string)), ("Quantity", typeof(double)) }, result.SchemaFields.Select(f => (f.Name, f.Type)));
        }
    }
}
