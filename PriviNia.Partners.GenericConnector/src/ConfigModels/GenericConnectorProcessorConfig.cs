/*
 * Settings for the processor that handles uploaded objects: code generator options, logging
 * detail, batch size, whether duplicate checks are skipped on insert, delete handling for delta
 * uploads, and whether unique key strings are trimmed.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Partners.GenericConnector.CodeGen;

namespace PriviNia.Partners.GenericConnector.ConfigModels
{
    public class GenericConnectorProcessorConfig : ConfigBase
    {
        public VelrilinAssemblyGeneratorConfiguration VelrilinAssemblyGeneratorConfiguration { get; set; }

        [Title("Verbose logging")]
        [Description("When turned on, we'll log more than you ever wanted, including the code generated while processing objects.")]
        public bool VerboseLogging { get; set; }

        /// <summary>
        /// Nullable bools here and below let an unset value be told apart from an explicit false.
        /// </summary>
        [Title("Attempt to mass insert records without checking for duplicates. Don't use unless you know what you're doing.")]
        public bool? AttemptMassInsert { get; set; }

        /// <summary>
        /// Null means no batch size was given, leaving the choice to whatever consumes this model.
        /// </summary>
        [Title("Number of records to process in one batch (defaults to 50,000).")]
        public int? NumberToProcessInBatches { get; set; }

        [Title("Delete options for use when uploading deltas only.")]
        public DeleteOptions DeleteOptions { get; set; }

        [Title("Trim Unique Identifier Properties")]
        [Description("When turned on, string properties specified as part of the Unique Keys of this type will be trimmed.")]
        public bool? TrimUniqueIdentifierProperties { get; set; }
    }
}
