/*
 * Identifiers a caller can attach to a log call as context.
 */
namespace PriviNia.Partners.Sage100Contractor.Api.Logging
{
	public interface ILogContext
	{
		int metadataid { get; set; }
		string jobid { get; set; }
		int OrganizationId { get; set; }
	}
}
