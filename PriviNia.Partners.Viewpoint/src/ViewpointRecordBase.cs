/*
 * An abstract base for Viewpoint record entities that holds the identity, organization, key,
 * company and audit timestamp columns they share.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data;

namespace PriviNia.Partners.Viewpoint
{
    public abstract class ViewpointRecordBase
    {
        /// <summary>
        /// Generally not to be used in manual inserts.
        /// </summary>
        public int Id { get; set; }
        public int OrganizationId { get; set; }

        /// <summary>
        /// Because this is marked Computed, Entity Framework leaves it out of inserts and updates
        /// and reads the value back from the database.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public DateTime? CreatedUtc { get; set; }

        public DateTime? ModifiedUtc { get; set; }
        public long KeyId { get; set; }
        public int Company { get; set; }

        protected ViewpointRecordBase()
        {
            // Each instance built this way starts with the current UTC time, and any value loaded
            // from the database replaces it.
            ModifiedUtc = DateTime.UtcNow;
        }

        protected ViewpointRecordBase(DataRow dr, int organizationId)
        {
        }
    }
}
