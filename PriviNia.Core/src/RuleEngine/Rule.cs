namespace PriviNia.Core.RuleEngine
{
    /// <summary>
    /// One condition on a member of an object: MemberName Operator TargetValue, e.g. "Value
    /// GreaterThan 5". For FoundIn and NotFoundIn the target value is a collection.
    /// </summary>
    public class Rule
    {
        public Rule(string memberName, Operator @operator = Operator.Equal, object targetValue = null)
        {
            MemberName = memberName;
            Operator = @operator;
            TargetValue = targetValue;
        }

        public string MemberName { get; }

        public Operator Operator { get; }

        public object TargetValue { get; }
    }
}
