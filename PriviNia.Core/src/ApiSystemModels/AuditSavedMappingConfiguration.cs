/*
 * Stored mapping state for one organization between a source and a target system object type, with
 * an optional conformed type, recording who created it; the state and options are kept as raw JSON
 * text.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Core.ApiSystemModels
{
	public class AuditSavedMappingConfiguration
	{
		public int Id { get; set; }

		[ForeignKey("Organization_Id")]
		public virtual Organization Organization { get; set; }
		public int Organization_Id { get; set; }

		public int SourceSystemObjectInfo_Id { get; set; }

		[ForeignKey("SourceSystemObjectInfo_Id")]
		public virtual SystemObjectInfo SourceSystemObjectInfo { get; set; }

		public int TargetSystemObjectInfo_Id { get; set; }

		[ForeignKey("TargetSystemObjectInfo_Id")]
		public virtual SystemObjectInfo TargetSystemObjectInfo { get; set; }

		public int? ConformedSystemObjectInfo_Id { get; set; }

		[ForeignKey("ConformedSystemObjectInfo_Id")]
		public virtual SystemObjectInfo ConformedSystemObjectInfo { get; set; }

        [ForeignKey(nameof(CreatedByUser_Id))]
        public ApplicationUser CreatedByUser { get; set; }
        public string CreatedByUser_Id { get; set; }

        /// <summary>
        /// Computed means Entity Framework never writes this column and reads the database value
        /// back after saves.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public DateTime CreatedUtc { get; set; }
        
		/// <summary>
		/// Opaque JSON strings; nothing here parses them.
		/// </summary>
		public string StateJson { get; set; }
		public string OptionsJson { get; set; }
	}
}
