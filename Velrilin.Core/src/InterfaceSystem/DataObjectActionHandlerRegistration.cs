/*
 * Describes action handler registrations. A base row holds an action path, a type, config JSON and
 * a deregister flag. An override row ties one registration to one organization and carries its own
 * config JSON and deregister flag. A separate config class keeps every numeric field nullable, so
 * an unset value stays distinct from zero.
 */
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Velrilin.Core.InterfaceSystem
{
    [Table("ActionHandlerRegistrations", Schema = "InterfaceApi")]
    public class DataObjectActionHandlerRegistration
    {
        public int Id { get; set; }

        public string ActionPath { get; set; }

        public ActionHandlerRegistrationType Type { get; set; }

        public string ConfigJson { get; set; }

        public bool Deregister { get; set; }
    }

    public class DataObjectActionHandlerRegistrationOverrideConfig
    {
        public int? MaxBatchSize { get; set; }
        public int? BatchTimeoutInSeconds { get; set; }

        /// <summary>
        /// Kept as a raw JObject, so the service settings have no fixed shape here.
        /// </summary>
        public JObject ServiceConfig { get; set; }

        public int? Version { get; set; }
        public int? ParallelLimit { get; set; }
        public int? DividerLimit { get; set; }
    }

    [Table("ActionHandlerRegistrationOverrides", Schema = "InterfaceApi")]
    public class DataObjectActionHandlerRegistrationOverrides
    {
        public int Id { get; set; }

        public DataObjectActionHandlerRegistration DataObjectActionHandlerRegistration { get; set; }
        /// <summary>
        /// Each override row points to exactly one registration and one organization through these
        /// id and navigation pairs.
        /// </summary>
        public int DataObjectActionHandlerRegistrationId { get; set; }

        public Organization Organization { get; set; }
        public int OrganizationId { get; set; }

        public string ConfigOverrideJson { get; set; }

        public bool Deregister { get; set; }
    }
}
