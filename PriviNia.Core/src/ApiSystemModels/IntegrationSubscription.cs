using PriviNia.Core.Plugins;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Core.ApiSystemModels
{
    public class IntegrationSubscription : IConfigurable
    {
        public int Id { get; set; }
        public int OrganizationId { get; set; }

        [ForeignKey(nameof(OrganizationId))]
        public virtual Organization Organization { get; set; }
        public int IntegrationId { get; set; }
        [ForeignKey(nameof(IntegrationId))]
        public virtual Integration Integration { get; set; }
        public bool Active { get; set; }
        public decimal Price { get; set; }
        /// <summary>
        /// The period is stored as ticks because the mapped column is a long; Period converts both
        /// ways, e.g. one day is 864,000,000,000 ticks.
        /// </summary>
        public long PeriodTicks { get; set; }

        /// <summary>
        /// NotMapped, so queries must filter on PeriodTicks rather than Period.
        /// </summary>
        [NotMapped]
        public TimeSpan Period
        {
            get => TimeSpan.FromTicks(PeriodTicks);
            set => PeriodTicks = value.Ticks;
        }

        /// <summary>
        /// Reads only ConfigurationJson, never ConfigurationJson_V2; a null ConfigurationJson is
        /// passed straight to the deserializer with no empty check.
        /// </summary>
        public T ConfigurationAs<T>() where T : class
        {
            return JsonConvert.DeserializeObject<T>(ConfigurationJson);
        }

        /// <summary>
        /// Same as the generic overload but with the target type chosen at run time.
        /// </summary>
        public object ConfigurationAs(Type type)
        {
            return JsonConvert.DeserializeObject(ConfigurationJson, type);
        }

        public DateTime? RenewalDate { get; set; }
        public string ConfigurationJson { get; set; }
        public string ConfigurationJson_V2 { get; set; }

        /// <summary>
        /// Specifies if this subscription is setup and awaiting authorization, if is awaiting authorization then the organization and currently
        /// logged in user who will authorize should be available in the RegistrationKey object
        /// </summary>
        public IntegrationSubscriptionStatus? Status { get; set; }
        /// <summary>
        /// At most 12 characters.
        /// </summary>
        [MaxLength(12)]
        public string BillingTier { get; set; }
        /// <summary>
        /// This is the ID of the organization that the parent organization created from this subscription.
        /// </summary>
        [MaxLength(36)]
        public string ExternalSubscriberId { get; set; }
        /// <summary>
        /// This is the Name of the organization that the parent organization created from this subscription.
        /// </summary>
        [MaxLength(128)]
        public string ExternalSubscriberName { get; set; }

        /// <summary>
        /// Computed by the database, so any value set in code is not written on insert or update.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Computed)]
        public DateTimeOffset CreatedDate { get; set; }

    }
}
