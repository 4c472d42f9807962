using AutoMapper;
using GnetLogger;
using PriviNia.Core.Configuration;
using PriviNia.Core.Constants;
using PriviNia.Core.Database;
using PriviNia.Core.Exceptions;
using PriviNia.Core.Model;
using PriviNia.Core.StateManagement.Core;
using PriviNia.Core.Utilities;
using PriviNia.Partners.Sage100Contractor.Database;
using PriviNia.Partners.Sage100Contractor.Endpoint.Job;
using PriviNia.Partners.Sage100Contractor.Endpoint.JobItem;
using PriviNia.Partners.Sage100Contractor.Endpoint.JobItemLabor;
using PriviNia.Partners.Sage100Contractor.Endpoint.JobItemMaterial;
using PriviNia.Partners.Sage100Contractor.Endpoint.JobItemNote;
using PriviNia.Partners.Sage100Contractor.Endpoint.JobNote;
using PriviNia.Partners.Sage100Contractor.Endpoint.JobPhase;
using PriviNia.Partners.Sage100Contractor.Endpoint.Material;
using PriviNia.Partners.Sage100Contractor.Endpoint.MaterialBin;
using PriviNia.Partners.Sage100Contractor.Endpoint.MaterialType;
using PriviNia.Partners.Sage100Contractor.Endpoint.Service;
using PriviNia.Partners.Sage100Contractor.Endpoint.Tax;
using PriviNia.Partners.Sage100Contractor.Endpoint.User;
using PriviNia.Partners.Sage100Contractor.Model.Job;
using PriviNia.Partners.Sage100Contractor.Model.Job.Enum;
using PriviNia.Partners.Sage100Contractor.Model.JobCost;
using PriviNia.Partners.Sage100Contractor.Model.JobCost.Enum;
using PriviNia.Partners.Sage100Contractor.Model.JobItem;
using PriviNia.Partners.Sage100Contractor.Model.JobItemCost;
using PriviNia.Partners.Sage100Contractor.Model.JobPhase;
using PriviNia.Partners.Sage100Contractor.Utilities;

namespace PriviNia.Partners.Sage100Contractor
{
    public static partial class Sage100ContractorMapper
    {
        /// <summary>
        /// Shared by every caller of this partial class. It is only read here, so it must be
        /// assigned before AssertConfigurationIsValid runs, or the call throws a
        /// NullReferenceException.
        /// </summary>
        private static MapperConfiguration MapperConfiguration { get; set; }

        /// <summary>
        /// Lets startup code or tests fail early on a bad mapping. Each destination member must
        /// then be mapped, ignored or explicitly configured, instead of the problem showing up
        /// during a later map call.
        /// </summary>
        public static void AssertConfigurationIsValid()
        {
            // AutoMapper throws AutoMapperConfigurationException listing every unmapped member;
            // nothing is caught here.
            MapperConfiguration.AssertConfigurationIsValid();
        }
    }
}
