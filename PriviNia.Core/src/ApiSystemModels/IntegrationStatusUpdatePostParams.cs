/*
 * Carries a subscription id and the new status to set for it in a status update request.
 */
namespace PriviNia.Core.ApiSystemModels
{
    public class IntegrationStatusUpdatePostParams
    {
        public int SubscriptionId { get; set; }

        public IntegrationSubscriptionStatus Status { get; set; }
    }
}
