/*
 * Maps rows of dbo.OrganizationApiKeys. Each key belongs to one organization through the
 * Organization_Id foreign key, which the virtual Organization navigation follows. ApiKey is
 * limited to 100 characters.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Velrilin.Core
{
    [Table("OrganizationApiKeys", Schema = "dbo")]
    public class OrganizationApiKey
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int Organization_Id { get; set; }

        [ForeignKey("Organization_Id")]
        public virtual Organization Organization { get; set; }

        [MaxLength(100)]
        public string ApiKey { get; set; }
        public string ApiSecret { get; set; }
        public DateTime CreatedUtc { get; set; }
        public string Scope { get; set; }
    }
}
