/*
 * Places a service at a numbered step of an integration, with a default configuration string and a
 * flag that excludes the step from the schedule.
 */
using PriviNia.Core.ApiSystemModels;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Core.ApiSystemModels
{
    public class IntegrationSequence
    {
        public int Id { get; set; }
        public int Integration_Id { get; set; }
        public int Service_Id { get; set; }

        [ForeignKey(nameof(Integration_Id))]
        public Integration Integration { get; set; }

        [ForeignKey(nameof(Service_Id))]
        public virtual Service Service { get; set; }

        /// <summary>
        /// No index constrains Sequence, so two steps of one integration can carry the same number.
        /// </summary>
        public int Sequence { get; set; }
        public string DefaultConfiguration { get; set; }
        public bool ExcludeFromSchedule { get; set; }
    }
}
