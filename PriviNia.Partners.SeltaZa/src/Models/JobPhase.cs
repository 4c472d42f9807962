/*
 * Describes a cost phase of a job, linked to its Job through the optional JobSdbId key.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Core.RecordProcessor;
using PriviNia.Core.ServiceDatabase;
using Varchar = System.ComponentModel.DataAnnotations.MaxLengthAttribute;

namespace PriviNia.Partners.SeltaZa.Models
{
    public class JobPhase : SeltaZaBase
    {
        public string Description { get; set; }
        /// <summary>
        /// JobNumber and CostType are tagged UniqueIdentifier like the inherited OrganizationId,
        /// CompanyCode and Code; the Varchar alias is MaxLengthAttribute, capping them at 10 and 3
        /// characters.
        /// </summary>
        [UniqueIdentifier]
        [Varchar(10)]
        public string JobNumber { get; set; }
        [ForeignKey(nameof(JobSdbId))]
        public Job Job { get; set; }
        public int? JobSdbId { get; set; }
        [UniqueIdentifier]
		[Varchar(3)]
        public string CostType { get; set; }
        public string UnitofMeasure { get; set; }
        public decimal? OriginalEstQuantity { get; set; }
        public decimal? OriginalEstCost { get; set; }
        public decimal? OriginalEstHours { get; set; }
        public string Status { get; set; }

    }
}
