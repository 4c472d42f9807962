using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Partners.Sage100Contractor.Models;
using PriviNia.Processors.Repositories;

namespace PriviNia.Partners.Sage100Contractor.Repositories
{
    /// <summary>
    /// The organization context that the Sage 100 repositories, built from an organization id,
    /// give their base.
    /// </summary>
    internal static class Sage100Repository
    {
        public static IOrganizationContext OrganizationContext(int organizationId) =>
            new ServiceRunnerOrganizationContext(new Organization { Id = organizationId });
    }

    /// <summary>
    /// Jobs of one organization in the service database, found by job number (ObjectRef).
    /// </summary>
    public class Sage100JobRepository : ObjectRepositoryBase<Job>
    {
        public Sage100JobRepository(ILogger logger, Sage100ContractorContext context, int organizationId)
            : base(logger, context, Sage100Repository.OrganizationContext(organizationId), null)
        {
        }
    }

    /// <summary>
    /// Employees of one organization in the service database, found by employee number (ObjectRef).
    /// </summary>
    public class Sage100EmployeeRepository : ObjectRepositoryBase<Employee>
    {
        public Sage100EmployeeRepository(ILogger logger, Sage100ContractorContext context, int organizationId)
            : base(logger, context, Sage100Repository.OrganizationContext(organizationId), null)
        {
        }
    }

    /// <summary>
    /// Pay groups of one organization in the service database.
    /// </summary>
    public class Sage100PayGroupRepository : ObjectRepositoryBase<PayGroup>
    {
        public Sage100PayGroupRepository(ILogger logger, Sage100ContractorContext context, int organizationId)
            : base(logger, context, Sage100Repository.OrganizationContext(organizationId), null)
        {
        }
    }

    /// <summary>
    /// Cost codes of one organization in the service database, found by code (ObjectRef).
    /// </summary>
    public class Sage100CostCodeRepository : ObjectRepositoryBase<CostCode>
    {
        public Sage100CostCodeRepository(ILogger logger, Sage100ContractorContext context, int organizationId)
            : base(logger, context, Sage100Repository.OrganizationContext(organizationId), null)
        {
        }
    }
}
