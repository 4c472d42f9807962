/*
 * Subscription states for an integration, valued 1 to 4 in declaration order.
 */
namespace PriviNia.Core.ApiSystemModels
{
    public enum IntegrationSubscriptionStatus
    {
        Onboarding = 1,
        Active = 2,
        Inactive = 3,
        Archived = 4
    }
}
