/*
 * Stores one organization's JSON configuration for an integration scenario, with an active flag,
 * and deserializes it on demand into a type the caller chooses.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Core.ApiSystemModels
{
    public class IntegrationScenarioConfiguration
    {
        public int Id { get; set; }

        public string Configuration { get; set; }

        public bool Active { get; set; }

        [ForeignKey(nameof(Organization_Id))]
        public Organization Organization { get; set; }

        /// <summary>
        /// Together with IntegrationScenario_Id this forms a unique pair, so each organization has
        /// at most one configuration row per scenario.
        /// </summary>
        [Index("IX_IntegrationScenarioConfig_Organization", 1, IsUnique = true)]
        public int Organization_Id { get; set; }

        [ForeignKey(nameof(IntegrationScenario_Id))]
        public IntegrationScenario IntegrationScenario { get; set; }

        [Index("IX_IntegrationScenarioConfig_Organization", 2, IsUnique = true)]
        public int IntegrationScenario_Id { get; set; }

        public T ConfigurationAs<T>()
        {
            // Null, empty or whitespace-only text returns default(T), such as null for a class or
            // 0 for int, without calling the deserializer.
            if (!string.IsNullOrWhiteSpace(Configuration))
            {
                return JsonConvert.DeserializeObject<T>(Configuration);
            }

            return default(T);
        }
    }
}
