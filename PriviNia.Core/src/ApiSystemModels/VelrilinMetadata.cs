/*
 * Entity recording one copy run between a source object and a target object, with read, insert,
 * update and failure counts plus start and end times. A record is created when the run starts and
 * is filled in later by CompleteMetadataRecord.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Core.ApiSystemModels
{
	[Table("VelrilinMetadata")]
	public class VelrilinMetadata
	{

		public int Id { get; set; }

		public Organization Organization { get; set; }
		public Service Service { get; set; }
		public string SourceDatabase { get; set; }
		public string SourceObject { get; set; }
		public string TargetDatabase { get; set; }

		public string TargetObject { get; set; }
		public int RecordsReadFromSource { get; set; }

		public int RecordsInsertedInTarget { get; set; }
		public int RecordsUpdatedInTarget { get; set; }
		public int InsertFailures { get; set; }
		public int UpdateFailures { get; set; }
		public int GeneralFailures { get; set; }

		public DateTime StartTime { get; set; } 
		public DateTime EndTime { get; set; }

        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public DateTime CreatedUtc { get; set; }

		/// <summary>
		/// Only StartTime is set here, and EndTime keeps the default DateTime value until
		/// CompleteMetadataRecord runs.
		/// </summary>
		public VelrilinMetadata()
		{
			StartTime = DateTime.UtcNow;
					
		}

		/// <summary>
		/// Organization and service are optional. StartTime is the current UTC time, and EndTime
		/// stays DateTime.MaxValue until CompleteMetadataRecord overwrites it.
		/// </summary>
		public VelrilinMetadata(string sourceDatabase, string sourceObject, string targetDatabase, string targetObject, Organization organization = null, Service service = null)
		{
            this.Organization = organization;
            this.Service = service;
			SourceDatabase = sourceDatabase;
			SourceObject = sourceObject;
			TargetDatabase = targetDatabase;
			TargetObject = targetObject;

			StartTime = DateTime.UtcNow;
		    EndTime = DateTime.MaxValue;
		}

		/// <summary>
		/// Overwrites every count, so any count left out becomes zero. For example, passing
		/// recordsReadFromSource 100 and recordsInsertedInTarget 90 leaves the other four at 0. It
		/// sets EndTime to the current UTC time and returns the same instance for chaining.
		/// </summary>
		public VelrilinMetadata CompleteMetadataRecord(
			int recordsReadFromSource = 0,
			int recordsInsertedInTarget = 0,
			int recordsUpdatedInTarget = 0,
			int insertFailures = 0, 
			int updateFailures = 0,
			int generalFailures = 0)
		{
			RecordsReadFromSource = recordsReadFromSource;
			RecordsInsertedInTarget = recordsInsertedInTarget;
			RecordsUpdatedInTarget = recordsUpdatedInTarget;
			InsertFailures = insertFailures;
			UpdateFailures = updateFailures;
			GeneralFailures = generalFailures;
			EndTime = DateTime.UtcNow;
			return this;

		}
	}
}
