/*
 * Holds the value a subscription gives to one of its scenario's settings, linking the subscription
 * to the setting definition.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Core.ApiSystemModels
{
    public class IntegrationScenarioSubscriptionSetting
    {
        public int Id { get; set; }

        [ForeignKey(nameof(IntegrationScenarioSubscription_Id))]
        public virtual IntegrationScenarioSubscription Subscription { get; set; }

        /// <summary>
        /// Unique on subscription and setting, so each setting has at most one value per
        /// subscription; Value is stored as text whatever the setting's Type says.
        /// </summary>
        [Index("IX_Subscription_Setting", 1, IsUnique = true)]
        public int IntegrationScenarioSubscription_Id { get; set; }

        [ForeignKey(nameof(IntegrationScenarioSetting_Id))]
        public virtual IntegrationScenarioSetting Setting { get; set; }

        [Index("IX_Subscription_Setting", 2, IsUnique = true)]
        public int IntegrationScenarioSetting_Id { get; set; }

        public string Value { get; set; }
    }
}
