using PriviNia.Partners.GenericConnector.ConfigModels;
using System;
using System.IO;
using System.Threading.Tasks;

namespace PriviNia.Partners.GenericConnector.FileParsers
{
    public abstract class UploadFileParser
    {
        public Stream Stream { get; }

        /// <summary>
        /// Parses input from uploaded file for data and schema
        /// </summary>
        /// <param name="fileParserOptions">options to support multiple schemas and various configuration</param>
        /// <returns></returns>
        public abstract Task<FileParseResult> ParseAsync(FileParserOptions fileParserOptions, PropertyNameOverride[] propertyOverrides);

        /// <summary>
        /// The stream is required; it is owned by the caller and not disposed here.
        /// </summary>
        protected UploadFileParser(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }
            Stream = stream;
        }
    }
}
