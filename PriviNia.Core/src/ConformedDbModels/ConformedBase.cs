using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Core.ApiSystemModels;

namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Base of every conformed table: the key, the owning organization (column Organization_Id),
    /// the created/modified stamps and the service and source row that created and last modified
    /// the record, as the conformed SQL generators read and write them.
    /// </summary>
    public abstract class ConformedBase : IConformedObject
    {
        [Key]
        public int Id { get; set; }

        [ForeignKey("Organization_Id")]
        public Organization Organization { get; set; }

        public int Organization_Id { get; set; }

        int IConformedObject.OrganizationId => Organization_Id;

        public DateTime CreatedUtc { get; set; }

        public DateTime ModifiedUtc { get; set; }

        public string OriginalClientObjectId { get; set; }

        public int OriginalSourceServiceId { get; set; }

        public int OriginalSourceObjectId { get; set; }

        public int ModifiedSourceServiceId { get; set; }

        public int ModifiedSourceObjectId { get; set; }
        public bool Deleted { get; set; }
    }
}
