/*
 * Describes one row of the attdtl table: a Target string and a Description, tied by the _idref
 * Guid exposed as AttachmentId. The long record number is non-nullable and defaults to zero.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
    [Table("attdtl")]
    public class AttachmentDetail
    {
        [Column("[_idnum]")]
        public Nullable<Guid> Id { get; set; }
        [Column("[_idref]")]
        public Nullable<Guid> AttachmentId { get; set; }
        [Column("[recnum]")]
        public long RecNum { get; set; }
        [Column("[target]")]
        public string Target { get; set; }
        [Column("dscrpt")]
        public string Description { get; set; }

        public AttachmentDetail()
        {
        }
    }
}
