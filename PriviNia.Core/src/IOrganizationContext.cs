/*
 * Lets an object report its organization entity and its organization id separately.
 */
using PriviNia.Core.ApiSystemModels;

namespace PriviNia.Core
{
	public interface IOrganizationContext
	{
		Organization GetOrganization();
		int GetOrganizationId();
	}
}
