/*
 * Holds the settings for the Sage 100 Contractor cache writer. The readers read the database
 * connection string on every query, and ApplyFilterAsync uses the upload mode and the deletion
 * audit flag.
 */
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;
using System;

namespace PriviNia.Partners.Sage100Contractor.CacheWriter
{
    public class Sage100ContractorCacheWriterConfig : CacheWriterConfig
    {
        [Title("Sage 100 Contractor Database Connection String")]
        public string Sage100ContractorDbConnectionString { get; set; }
        /// <summary>
        /// The writer's constructor registers each of these per-object sections with the matching
        /// reader.
        /// </summary>
        public CacheWriterObjectConfig JobConfig { get; set; }
        public CacheWriterObjectConfig ClientConfig { get; set; }
        public CacheWriterObjectConfig VendorConfig { get; set; }
        public CacheWriterObjectConfig ArInvoiceConfig { get; set; }
        public CacheWriterObjectConfig ApInvoiceConfig { get; set; }


        public CacheWriterObjectConfig ClientTypeConfig { get; set; }

        /// <summary>
        /// DataObjectUrl reads this setting, but the URL it builds is taken from the data object
        /// pointer.
        /// </summary>
        public SystemInterfaceConfig SystemInterfaceConfig { get; set; }

        /// <summary>
        /// A null value, like any mode other than SendDeltas, makes ApplyFilterAsync send every
        /// row.
        /// </summary>
        [Title("Stream Upload Mode")]
        [Description("If set to Delta, only objects with changes will be sent to SDB. If set to Full, all objects will be sent. Default is Full, but Delta is preferred. CURRENTLY ONLY IMPLEMENTED FOR VIEWPOINT.")]
        public virtual StreamUploadMode? StreamUploadMode { get; set; }

        /// <summary>
        /// This flag is consulted only inside the SendDeltas branch of ApplyFilterAsync. With any
        /// other mode it has no effect.
        /// </summary>
        [Title("Audit Sage100 Deletions")]
        [Description("If this is enabled we will read deleted records from the customers Sage100 Database and place them in a deleted history table. This deleted meta-data can then be accessed by outside systems on what to do with deleted records.")]
        public bool AuditSage100Deletions { get; set; } 
    }
}
