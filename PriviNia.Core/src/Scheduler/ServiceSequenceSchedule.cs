/*
 * Organization-owned schedule that groups service schedule sequences, job sequences and date-time
 * entries, with an active flag, optional minutes to wait before starting over an unfinished run,
 * integration metadata as JSON, and archiving fields.
 */
using PriviNia.Core.ApiSystemModels;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Core.Scheduler
{
    public class ServiceSequenceSchedule
    {
        public int Id { get; set; }
        
        public int OrganizationId { get; set; }

        [ForeignKey(nameof(OrganizationId))]
        [Index("IX_OrganizationId", 1)]
        public virtual Organization Organization { get; set; }

        public bool Active { get; set; }

        /// <summary>
        /// Collections start empty so a new schedule can be filled without null checks.
        /// </summary>
        public virtual ICollection<ServiceScheduleSequence> ServiceScheduleSequences { get; set; } = new List<ServiceScheduleSequence>();

        public virtual ICollection<JobSequence> JobSequences { get; set; } = new List<JobSequence>();

        public virtual ICollection<ServiceSequenceScheduleDateTimeInfo> DateTimeInfos { get; set; } = new List<ServiceSequenceScheduleDateTimeInfo>();

        public string Description { get; set; }

        public int? MinutesToWaitBeforeStartingNewScheduleIfPreviousRunIsNotFinished { get; set; }

        public int? IntegrationFeatureResourceId { get; set; }

        public string IntegrationMetadataJson { get; set; }

        public DateTimeOffset? ArchivedDate { get; set; }

        /// <summary>
        /// Second column of IX_OrganizationId, paired with the index attribute on Organization;
        /// Archived and ArchivedDate are separate fields, and nothing here keeps them in step.
        /// </summary>
        [Index("IX_OrganizationId", 2)]
        public bool Archived { get; set; }
    }
}
