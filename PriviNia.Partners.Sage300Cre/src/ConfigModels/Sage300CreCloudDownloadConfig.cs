/*
 * Options for a cloud download: whether to build a job cost CSV, and how the CSV is delivered
 * (email flag and recipient list).
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using System.Collections.Generic;

namespace PriviNia.Partners.Sage300Cre.ConfigModels {
    public class Sage300CreCloudDownloadConfig : ConfigBase {
        [Title("Generate Job Cost CSV?")]
        public bool GenerateJobCostCsv { get; set; }
        [Title("Csv Download Options")]
        public CsvDownloadOptions CsvDownloadOptions { get; set; }
    }

    public class CsvDownloadOptions {
        /// <summary>
        /// The description shown to users says this flag is not available for the connector
        /// service.
        /// </summary>
        [Description("Not available for connector service.")]
        public bool SendEmail { get; set; }
        [Title("Email Recipients")]
        public List<string> EmailAddresses { get; set; }
    }

}
