using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.RuleEngine;
using Newtonsoft.Json;

namespace PriviNia.Core.Scheduler
{
    /// <summary>
    /// Links a service configuration to a schedule at a given position, with optional date rules.
    /// </summary>
    public class ServiceScheduleSequence
    {
        public int Id { get; set; }
        [ForeignKey("ServiceSequenceSchedule_Id")]
        public virtual ServiceSequenceSchedule ServiceSequenceSchedule { get; set; }
        public int ServiceSequenceSchedule_Id { get; set; }
        [ForeignKey("ServiceConfiguration_Id")]
        public virtual ServiceConfigurationBase ServiceConfiguration { get; set; }
        public int ServiceConfiguration_Id { get; set; }

        public int Sequence { get; set; }
        public string DateRules { get; set; }

        public bool CanRunOnDate(System.DateTime requestedStartDateTime)
        {
            //The job should run on any scheduled date if there are no date conditions
            if (string.IsNullOrWhiteSpace(DateRules)) return true;
            //Otherwise, check to ensure that the requested date satisfies all rules
            var conditions = JsonConvert.DeserializeObject<Rule[]>(DateRules);
            // Rules are deserialized and compiled again on every call, so nothing is cached
            // between checks.
            var engine = new RuleEngine.RuleEngine();
            // All rules must pass. An empty rule array also passes, because All is true on no
            // elements.
            bool ruleConditionsResult = conditions
                .Select(r => engine.CompileRule<System.DateTime>(r)) //Compiles all of the rules into a LINQ expression
                .All(compiledRule => compiledRule(requestedStartDateTime)); //Runs all rules against the job date.
            return ruleConditionsResult;
        }
    }
}
