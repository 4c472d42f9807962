/*
 * Maps rows of the jobphs table to one phase of a job, holding its number and name, its billing
 * amount and its retainage, keyed by a nullable Guid and by the recnum column.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
    [Table("jobphs")]
    public class JobPhase
    {
        [Column("[_idnum]")]
        public Guid? Id { get; set; }
        [Column("[recnum]")]
        public int JobId { get; set; }
        [Column("phsnme")]
        public string Name { get; set; }
        [Column("phsnum")]
        public string Number { get; set; }
        [Column("bllamt")]
        public decimal? BllAmount { get; set; }
        [Column("retain")]
        public decimal? Retainage { get; set; }
    }
}
