using Velrilin.Core.InterfaceSystem;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Velrilin.Core.InterfaceSystem
{
    /// <summary>
    /// Code and Version each appear as a segment of a DataObjectPath. The Code is limited to 50
    /// characters.
    /// </summary>
    [Table("SystemInterfaces", Schema = "Platform")]
    public class SystemInterface
    {
        public int Id { get; set; }

        public string Name { get; set; }

        [MaxLength(50)]
        public string Code { get; set; }

        public int Version { get; set; }

        public string Description { get; set; }


        /// <summary>
        /// This is the FK to Organization.Id of the partner system that this interface is associated with.
        /// </summary>
        public Organization PartnerSystem { get; set; }
        /// <summary>
        /// This is required, unlike SystemId, which can be null.
        /// </summary>
        public int PartnerSystemId { get; set; }

        /// <summary>
        /// If not null, this is the FK to Organization.Id of the system that this interface is associated with.
        /// </summary>
        public int? SystemId { get; set; }
    }
}
