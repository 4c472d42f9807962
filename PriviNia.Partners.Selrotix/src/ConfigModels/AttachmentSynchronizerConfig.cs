/*
 * Settings for pulling report output in as attachments on invoice records. A day window bounds
 * which records are checked. Each entry in the attachment array pairs a report path with a target
 * attachment type, a file directory, a description, and a script predicate that decides per record
 * whether that attachment applies.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using System;
using System.Linq;

namespace PriviNia.Partners.Selrotix.ConfigModels
{
    /// <summary>
    /// Holds Information on how Attachments should be loaded from Velrilin
    /// </summary>
    public  class AttachmentSynchronizerConfig:ConfigBase
    {
        [Title("Specifies how many days' worth of records will be checked - compares today to CreatedUtc. Only invoices without attachments will be processed.")]
        public int DaysToProcessInvoices { get; set; }

        [Title("Specifies which invoices get ")]
        public AttachmentSynchronizerConfigInfo[] AttachmentConfigs { get; set; }
    }

    /// <summary>
    /// One entry per report to attach; nothing here enforces unique report paths, so two entries
    /// may name the same report.
    /// </summary>
    public class AttachmentSynchronizerConfigInfo
    {
        [Title("Specify the type you'd like the attachment to be attached to.")]
        public AttachmentType TargetAttachmentType { get; set; }

        [Title("Specify the report you would like to load from Velrilin.")]
        public string ReportPath { get; set; }

        /// <summary>
        /// Kept as raw script text; nothing in this type compiles or checks it, so syntax errors
        /// only surface where the script is run.
        /// </summary>
        [Title("Specify the script (with return statement) that will be run to determine whether or not this attachment will get a record. The globals available are ConformedRecord (representing the conformed record) and SdbRecord (representing the service database record). If blank or white space,the config will be ignored.")]
        public string Predicate { get; set; }

        [Title("Specify what directory the file should go in.")]
        public string TargetFileDirectory { get; set; }

        [Title("The description that will be applied to the attachment when inserted into Viewpoint.")]
        public string Description { get; set; }
    }
}
