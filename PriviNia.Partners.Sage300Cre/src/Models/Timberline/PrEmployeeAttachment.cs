using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace PriviNia.Partners.Sage300Cre.Models.Timberline
{
    /// <summary>
    /// A file attached to an employee, plus the outcome of fetching it from Sage300.
    /// </summary>
    public class PrEmployeeAttachment : Sage300CreBase
    {
        /// <summary>
        /// Foreign Key EmployeeSdbId references PrmMasterEmployeeTm SdbId
        /// NOTE: The [ForeignKey()] attribute needs to referenced the column name 
        ///     NOT the collection name (Conventionally in .NET the collection name for this type of  foreign key would be EmployeeAttachments).
        /// </summary>
        [ForeignKey("EmployeeSdbId")]
        public PrmMasterEmployeeTm Employee { get; set; }

        /// <summary>
        /// The Foreign Key associated with the Employee.SdbId
        /// </summary>
        public int EmployeeSdbId { get; set; }

        /// <summary>
        /// The Unique Identifier used in Sage300 to identify the related employee (Employee.Employee).
        /// This value may be filled for posting new Attachment Files directly from Auto-Suite to Sage300
        /// </summary>
        [NotMapped]
        public string EmployeeSageId { get; set; }

        /// <summary>
        /// The binary data of the Imported File.
        /// NOTE: This property is similar to the Flxdoc.Pic Property in that it is of type byte[]
        /// </summary>
        public byte[] FileBytes { get; set; }

        /// <summary>
        /// The name of the imported file;
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// The result of the download attempt from Sage300;
        /// </summary>
        public bool FileDownloadSuccess { get; set; }

        /// <summary>
        /// Related Error Message to the result of the file download attempt from Sage300;
        /// </summary>
        public string FileDownloadErrorMessage { get; set; }
    }
}
