/*
 * Integration lifecycle states with values 1 to 4 in declaration order.
 */
namespace PriviNia.Core.ApiSystemModels
{
    public enum IntegrationStatus
    {
        UnderConstruction = 1,
        Active = 2,
        Deprecated = 3,
        Archived = 4
    }
}
