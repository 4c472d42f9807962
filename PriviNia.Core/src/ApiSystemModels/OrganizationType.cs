/*
 * Organization kinds with implicit values 0 to 9 in declaration order. Each EnumMember value is
 * the camel-case text used when a serializer honours that attribute.
 */
using System.Runtime.Serialization;

namespace PriviNia.Core.ApiSystemModels
{
	public enum OrganizationType
	{
		[EnumMember(Value = "unknown")] Unknown,
		[EnumMember(Value = "velrilin")] Velrilin,
		[EnumMember(Value = "partner")] Partner,
		[EnumMember(Value = "standard")] Standard,
		[EnumMember(Value = "custom")] Custom,
		[EnumMember(Value = "project")] Project,
		[EnumMember(Value = "integrationDevelopment")] IntegrationDevelopment,
		[EnumMember(Value = "automation")] Automation,
		[EnumMember(Value = "integrationDeployment")] IntegrationDeployment,
		[EnumMember(Value = "account")] Account
	}
}
