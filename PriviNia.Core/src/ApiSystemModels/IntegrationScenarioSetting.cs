/*
 * Declares one named setting that a scenario exposes, with display text, a type label and required
 * and secure flags; subscriptions supply the values.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Core.ApiSystemModels
{
    public class IntegrationScenarioSetting
    {
        public int Id { get; set; }

        [ForeignKey(nameof(IntegrationScenario_Id))]
        public IntegrationScenario IntegrationScenario { get; set; }

        /// <summary>
        /// Scenario id and Name form a unique pair, so a name appears once per scenario; MaxLength
        /// keeps Name a bounded column that can serve as an index key.
        /// </summary>
        [Index("IX_Name_IntegrationScenario", 1, IsUnique = true)]
        public int IntegrationScenario_Id { get; set; }
        [MaxLength(100)]
        [Index("IX_Name_IntegrationScenario", 2, IsUnique = true)]
        public string Name { get; set; }

        public string DisplayName { get; set; }

        public string Type { get; set; }

        public string Description { get; set; }

        public bool Required { get; set; }

        public bool Secure { get; set; }
    }
}
