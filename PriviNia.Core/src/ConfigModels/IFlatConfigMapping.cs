/*
 * Holds configuration settings as a name-to-value map next to an active connection string.
 * GetCurrentConfigSettingsAsync takes an organization id, and Values has only a getter.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PriviNia.Core.ConfigModels
{
	public interface IFlatConfigMapping
	{
		string ActiveConnectString { get; set; }
		Task GetCurrentConfigSettingsAsync(int organizationId);

		Dictionary<string, ConfigPropertyValue> Values { get; }
	}
}
