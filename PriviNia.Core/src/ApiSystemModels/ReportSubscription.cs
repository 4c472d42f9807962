/*
 * Links a user and an organization to a report they subscribe to, with the roles attached, an
 * active flag, and subscription, last activation and deactivation dates.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Core.ApiSystemModels
{
    public class ReportSubscription
    {
        public int Id { get; set; }
        public DateTime SubscriptionDate { get; set; }
        public DateTime? DeactivationDate { get; set; }
        public DateTime? LastActivatedDate { get; set; }
        public bool Active { get; set; }

        /// <summary>
        /// JsonIgnore keeps roles out of serialized subscriptions. The report still serializes, and
        /// VelrilinReport ignores its subscription list in turn to avoid a loop.
        /// </summary>
        [JsonIgnore]
        public virtual List<ApplicationRole> Roles { get; set; }

        [ForeignKey(nameof(VelrilinReportId))]
        public virtual VelrilinReport VelrilinReport { get; set; }
        public int VelrilinReportId { get; set; }

        [ForeignKey(nameof(UserId))]
        public ApplicationUser User { get; set; }

        public string UserId { get; set; }

        [ForeignKey(nameof(OrganizationId))]
        public virtual Organization Organization { get; set; }

        public int OrganizationId { get; set; }
    }
}
