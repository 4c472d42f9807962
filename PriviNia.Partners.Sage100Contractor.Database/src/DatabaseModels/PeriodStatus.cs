/*
 * Maps rows of the prdsts table to one integer status per posting year and period, all nullable
 * and keyed by a Guid; the class does not define what the status codes mean.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
    [Table("prdsts")]
    public class PeriodStatus
    {
        [Column("[_idnum]")]
        public Guid? Id { get; set; }
        [Column("[postyr]")]
        public int? PostingYear { get; set; }
        [Column("[actprd]")]
        public int? Period { get; set; }
        [Column("[status]")]
        public int? Status { get; set; }
    }
}
