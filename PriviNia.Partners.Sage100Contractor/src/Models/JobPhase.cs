using PriviNia.Core.Contracts;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Models
{
    /// <summary>
    /// Represents a phase on the job
    /// </summary>
    public class JobPhase : Sage100ContractorBase
    {
        /// <summary>
        /// Gets or sets the unique line identifier of the job that the phase belongs to.
        /// </summary>
        public int JobId { get; set; }

        /// <summary>
        /// Gets or sets the globally unique descriptive name of the phase.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the globally unique phase number.
        /// </summary>
        public string Number { get; set; }

        /// <summary>
        /// Both amounts are nullable, so an absent value stays null instead of 0.
        /// </summary>
        public decimal? BllAmount { get; set; }
        public decimal? Retainage { get; set; }


        /// <summary>
        /// Nullable key, so a phase row can exist without a loaded Job even though JobId is
        /// required.
        /// </summary>
        [ForeignKey("Job")]
        public int? Job_ServiceDbId { get; set; }
        public Job Job { get; set; }


    }
}
