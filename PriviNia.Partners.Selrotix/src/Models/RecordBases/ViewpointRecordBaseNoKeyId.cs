/*
 * Offers a reduced, non-abstract record base that has a key, an organization and timestamps, but
 * no KeyId, Deleted flag or download fields.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Core.RecordProcessor;
using PriviNia.Core.ServiceDatabase;

namespace PriviNia.Partners.Selrotix.Models.RecordBases
{
    /// <summary>
    /// Baseclass for Viewpoint ServicePlusDatabases in the ConformedDbContainer that doesn't use KeyId in its UniqueIdentifier
    /// </summary>
    public class ViewpointRecordBaseNoKeyId : IServiceDatabaseObject
    {
        [Key]
        [Index("AK_OrganizationId_PrimaryKey", 2, IsClustered = true, IsUnique = true)]
        public int ServiceDbId { get; set; }

        /// <summary>
        /// OrganizationId is the first column both of the clustered unique index it shares with
        /// ServiceDbId and of IX_VPRecordConstraint.
        /// </summary>
        [UniqueIdentifier]
        [Index("AK_OrganizationId_PrimaryKey", 1, IsClustered = true, IsUnique = true)]
        [Index("IX_VPRecordConstraint", 1)]
        public int OrganizationId { get; set; }

        /// <summary>
        /// Computed by the database, so Entity Framework does not write it.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public DateTime CreatedUtc { get; set; }

        public DateTime ModifiedUtc { get; set; }

        public int? OriginalConformedObjectId { get; set; }
    }
}
