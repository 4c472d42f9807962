/*
 * Configuration source kinds whose values are distinct powers of two: 1, 2, 4 and 8.
 */
namespace PriviNia.Core.ApiSystemModels
{
	public enum ConfigurationSourceType
	{
		User = 1,
		IntegrationFeatureResource = 2,
		DataObject = 4,
		DataObjectAction = 8
	}
}
