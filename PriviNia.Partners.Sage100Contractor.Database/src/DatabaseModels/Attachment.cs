/*
 * Describes one row of the atchmt table as two pairs of a table name and a record number.
 * TableName and TableRecNum form one pair, and ParentTableName and ParentTableRecNum form the
 * other. Record numbers are non-nullable long, so unset ones read as zero.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
    [Table("atchmt")]
    public class Attachment
    {
        [Column("[_idnum]")]
        public Nullable<Guid> Id { get; set; }
        [Column("[_idref]")]
        public Nullable<Guid> AttachmentId { get; set; }
        [Column("[recnum]")]
        public long RecNum { get; set; }
        [Column("[tblnme]")]
        public string TableName { get; set; }
        [Column("[tblrec]")]
        public long TableRecNum { get; set; }
        [Column("[prntbl]")]
        public string ParentTableName { get; set; }
        [Column("[prnrec]")]
        public long ParentTableRecNum { get; set; }

        public Attachment()
        {
        }
    };
}
