/*
 * Tells user validators from system ones; User is zero and so is the default.
 */
namespace PriviNia.Core.Rules
{
	public enum ValidatorType
	{
		User = 0,
		System = 1
	}
}
