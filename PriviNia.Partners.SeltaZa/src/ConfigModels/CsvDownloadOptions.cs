/*
 * Base settings for producing a CSV import file and choosing where it goes (email, FTP, or a local
 * directory); the AP invoice and scale ticket CSV options derive from it.
 */
using System.Collections.Generic;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Partners.SeltaZa.ConfigModels
{
    public class CsvDownloadOptions
    {
        public bool Generate { get; set; }
        [Title("Send file as email attachment"), Description("Not available for connector service.")]
        public bool SendEmail { get; set; }
        [Title("Send file to FTP server")]
        public bool SendFtp { get; set; }
        [Title("Save file locally.")]
        public bool SaveLocally { get; set; }
        [Title("Directory to save Csv Files."), Description("Example: C:\\Users\\Public\\Documents\\")]
        public string FilePath { get; set; }
        [Title("Email Recipients")]
        public List<string> EmailAddresses { get; set; }
        /// <summary>
        /// When false, rows are split into one file per SourceFilename value rather than combined
        /// into a single file.
        /// </summary>
        [Title("One File?"), Description("Should the csv's be placed into one file. (if this is false, they will be grouped into a file for each SourceFilename)")]
        public bool OutputOneFile { get; set; }
    }
}
