/*
 * Runs each rule from the validation context's "Rules" parameter against the object, compiling it
 * with the rule engine first. Every rule that returns false becomes one failure tied to that
 * rule's property. The loop is synchronous and its result is wrapped in a completed task.
 */
using PriviNia.Core.RuleEngine;
using PriviNia.Core.ServiceDatabase;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PriviNia.Core.Rules
{
    public class CustomSdbToDownloadValidator<T> : SdbToDownloadValidator<T> where T : class, IServiceDatabaseObject
    {
        public CustomSdbToDownloadValidator(IValidationContext validationContext, SdbContextBase sdbContext) : base(validationContext, sdbContext)
        {
        }

        public override Task<IEnumerable<ValidationFailure>> ValidateAsync(T obj)
        {
            var failures = new List<ValidationFailure>();

            var rules = ValidationContext.Parameter<IEnumerable<ValidatorRule>>("Rules");

            var ruleEngine = new RuleEngine.RuleEngine();

            foreach (var rule in rules)
            {
                var compiledRule = ruleEngine.CompileRule<T>(rule.ToRule());
                var ruleResult = compiledRule(obj);
                if (!ruleResult)
                {
                    // An empty or null message falls back to a generated text built from the
                    // rule's property, operator and expected value. For property Amount and value
                    // 5, the text reads "(Amount <operator> expect 5 )".
                    var message = string.IsNullOrEmpty(rule.Message) ?
                                $"The specified rule failed. ({rule.PropertyName} {rule.Operator} expect {rule.Value} )" :
                                rule.Message;
                    failures.Add(new ValidationFailure(message, new string[] { rule.PropertyName }));
                }
            }

            return Task.FromResult(failures.AsEnumerable());
        }
    }
}
