/*
 * Reads a CSV upload through the Jet text driver; since the base connection points at the temp
 * file's directory, the query names the file itself as the table.
 */
using System.IO;
using System.Data.OleDb;

namespace PriviNia.Partners.GenericConnector.FileParsers
{
    public class CsvFileParser : JetOledbFileParser
    {
        public CsvFileParser(Stream stream) : base(stream)
        {
        }

        public override string FileExtension => "csv";

        protected override string GetQuery(string filePath, OleDbConnection connection)
        {
            return $"SELECT * FROM [{Path.GetFileName(filePath)}]";
        }
    }
}
