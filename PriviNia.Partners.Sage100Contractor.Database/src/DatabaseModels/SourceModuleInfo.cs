/*
 * Maps rows of the source table to objects, pairing an identifier and record number with a source
 * name and description. Unlike the other models, its Table name is bracketed and its Id is
 * non-nullable.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
    // All modules store source information (PO, PAY, etc.)
    [Table("[source]")]
    public class SourceModuleInfo
    {
        [Column("[_idnum]")]
        public Guid Id { get; set; }

        [Column("[recnum]")]
        public int RecordNumber { get; set; }

        [Column("[srcnme]")]
        public string SourceName { get; set; }

        [Column("[srcdsc]")]
        public string SourceDescription { get; set; }
    }
}
