/*
 * Named component of an integration with its config type, display labels and allowed directions; a
 * composite unique index on Integration_Id then Name makes names unique within one integration.
 */
using PriviNia.Core.Integrations;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Core.ApiSystemModels
{
    public class IntegrationComponent
    {
        public int Id { get; set; }

        [Index("IX_IntegrationComponent_Name", 2, IsUnique = true)]
        [MaxLength(128)]
        public string Name { get; set; }

        public string DisplayName { get; set; }

        public string ConfigClrAssemblyQualifiedName { get; set; }

        [Index("IX_IntegrationComponent_Name", 1, IsUnique = true)]
        public int Integration_Id { get; set; }

        [ForeignKey("Integration_Id")]
        public Integration Integration { get; set; }

        public string DisplaySourceName { get; set; }
        public string DisplayTargetName { get; set; }

        /// <summary>
        /// The DefaultValue attribute is only metadata; a new instance still holds the enum's zero
        /// value until it is set.
        /// </summary>
        [DefaultValue("0")]
        public IntegrationComponentDirection AllowedDirections { get; set; }
    }
}
