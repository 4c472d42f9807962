/*
 * The kinds of workspace. EnumMember gives each one a lowercase or camelCase string name for
 * serializers that honor it.
 */
namespace Velrilin.Core
{
    public enum WorkspaceType
    {
        /// <summary>
        /// As 0, Unknown is the value of any field left unset.
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "unknown")]
        Unknown = 0,

        [System.Runtime.Serialization.EnumMember(Value = "velrilin")]
        Velrilin = 1,

        [System.Runtime.Serialization.EnumMember(Value = "partner")]
        Partner = 2,

        [System.Runtime.Serialization.EnumMember(Value = "standard")]
        Standard = 3,

        [System.Runtime.Serialization.EnumMember(Value = "custom")]
        Custom = 4,

        [System.Runtime.Serialization.EnumMember(Value = "project")]
        Project = 5,

        [System.Runtime.Serialization.EnumMember(Value = "integrationDevelopment")]
        IntegrationDevelopment = 6,
    }
}
