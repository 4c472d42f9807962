/*
 * Holds one attachment: its file bytes, file name, target path and description, keyed by
 * ServiceDbId.
 */
using System.ComponentModel.DataAnnotations;

namespace PriviNia.Partners.Selrotix.Models
{
    public class Attachment
    {
        [Key]
        public int ServiceDbId { get; set; }
        public byte[] File { get; set; }
        public string FileName { get; set; }
        public string TargetPath { get; set; }
        public string Description { get; set; }
    }
}
