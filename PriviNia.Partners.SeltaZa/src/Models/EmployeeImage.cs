/*
 * Stored image for an employee, linked through two nullable keys to an Employee, an
 * EmployeeOnBoard, both or neither.
 */
using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Core.RecordProcessor;

namespace PriviNia.Partners.SeltaZa.Models
{
    public class EmployeeImage : SeltaZaBase
    {
        [ForeignKey("EmployeeSdbId")]
        public virtual Employee Employee { get; set; }
        public int? EmployeeSdbId { get; set; }

        [ForeignKey("EmployeeOnBoardSdbId")]
        public virtual EmployeeOnBoard EmployeeOnBoard { get; set; }
        public int? EmployeeOnBoardSdbId { get; set; }

        public string Drawer { get; set; }
        /// <summary>
        /// Raw image bytes; ImageType and ImageDescription describe them as plain text.
        /// </summary>
        public byte[] ImageFile { get; set; }
        public string ImageType { get; set; }
        public string ImageDescription { get; set; }
        public string EmployeeCode { get; set; }

        /// <summary>
        /// The only field in this class tagged both DoNotInsert and DoNotUpdate.
        /// </summary>
        [DoNotInsert]
        [DoNotUpdate]
        public string DocumentId { get; set; }
    }
}
