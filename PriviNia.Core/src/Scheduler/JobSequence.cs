/*
 * One step of a service sequence schedule, naming a resource and job type, its Sequence position,
 * a ContinueWithoutFinish flag and date rules text.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Core.Scheduler
{
    public class JobSequence
    {
        public int Id { get; set; }
        /// <summary>
        /// The foreign key comes from the ServiceSequenceSchedule_Id column below.
        /// </summary>
        [ForeignKey("ServiceSequenceSchedule_Id")]
        public virtual ServiceSequenceSchedule ServiceSequenceSchedule { get; set; }
        public int ServiceSequenceSchedule_Id { get; set; }

        public string ResourceId { get; set; }
        public JobType JobType { get; set; }
        public int Sequence { get; set; }
        public bool ContinueWithoutFinish { get; set; }
        public string DateRules { get; set; }
    }
}
