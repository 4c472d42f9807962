/*
 * Sorts services into seven kinds numbered 1 to 7, so zero names no member.
 */
namespace PriviNia.Core.ApiSystemModels
{
	public enum ServiceType
	{
		ConformedSynchronizer = 1,
		Uploader = 2,
		Downloader = 3,
		ServiceSynchronizer = 4,
		Event = 5,
		Universal = 6,
		IntegrationRunner = 7
	}
}
