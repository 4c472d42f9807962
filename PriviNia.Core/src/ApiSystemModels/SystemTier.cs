/*
 * Ranks systems in five tiers numbered 1 to 5, so zero matches no tier.
 */
namespace PriviNia.Core.ApiSystemModels
{
	public enum SystemTier
	{
		Tier1 = 1,
		Tier2 = 2,
		Tier3 = 3,
		Tier4 = 4,
		Tier5 = 5
	}
}
