/*
 * Comparison operators for rules, including set membership through FoundIn and NotFoundIn.
 */
namespace PriviNia.Core.RuleEngine
{
	public enum Operator
	{
		Equal = 0,
		NotEqual = 1,
		GreaterThan = 2,
		LessThan = 3,
		GreaterThanOrEqual = 4,
		LessThanOrEqual = 5,
		FoundIn = 6,
		NotFoundIn = 7
	}
}
