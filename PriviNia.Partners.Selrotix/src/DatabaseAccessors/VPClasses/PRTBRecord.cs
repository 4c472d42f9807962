/*
 * Holds one time entry row with an employee number, posting date, job, phase, earnings code, hours
 * and shift, on top of what ViewpointRecordBase provides.
 */
using PriviNia.Core.Extensions;
using PriviNia.Partners.Selrotix.Models.RecordBases;
using System;

namespace PriviNia.Partners.Selrotix.DatabaseAccessors.VPClasses
{
	public class PRTBRecord : ViewpointRecordBase
	{
		public int Employee { get; set; }
		public DateTime PostingDate { get; set; }
		public string Job { get; set; }
		public string Phase { get; set; }
		public int Earncode { get; set; }
		public decimal Hours { get; set; }
		public int Shift { get; set; }
	}
}
