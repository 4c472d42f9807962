using System;
using PriviNia.Core.ApiSystemModels;

namespace PriviNia.Core.Plugins.ServiceRunner
{
    /// <summary>
    /// Wraps a non-null Organization as an IOrganizationContext and returns either the entity or
    /// its Id. The constructor check lets both getters dereference it without further checks.
    /// </summary>
    public class ServiceRunnerOrganizationContext : IOrganizationContext
    {
        private Organization Organization { get; }

        public ServiceRunnerOrganizationContext(Organization organization)
        {
            if (organization == null)
            {
                throw new ArgumentNullException(nameof(organization));
            }

            Organization = organization;
        }

        public Organization GetOrganization()
        {
            return Organization;
        }

        public int GetOrganizationId()
        {
            return Organization.Id;
        }
    }

}
