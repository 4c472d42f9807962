/*
 * Tests the TextFileParser readers for delimited (CSV and tab), fixed-width and Excel input, each
 * mapping lines or rows onto Usage objects. Each test instance gets its own temp directory,
 * created in the constructor and deleted with its contents in Dispose; File and Workbook write the
 * inputs there. The delimited readers take Fields lists, as objects or JSON, whose Rule entries
 * can send a value to another property. The fixed-width reader takes column slices per record
 * type, and the Excel reader takes a worksheet config.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Core;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using OfficeOpenXml;
using TextFileParser;
using TextFileParser.models;
using Xunit;

namespace PriviNia.Tests.TextFileParsing
{
    /// <summary>
    /// Code is not a property here; the CSV rules send its value to Department or Project instead.
    /// </summary>
    public class Usage : UsageBase
    {
        public string Account { get; set; }
        public string Department { get; set; }
        public string Project { get; set; }
        public string Note { get; set; }
        public decimal Amount { get; set; }
        public int? Hours { get; set; }
        public int? OvertimeHours { get; set; }
        public DateTime? WorkDate { get; set; }
    }

    public class TextFileParserTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own directory.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "tfp-" + Guid.NewGuid().ToString("N"));

        public TextFileParserTests() => Directory.CreateDirectory(_dir);

        public void Dispose() => Directory.Delete(_dir, true);

        /// <summary>
        /// This method hides System.IO.File inside the class, which is why the call below is fully
        /// qualified.
        /// </summary>
        private string File(string name, string text)
        {
            var path = Path.Combine(_dir, name);
            System.IO.File.WriteAllText(path, text);
            return path;
        }

        // The code column goes to Department when 3 long and to Project when longer; hours above 8
        // go to OvertimeHours.
        private const string CsvConfig = @"[
            {'Position':0,'FieldName':'Account','DataType':'String'},
            {'Position':1,'FieldName':'Code','DataType':'String','Rule':[
                {'Role':'Length','Operator':'Equal','Value':3,'Fieldname':'Department'},
                {'Role':'Length','Operator':'GreaterThan','Value':3,'Fieldname':'Project'},
                {}]},
            {'Position':2,'FieldName':'Amount','DataType':'Decimal','DefaultValue':'0'},
            {'Position':3,'FieldName':'Hours','DataType':'Int32?','Rule':[
                {'Role':'Hours','Operator':'GreaterThan','Value':'8','Fieldname':'OvertimeHours'}]}]";

        [Fact]
        public void Csv_file_is_read_from_the_starting_row_with_defaults_and_rules_routing_values()
        {
            var path = File("usage.csv", "Account,Code,Amount,Hours\nA1,ABC,12.50,\nA2,10-XYZ,,9\n");

            // Only the two data lines come back. A1's Code ABC is three long and goes to
            // Department, and its blank Hours stays null. A2's blank Amount takes the default 0,
            // and its Hours of 9 exceeds 8, so the value lands in OvertimeHours while Hours stays
            // null.
            var rows = ((List<object>) new CsvFile().ReadDelimitedFile(typeof(Usage), path,
                JsonConvert.DeserializeObject<List<Fields>>(CsvConfig), 0, 2)).Cast<Usage>().ToList();

            Assert.Equal(2, rows.Count);
            Assert.Equal(("A1", "ABC", (string) null, 12.50m, (int?) null), (rows[0].Account, rows[0].Department, rows[0].Project, rows[0].Amount, rows[0].Hours));
            // A three-character project suffix gets a space after its second character.
            Assert.Equal(("A2", (string) null, "10-XY Z", 0m), (rows[1].Account, rows[1].Department, rows[1].Project, rows[1].Amount));
            Assert.Equal((null, 9), (rows[1].Hours, rows[1].OvertimeHours));
        }

        [Fact]
        public void Csv_project_suffix_of_other_than_three_characters_is_kept()
        {
            var path = File("long.csv", "A1,10-ABCD,1,1\n");

            // The overload taking the config as JSON text returns the file's only line as one row.
            // 10-ABCD is longer than three, so it goes to Project, and its four-character suffix
            // is left as it is.
            var row = ((List<object>) new CsvFile().ReadDelimitedFile(typeof(Usage), path, CsvConfig)).Cast<Usage>().Single();

            Assert.Equal("10-ABCD", row.Project);
        }

        [Fact]
        public void Csv_line_whose_project_breaks_the_prefix_suffix_rule_is_rejected_with_field_file_and_row()
        {
            // XYZW is longer than three and so is treated as a project, but it breaks the
            // prefix-suffix rule. The message's Row: 1 refers to the second line, so rows count
            // from zero.
            var path = File("bad.csv", "A1,ABC,1,1\nA2,XYZW,2,2\n");

            var ex = Assert.Throws<Exception>(() => new CsvFile().ReadDelimitedFile(typeof(Usage), path, CsvConfig));

            Assert.Equal("Problem with field: 'Code' in file 'bad.csv'. current Row: 1", ex.Message);
        }

        [Fact]
        public void Tab_file_skips_the_header_and_keeps_columns_aligned_across_empty_values()
        {
            // The header line is skipped. The second data line starts with an empty Account, read
            // as an empty string rather than null, and the empty values keep Amount and Note in
            // their own columns.
            var path = File("usage.tsv", "Account\tAmount\tNote\nA1\t12.5\t\n\tnot-a-number\tlate\n");
            var fields = new List<Fields>
            {
                new Fields { Position = 0, FieldName = "Account", DataType = "String" },
                new Fields { Position = 1, FieldName = "Amount", DataType = "Decimal" },
                new Fields { Position = 2, FieldName = "Note", DataType = "String" }
            };

            var rows = ((List<object>) new TabFile().ReadDelimitedFile(typeof(Usage), path, fields)).Cast<Usage>().ToList();

            Assert.Equal(("A1", 12.5m, ""), (rows[0].Account, rows[0].Amount, rows[0].Note));
            // An unparsable decimal leaves the property as it was.
            Assert.Equal(("", 0m, "late"), (rows[1].Account, rows[1].Amount, rows[1].Note));
        }

        /// <summary>
        /// StartingPosition counts from 1, and the leading 01 or 02 selects the record type. On
        /// 01A1000012, the Account slice from 3 with length 4 is A100, and the Hours slice from 7
        /// is 0012, parsed as 12.
        /// </summary>
        private static readonly List<FlatFileLineConfig> FlatConfigs = new List<FlatFileLineConfig>
        {
            new FlatFileLineConfig { RecordType = 1, StartingPosition = 3, Length = 4, TargetFieldName = "Account", DefaultValue = "NONE" },
            new FlatFileLineConfig { RecordType = 1, StartingPosition = 7, Length = 4, TargetFieldName = "Hours" },
            new FlatFileLineConfig { RecordType = 2, StartingPosition = 3, Length = 6, TargetFieldName = "Note" }
        };

        [Fact]
        public void Fixed_width_file_reads_each_line_by_its_record_type_and_skips_untyped_lines()
        {
            // HEADER LINE matches no record type and yields no row. 02CLOSED is a type 2 line, so
            // only its Note slice, CLOSED, is read.
            var path = File("usage.txt", "01A1000012\nHEADER LINE\n01    0003\n02CLOSED\n");

            var rows = new FlatFileReader().ProcessFlatFile<Usage>(typeof(Usage), path, FlatConfigs);

            Assert.Equal(3, rows.Count);
            Assert.Equal(("A100", 12), (rows[0].Account, rows[0].Hours));
            // A blank field takes the config default.
            Assert.Equal(("NONE", 3), (rows[1].Account, rows[1].Hours));
            Assert.Equal("CLOSED", rows[2].Note);
        }

        [Fact]
        public void Fixed_width_line_that_is_too_short_or_has_a_bad_value_is_rejected()
        {
            var reader = new FlatFileReader();

            // The second line, 01A1, is only four characters, shorter than the slices need.
            var shortLine = Assert.Throws<Exception>(() => reader.ProcessFlatFile<Usage>(typeof(Usage), File("short.txt", "01A1000012\n01A1\n"), FlatConfigs));
            Assert.StartsWith("Config specified starting position (2) plus config specified length (6)", shortLine.Message);

            // The Hours slice XX12 is not a number, so int parsing throws FormatException.
            Assert.Throws<FormatException>(() => reader.ProcessFlatFile<Usage>(typeof(Usage), File("bad.txt", "01A100XX12\n"), FlatConfigs));
        }

        /// <summary>
        /// StartingRow 2 skips the header row that Workbook writes, and Amount falls back to 7 when
        /// its cell is empty.
        /// </summary>
        private static ExcelWorksheetConfig SheetConfig(string sheet = "Usage", string target = "Usage") => new ExcelWorksheetConfig
        {
            WorksheetName = sheet,
            TargetObjectType = target,
            StartingRow = 2,
            ColumnConfigs = new List<ExcelColumnConfig>
            {
                new ExcelColumnConfig { SourceColumnNumber = 1, TargetField = "Account" },
                new ExcelColumnConfig { SourceColumnNumber = 2, TargetField = "Amount", DefaultValue = "7" },
                new ExcelColumnConfig { SourceColumnNumber = 3, TargetField = "WorkDate" },
                new ExcelColumnConfig { SourceColumnNumber = 4, TargetField = "NoSuchField" }
            }
        };

        /// <summary>
        /// Data rows start at row 2 under a single Account header, with 1-based columns; null
        /// values leave their cells empty.
        /// </summary>
        private string Workbook(params object[][] rows)
        {
            var path = Path.Combine(_dir, Guid.NewGuid().ToString("N") + ".xlsx");
            using (var package = new ExcelPackage())
            {
                var sheet = package.Workbook.Worksheets.Add("Usage");
                sheet.Cells[1, 1].Value = "Account";
                for (int r = 0; r < rows.Length; r++)
                    for (int c = 0; c < rows[r].Length; c++)
                        sheet.Cells[r + 2, c + 1].Value = rows[r][c];
                package.SaveAs(new FileInfo(path));
            }
            return path;
        }

        [Fact]
        public void Excel_sheet_is_read_from_the_starting_row_until_the_first_blank_account_cell()
        {
            // The third row's blank Account ends the read, so A9 is never reached. A2's empty
            // Amount takes the default 7, and the numeric serials in column 3 come back as the
            // dates asserted, one day apart.
            var path = Workbook(
                new object[] { "A1", 12.5, 45306.0 },
                new object[] { "A2", null, 45307.0 },
                new object[] { null, 1.0 },
                new object[] { "A9", 9.0 });

            var rows = new ExcelReader(null).ParseWorksheetAsType<Usage>(path, SheetConfig());

            Assert.Equal(2, rows.Count);
            Assert.Equal(("A1", 12.5m, new DateTime(2024, 1, 15)), (rows[0].Account, rows[0].Amount, rows[0].WorkDate));
            Assert.Equal(("A2", 7m, new DateTime(2024, 1, 16)), (rows[1].Account, rows[1].Amount, rows[1].WorkDate));
        }

        [Fact]
        public void Excel_date_with_a_time_of_day_is_read_with_its_time()
        {
            // The .5 fraction of a day is read as the time 12:00.
            var path = Workbook(new object[] { "A1", 1.0, 45306.5 });

            var row = new ExcelReader(null).ParseWorksheetAsType<Usage>(path, SheetConfig()).Single();

            Assert.Equal(new DateTime(2024, 1, 15, 12, 0, 0), row.WorkDate);
        }

        [Fact]
        public void Excel_row_with_a_bad_cell_or_a_config_for_another_sheet_or_type_is_rejected()
        {
            var path = Workbook(new object[] { "A1", "twelve" });
            var reader = new ExcelReader(null);

            // The text "twelve" in the Amount column cannot be converted and throws
            // FormatException. A sheet name absent from the workbook throws
            // ObjectNotFoundException, and a target type other than Usage throws with a message
            // naming that type.
            Assert.Throws<FormatException>(() => reader.ParseWorksheetAsType<Usage>(path, SheetConfig()));
            Assert.Throws<ObjectNotFoundException>(() => reader.ParseWorksheetAsType<Usage>(path, SheetConfig(sheet: "Hours")));
            Assert.StartsWith("config target type 'Timecard'", Assert.Throws<Exception>(() => reader.ParseWorksheetAsType<Usage>(path, SheetConfig(target: "Timecard"))).Message);
        }
    }
}
