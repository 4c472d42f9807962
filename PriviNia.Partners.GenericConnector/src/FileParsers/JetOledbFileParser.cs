using PriviNia.Partners.GenericConnector.ConfigModels;
using Dapper;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Data.OleDb;
using PriviNia.Partners.GenericConnector.Extensions;

namespace PriviNia.Partners.GenericConnector.FileParsers
{
    /// <summary>
    /// Copies the upload to a temporary file and queries it through the Jet (or, for workbooks,
    /// ACE) OLE DB provider, which reads only from disk.
    /// </summary>
    public abstract class JetOledbFileParser : UploadFileParser
    {
        public abstract string FileExtension { get; }

        protected abstract string GetQuery(string filePath, OleDbConnection connection);

        protected JetOledbFileParser(Stream stream) : base(stream)
        {
        }

        /// <summary>
        /// Writes input stream to a temporary file and returns the filename
        /// The oledb provider only workers a file paths (i.e. its dumb)
        /// </summary>
        /// <returns></returns>
        protected async Task<string> WriteInputStreamToTemporaryFileAsync()
        {
            // The random name's extension is replaced with FileExtension so the provider sees the
            // expected file type.
            var tempFile = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                Path.GetRandomFileName().Split('.')[0] + "." + FileExtension);

            using (var fileWriter = File.Create(tempFile))
            {
                // Rewinds first, so the stream must be seekable and any earlier read is undone.
                Stream.Seek(0, SeekOrigin.Begin);
                await Stream.CopyToAsync(fileWriter);
                fileWriter.Close();
            }

            return tempFile;
        }

        /// <summary>
        /// Data Source is the directory, not the file; GetQuery chooses which file to read.
        /// </summary>
        protected virtual string GetConnectionString(FileInfo file, bool isHeader)
        {
            return $@"Provider=Microsoft.Jet.OleDb.4.0; Data Source={file.DirectoryName};Extended Properties=""Text;HDR={(isHeader ? "YES" : "NO")};FMT=Delimited""";
        }

        public override async Task<FileParseResult> ParseAsync(FileParserOptions fileParserOptions, PropertyNameOverride[] propertyNameOverrides)
        {
            var tempFile = await WriteInputStreamToTemporaryFileAsync();

            FileParseResult records;
            var fi = new FileInfo(tempFile);

            // Same header default as the Excel reader: absent means true, and it maps to HDR=YES
            // or NO.
            var isHeader = string.Equals(fileParserOptions?.GetOption("FirstRowIsHeader")?.Value ?? bool.TrueString, bool.TrueString, StringComparison.CurrentCultureIgnoreCase);
            var connectionString = GetConnectionString(fi, isHeader);
            using (var conn = new OleDbConnection(connectionString))
            {
                conn.Open();
                var query = GetQuery(tempFile, conn);
                using (var reader = await conn.ExecuteReaderAsync(query))
                {
                    var schemaFields = reader.GetDataSchema();                    
                    records = new FileParseResult(reader.Parse<object>().ToArray(), schemaFields);
                }
            }
            // Deletion runs only after a successful parse; an exception above leaves the temp file
            // in place.
            try
            {
                File.Delete(tempFile);
            }
            catch (Exception)
            {
                //swallow - temp files like this will get removed eventually by windows. no need to stop processing.
            }

            return records;
        }

    }
}
