/*
 * Stores messages raised for a job event, indexed by job id and event, and arranged as a tree
 * through an optional parent notification.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Core.ApiSystemModels
{
    public class JobNotification
    {
        public int Id { get; set; }
        /// <summary>
        /// IX_JobEvent is not unique, so one job can log many notifications for the same event.
        /// </summary>
        [Index("IX_JobEvent",1)]
        public Guid JobId { get; set; }
        [Index("IX_JobEvent", 2)]
        public JobEvent JobEvent { get; set; }

        public string Message { get; set; }

        [ForeignKey(nameof(ParentNotification_Id))]
        public JobNotification ParentNotification { get; set; }
        public int? ParentNotification_Id { get; set; }

        public ICollection<JobNotification> ChildNotifications { get; set; } = new List<JobNotification>();
    }
}
