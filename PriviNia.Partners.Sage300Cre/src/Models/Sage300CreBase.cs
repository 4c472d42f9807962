/*
 * Shared base of the record models, implementing IServiceDatabaseObject: each record gets a [Key]
 * ServiceDbId, an OrganizationId and Id marked [UniqueIdentifier], created and modified times and
 * a Download flag.
 */
using System;
using System.ComponentModel.DataAnnotations;
using PriviNia.Core.RecordProcessor;
using PriviNia.Core.ServiceDatabase;

namespace PriviNia.Partners.Sage300Cre.Models
{
    public abstract class Sage300CreBase : IServiceDatabaseObject
    {
        [Key]
        public int ServiceDbId { get; set; }

        [UniqueIdentifier]
        public int OrganizationId { get; set; }

        public DateTime CreatedUtc { get; set; }

        public DateTime ModifiedUtc { get; set; }

        public int? OriginalConformedObjectId { get; set; }

        /// <summary>
        /// Id is capped at 128 characters.
        /// </summary>
        [MaxLength(128)]
        [UniqueIdentifier]
        public string Id { get; set; }

        public bool Download { get; set; }
    }
}
