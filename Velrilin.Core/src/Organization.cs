/*
 * Maps rows of dbo.Organizations for Entity Framework. Name is stored in column OrganizationName,
 * and Code in UrlPart with a 20-character limit. DisplayName is capped at 150 characters.
 */
using Velrilin.Core.InterfaceSystem;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Velrilin.Core
{
    [Table("Organizations", Schema = "dbo")]
    public class Organization
    {
        public int Id { get; set; }
        [Column("OrganizationName")]
        public string Name { get; set; }
        [MaxLength(20)]
        [Column("UrlPart")]
        public string Code { get; set; }

        public Guid OrganizationKey { get; set; }

        public Guid CosmosDbPartitionKey { get; set; }

        public int? ManagedBy { get; set; }

        [MaxLength(150)]
        public string DisplayName { get; set; }

        public WorkspaceType? Type { get; set; }
    }
}
