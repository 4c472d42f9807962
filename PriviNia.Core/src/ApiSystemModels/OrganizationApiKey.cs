/*
 * Stores a named API key and secret issued to an organization, with a scope string and a creation
 * time.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Core.ApiSystemModels
{
    public class OrganizationApiKey
    {
        public int Id { get; set; }

        public int Organization_Id { get; set; }

        [ForeignKey(nameof(Organization_Id))]
        public virtual Organization Organization { get; set; }

        /// <summary>
        /// ApiKey is unique across all organizations, and the 100-character limit keeps it usable
        /// as an index key.
        /// </summary>
        [MaxLength(100)]
        [Index(IsUnique = true)]
        public string ApiKey { get; set; }

        public string ApiSecret { get; set; }

        public DateTime CreatedUtc { get; set; }

        public string Name { get; set; }

        public string Scope { get; set; }
    }
}
