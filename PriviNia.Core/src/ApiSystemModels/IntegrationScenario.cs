/*
 * Defines an integration scenario entity with a unique Guid key, a required source system, an
 * optional target system and an optional owning organization. It also holds the setting
 * definitions and the organization subscriptions that belong to the scenario.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Core.RecordProcessor;

namespace PriviNia.Core.ApiSystemModels
{
    public class IntegrationScenario : IConformed
    {
        public int Id { get; set; }
        public string Name { get; set; }
        [MaxLength(250)]
        public string DisplayName { get; set; }
        [MaxLength(5000)]
        public string Description { get; set; }
        /// <summary>
        /// System is not virtual, so unlike TargetSystem and Organization it is not lazy-loaded;
        /// load it with Include when it is needed.
        /// </summary>
        [ForeignKey(nameof(System_Id))]
        public System System { get; set; }
        public int System_Id { get; set; }
        [ForeignKey(nameof(TargetSystem_Id))]
        public virtual System TargetSystem { get; set; }
        public int? TargetSystem_Id { get; set; }
        /// <summary>
        /// Unique index, so no two scenarios can share a Key.
        /// </summary>
        [Index("IX_IntegrationScenario_Key", IsUnique = true)]
        public Guid Key { get; set; }
        public string Eula { get; set; }
        public bool IsEulaRequired { get; set; }
        [ForeignKey(nameof(Organization_Id))]
        public virtual Organization Organization { get; set; }
        public int? Organization_Id { get; set; }

        /// <summary>
        /// Both collections start as empty lists, so a new scenario can take settings and
        /// subscriptions without a null check.
        /// </summary>
        public virtual ICollection<IntegrationScenarioSetting> Settings { get; set; } =
            new List<IntegrationScenarioSetting>();

        public virtual ICollection<IntegrationScenarioSubscription> Subscriptions { get; set; } =
            new List<IntegrationScenarioSubscription>();
    }
}
