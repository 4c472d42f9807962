using System;
using System.ComponentModel.DataAnnotations;
using PriviNia.Core.ServiceDatabase;

namespace PriviNia.Partners.GenericConnector.Models
{
    /// <summary>
    /// Base of the Generic SDB's own records. The migration configuration gives every table of a
    /// type deriving from it a unique index on (OrganizationId, Id), rows with no Id exempt.
    /// </summary>
    public abstract class GenericConnectorBase : IServiceDatabaseObject
    {
        [Key]
        public int ServiceDbId { get; set; }

        public int? OriginalConformedObjectId { get; set; }

        public int OrganizationId { get; set; }

        [MaxLength(300)]
        public string Id { get; set; }

        public DateTime CreatedUtc { get; set; }

        public DateTime ModifiedUtc { get; set; }
    }
}
