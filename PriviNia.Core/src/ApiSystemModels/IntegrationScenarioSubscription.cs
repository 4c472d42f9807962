/*
 * Records an organization's subscription to an integration scenario, with its own Guid key, a
 * status, EULA acceptance and the setting values the subscriber has supplied.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Core.RecordProcessor;

namespace PriviNia.Core.ApiSystemModels
{
    public class IntegrationScenarioSubscription : IConformed
    {
        public int Id { get; set; }
        public Guid Key { get; set; }
        [ForeignKey(nameof(IntegrationScenario_Id))]
        public virtual IntegrationScenario IntegrationScenario { get; set; }
        /// <summary>
        /// Scenario and subscriber organization form a unique pair, so an organization can
        /// subscribe to a given scenario only once.
        /// </summary>
        [Index("IX_IntegrationScenario_Organization", 1, IsUnique = true)]
        public int IntegrationScenario_Id { get; set; }
        [ForeignKey(nameof(SubscriberOrganization_Id))]
        public virtual Organization SubscriberOrganization { get; set; }
        [Index("IX_IntegrationScenario_Organization", 2, IsUnique = true)]
        public int SubscriberOrganization_Id { get; set; }
        public IntegrationSubscriptionStatus Status { get; set; }
        public bool HasAcceptedEula { get; set; }

        /// <summary>
        /// Starts as an empty list so values can be added to a new subscription without a null
        /// check.
        /// </summary>
        public virtual ICollection<IntegrationScenarioSubscriptionSetting> Settings { get; set; }
            = new List<IntegrationScenarioSubscriptionSetting>();
    }
}
