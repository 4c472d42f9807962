/*
 * Time entry for one employee: EmployeeId is required, while the job, phase and job-phase links
 * are optional because their ids are nullable. Each ForeignKey attribute names the int id property
 * behind the virtual navigation beside it.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Partners.Selrotix.Models.RecordBases;

namespace PriviNia.Partners.Selrotix.Models
{
	public class TimeEntry : ViewpointRecordBase
	{
		public int EmployeeId { get; set; }
		[ForeignKey(nameof(EmployeeId))]
		public virtual Employee Employee { get; set; }
		
		public int? JobId { get; set; }
		[ForeignKey(nameof(JobId))]
		public virtual Job Job { get; set; }

		public int? PhaseId { get; set; }
		[ForeignKey(nameof(PhaseId))]
		public virtual Phase Phase { get; set; }

		public int? JobPhaseId { get; set; }
		[ForeignKey(nameof(JobPhaseId))]
		public virtual JobPhase JobPhase { get; set; }

		/// <summary>
		/// A plain string kept beside PhaseId; nothing here keeps the two in agreement.
		/// </summary>
		public string PhaseCode { get; set; }
		public DateTime Date { get; set; }
		public DateTime PayrollEndDate { get; set; }
		public decimal Hours { get; set; }
		public decimal Rate { get; set; }
        public int? EarningsCode { get; set; }

        public string SdbStatus { get; set; }
	}
}
