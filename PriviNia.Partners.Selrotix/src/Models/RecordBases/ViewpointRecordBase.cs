/*
 * Supplies the columns every Viewpoint record shares: database key, organization, timestamps,
 * download status, a deletion flag and the Viewpoint KeyId.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Core;
using PriviNia.Core.Integrations;
using PriviNia.Core.RecordProcessor;
using PriviNia.Core.ServiceDatabase;

namespace PriviNia.Partners.Selrotix.Models.RecordBases
{
    /// <summary>
    /// Base class for Viewpoint ServicePlusDatabases in the ConformedDbContainer
    /// </summary>
    public abstract class ViewpointRecordBase : IServiceDatabaseObject
    {
        /// <summary>
        /// ServiceDbId is the second column of the clustered unique index whose first column is
        /// OrganizationId, so rows are stored grouped by organization.
        /// </summary>
        [Key]
        [Index("AK_OrganizationId_PrimaryKey", 2, IsClustered = true, IsUnique = true)]
        public int ServiceDbId { get; set; }

        [UniqueIdentifier]
        [Index("AK_OrganizationId_PrimaryKey", 1, IsClustered = true, IsUnique = true)]
        public int OrganizationId { get; set; }

        /// <summary>
        /// Marked as Computed, so Entity Framework reads this value from the database and does not
        /// write it.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public DateTime CreatedUtc { get; set; }

        public DateTime ModifiedUtc { get; set; }
        public int? OriginalConformedObjectId { get; set; }
        public int? OriginalSourceServiceId { get; set; }
        public bool Download { get; set; }

        [DoNotUpdate]
        public string DownloadErrorMessage { get; set; }

        [DoNotUpdate]
        public string DownloadExceptionText { get; set; }

        [DoNotUpdate]
        public DateTime? LastDownloadAttemptUtc { get; set; }

        [DoNotUpdate]
        public DownloadErrorCode? DownloadErrorCode { get; set; }

        /// <summary>
        /// Set to true by the deletion models when the row matches a deleted key but its KeyId
        /// differs from the one Viewpoint still holds.
        /// </summary>
        public bool Deleted { get; set; }

        [UniqueIdentifier(CanBeNull = true)]
        public long? KeyId { get; set; }

        /// <summary>
        /// ModifiedUtc starts at the construction time in UTC; values loaded from the database
        /// replace it.
        /// </summary>
        protected ViewpointRecordBase()
        {
            this.ModifiedUtc = DateTime.UtcNow;
        }
    }
}
