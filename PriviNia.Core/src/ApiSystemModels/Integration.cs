/*
 * Integration definition linking optional source and target systems and a partner organization,
 * with pricing, a run period, status, type, configuration schema, and child subscriptions,
 * sequences and components. Name, SourceSystemId and TargetSystemId form one unique index, so a
 * name can repeat only across different system pairs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Core.ApiSystemModels
{
    public class Integration
    {
        /// <summary>
        /// The 128 cap keeps the string indexable as column 3 of the unique index.
        /// </summary>
        [MaxLength(128)]
        [Index("IX_Integration_SourceSystem_TargetSystem_Name", 3, IsUnique = true)]
        public string Name { get; set; }
        public string DisplayName { get; set; }

        public int Id { get; set; }

        [ForeignKey("SourceSystemId")]
        public virtual System SourceSystem { get; set; }
        [ForeignKey("TargetSystemId")]
        public virtual System TargetSystem { get; set; }
        [ForeignKey("PartnerId")]
        public virtual Organization Partner { get; set; }
        public int? PartnerId { get; set; }

        [Index("IX_Integration_SourceSystem_TargetSystem_Name", 1, IsUnique = true)]
        public int? SourceSystemId { get; set; }

        [Index("IX_Integration_SourceSystem_TargetSystem_Name", 2, IsUnique = true)]
        public int? TargetSystemId { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Collections start empty so a new integration can be populated without null checks.
        /// </summary>
        public virtual ICollection<IntegrationSubscription> Subscriptions { get; set; } = new List<IntegrationSubscription>();

        public virtual ICollection<IntegrationSequence> Sequences { get; set; } = new List<IntegrationSequence>();

        public virtual ICollection<IntegrationComponent> IntegrationComponents { get; set; } = new List<IntegrationComponent>();

        public decimal Price { get; set; }
        /// <summary>
        /// Storage for Period, which is NotMapped and only converts: for example, one hour reads
        /// and writes 36,000,000,000 ticks of 100 ns each.
        /// </summary>
        public long PeriodTicks { get; set; }
        [NotMapped]
        public TimeSpan Period
        {
            get
            {
                return TimeSpan.FromTicks(this.PeriodTicks);
            }
            set
            {
                this.PeriodTicks = value.Ticks;
            }
        }
        public IntegrationStatus? Status { get; set; }
        public IntegrationType Type { get; set; }
        public string ConfigurationSchema { get; set; }

        public int? AccountId { get; set; }

        /// <summary>
        /// Assembly Qualified Name of Configuration Object this Integration needs in order to perform its role.
        /// </summary>
        public string ConfigClrAssemblyQualifiedName { get; set; }

        /// <summary>
        /// Nullable, so null is distinct from false; nothing here treats null as either.
        /// </summary>
        public bool? IsProductized { get; set; }

        /// <summary>
        /// defines the deployment method of code for a productized integration
        /// </summary>
        public IntegrationDeploymentTarget? DeploymentTarget { get; set; }
    }
}
