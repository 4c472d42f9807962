/*
 * Base settings shared by all integration components: an active flag, a direction and an
 * activation state, each given a display title through the Title attribute.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Core.Integrations
{
    public class IntegrationComponentConfig
    {
        [Title("Active")]
        public bool Active { get; set; }

        [Title("Direction")]
        public IntegrationComponentDirection Direction { get; set; }

        [Title("Activation State")]
        public IntegrationComponentActivationState ActivationState { get; set; }
    }
}
