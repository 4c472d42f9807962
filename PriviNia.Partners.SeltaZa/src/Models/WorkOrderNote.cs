/*
 * Holds a work order note; NotesType and NotesTopic are tagged UniqueIdentifier and capped at 60
 * and 20 characters by the MaxLength alias, while NotesText has no length attribute.
 */
using PriviNia.Core.RecordProcessor;
using MaxLength = System.ComponentModel.DataAnnotations.MaxLengthAttribute;

namespace PriviNia.Partners.SeltaZa.Models
{
    public class WorkOrderNote : SeltaZaBase
    {
        [UniqueIdentifier]
        [MaxLength(60)]
        public string NotesType { get; set; }
        [UniqueIdentifier]
        [MaxLength(20)]
        public string NotesTopic { get; set; }
        public string NotesText { get; set; }
    }
}
