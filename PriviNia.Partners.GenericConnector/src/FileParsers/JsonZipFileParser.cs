/*
 * Reads every entry of a zip archive as a JSON array of objects and concatenates them in entry
 * order into one result with no schema; parser options and name overrides are not used.
 */
using PriviNia.Partners.GenericConnector.ConfigModels;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;

namespace PriviNia.Partners.GenericConnector.FileParsers
{
    /// <summary>
    /// Parses zipped array JSON files.
    /// </summary>
    public class JsonZipFileParser : UploadFileParser
    {
        public JsonZipFileParser(Stream stream) : base(stream) { }

        public override Task<FileParseResult> ParseAsync(FileParserOptions fileParserOptions, PropertyNameOverride[] propertyNameOverrides)
        {
            var records = new List<object>();
            // Disposing the archive also disposes the parser's Stream, since it is not opened with
            // leaveOpen.
            using (var archive = new ZipArchive(Stream, ZipArchiveMode.Read))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    using (var reader = new StreamReader(entry.Open()))
                    {
                        using (var jsonReader = new JsonTextReader(reader))
                        {
                            var serializer = new JsonSerializer();

                            // Each entry must hold a top-level JSON array; a single object does
                            // not deserialize as an array.
                            dynamic deserialized = serializer.Deserialize<ExpandoObject[]>(jsonReader);
                            records.AddRange(deserialized);
                        }
                    }
                }
            }

            // All work is synchronous; the result is wrapped in an already completed task.
            return Task.FromResult(new FileParseResult(records.ToArray(), null));
        }
    }
}
