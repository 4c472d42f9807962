/*
 * Abstract base for records keyed by organization and code, with timestamps and a Download flag
 * but no company code property.
 */
using PriviNia.Core.RecordProcessor;
using PriviNia.Core.ServiceDatabase;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.SeltaZa.Models
{
    public abstract class SeltaZaBaseWithoutCompanyCode : SdbBase, ISpectrumBase, IServiceDatabaseObject
    {
        [UniqueIdentifier]
        public int OrganizationId { get; set; }

        [UniqueIdentifier]
        [MaxLength(300)]
        public string Code { get; set; }

        /// <summary>
        /// Computed: Entity Framework reads CreatedUtc back from the database and never writes it,
        /// while ModifiedUtc must be set by code.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public DateTime CreatedUtc { get; set; }
        public DateTime ModifiedUtc { get; set; }

        public int? OriginalConformedObjectId { get; set; }

        public bool Download { get; set; }
    }
}
