/*
 * Maps a record id of one system object type to the matching record id of another type within an
 * organization.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Core.ApiSystemModels
{
    public class ServiceDatabaseSystemKey
    {
        public int Id { get; set; }

        [ForeignKey(nameof(ObjectOneInfo_Id))]
        public SystemObjectInfo ObjectOneInfo { get; set; }

        /// <summary>
        /// The unique key covers object one's type and id and object two's type, but not object
        /// two's id. For example, (5, 100, 7) can map to only one type-7 record, and because
        /// OrganizationId is outside the key, this holds across all organizations.
        /// </summary>
        [Index("IX_ServiceDatabaseSystemKey_UniqueMap", 1, IsUnique = true)]
        public int ObjectOneInfo_Id { get; set; }

        [Index("IX_ServiceDatabaseSystemKey_UniqueMap", 2, IsUnique = true)]
        public int ObjectOneServiceDbId { get; set; }

        [ForeignKey(nameof(ObjectTwoInfo_Id))]
        public SystemObjectInfo ObjectTwoInfo { get; set; }

        [Index("IX_ServiceDatabaseSystemKey_UniqueMap", 3, IsUnique = true)]
        public int ObjectTwoInfo_Id { get; set; }

        public int ObjectTwoServiceDbId { get; set; }

        public int OrganizationId { get; set; }
    }
}
