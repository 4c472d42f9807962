/*
 * Parameter names shared by generated SQL for the organization id, the current UTC time and the
 * service id. Values must be bound under these exact @-prefixed names.
 */
namespace PriviNia.Core.SqlGenerator
{
	public static class Constants
	{
		public const string OrganizationIdParameterName = "@OrganizationId";
		public const string CreatedAndModifiedDateUtcParameterName = "@UtcNow";
		public const string ServiceIdParameterName = "@ServiceId";
	}
}
