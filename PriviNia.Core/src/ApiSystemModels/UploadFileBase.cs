/*
 * Entity stored in the UploadFiles table, describing an uploaded file by type, name, location,
 * status and uploading user name. Links to a service and an organization are optional nullable
 * foreign keys, and the database fills CreatedUtc.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Core.ApiSystemModels
{
	[Table("UploadFiles")]
	public class UploadFileBase
	{
		public int Id { get; set; }

		public string FileType { get; set; }

		public string FileName { get; set; }

		public string FileLocation { get; set; }

	    [Required]
	    [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
	    public DateTime CreatedUtc { get; set; }

        public string FileStatus { get; set; }

		[ForeignKey("Service_Id")]
        public virtual Service Service { get; set; }

		[ForeignKey("Organization_Id")]
		public virtual Organization Organization { get; set; }

		public int? Service_Id { get; set; }

        public int? Organization_Id { get; set; }

        public string UserName { get; set; }

	}
}
