/*
 * Legacy scheduling entry, marked Obsolete in favour of ServiceScheduleSequence, that gives a
 * service a sequence number for an organization and gates runs with JSON date rules. Organization
 * and service form a unique index, so a service appears once per organization.
 */
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.RuleEngine;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;


namespace PriviNia.Core.Scheduler
{
    [Obsolete("Retired in favor of ServiceScheduleSequence")]
    public class ServiceSequence
    {
        public ServiceSequence()
        {
            ServiceSequenceSchedules = new List<ServiceSequenceSchedule>();
        }

        public int Id { get; set; }

        [ForeignKey("Organization_Id")]
        public virtual Organization Organization { get; set; }
        [Index("IX_ServiceSequence_OrganizationId_ServiceId", IsUnique = true, Order = 1)]
        public int? Organization_Id { get; set; }

        [ForeignKey("Service_Id")]
        public virtual Service Service { get; set; }
        [Index("IX_ServiceSequence_OrganizationId_ServiceId", IsUnique = true, Order = 2)]
        public int Service_Id { get; set; }
        
        public int Sequence { get; set; }

        public string DateRules { get; set; }

        public ICollection<ServiceSequenceSchedule> ServiceSequenceSchedules { get; set; }

        /// <summary>
        /// Null or whitespace rules allow any date. Otherwise the JSON array is deserialized and
        /// each rule is compiled lazily; All stops at the first false, so with rules [passes,
        /// fails, x] the third is never compiled and the result is false. An empty array yields
        /// true.
        /// </summary>
        public bool CanRunOnDate(DateTime requestedStartDateTime)
        {
            if (string.IsNullOrWhiteSpace(DateRules))
            {
                return true;
            }

            var rules = JsonConvert.DeserializeObject<Rule[]>(DateRules);

            var engine = new RuleEngine.RuleEngine();
            return rules.Select(r => engine.CompileRule<DateTime>(r)).All(compiledRule => compiledRule(requestedStartDateTime));
        }
    }
}
