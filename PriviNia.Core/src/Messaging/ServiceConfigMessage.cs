/*
 * Carries one service's configuration for an organization: the ids and names of both, with the
 * configuration itself held as a single string.
 */
namespace PriviNia.Core.Messaging
{
    public class ServiceConfigMessage
    {
        public int ServiceId { get; set; }

        public string ServiceName { get; set; }

        public int OrganizationId { get; set; }

        public string OrganizationName { get; set; }

        public string Configuration { get; set; }

        public ServiceConfigMessage() { }
    }
}
