namespace PriviNia.Partners.GenericConnector.FileParsers
{
    /// <summary>
    /// Parses a legacy binary Excel spreadsheet
    /// </summary>
    public class OldExcelSpreadsheetFileParser : ExcelSpreadsheetFileParser
    {
        /// <summary>
        /// Reuses the first-sheet query and changes only the temp file extension.
        /// </summary>
        public override string FileExtension => "xls";

        public OldExcelSpreadsheetFileParser(System.IO.Stream stream) : base(stream)
        {
        }
    }
}
