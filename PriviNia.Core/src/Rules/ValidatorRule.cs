/*
 * Plain settings for one property check. ToRule keeps the property, operator and value, but the
 * message is not passed on.
 */
using PriviNia.Core.RuleEngine;

namespace PriviNia.Core.Rules
{
    public class ValidatorRule
    {
        public string PropertyName { get; set; }
        public Operator Operator { get; set; }
        public object Value { get; set; }
        public string Message { get; set; }

        public Rule ToRule() => new Rule(PropertyName, Operator, Value);
    }
}
