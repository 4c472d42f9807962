using System.IO;
using System.Data.OleDb;
using System.Data;

namespace PriviNia.Partners.GenericConnector.FileParsers
{
    
    /// <summary>
    /// Parses an Open XML Spreadsheet
    /// </summary>
    public class ExcelSpreadsheetFileParser : JetOledbFileParser
    {
        public ExcelSpreadsheetFileParser(Stream stream) : base(stream)
        {
        }

        public override string FileExtension => "xlsx";

        /// <summary>
        /// Data Source is the workbook itself, so the schema query lists its sheets.
        /// </summary>
        protected override string GetConnectionString(FileInfo file, bool isHeader)
        {
            return $@"Provider=Microsoft.ACE.OLEDB.12.0; Data Source={file.FullName};Extended Properties=""{(FileExtension == "xls" ? "Excel 8.0" : "Excel 12.0 Xml")};HDR={(isHeader ? "YES" : "NO")}""";
        }

        protected override string GetQuery(string filePath, OleDbConnection connection)
        {
            // The first table returned by the schema query is read; any other sheets are ignored.
            var worksheetsTable = connection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
            return $"SELECT * FROM [{worksheetsTable.Rows[0].Field<string>("TABLE_NAME")}]";
        }
    }
}
