/*
 * Registers a Sage 100 subcontract handler with the universal request system. The attribute ties
 * it to Sage100UniversalApiConfig and the Subcontract model, and the service configuration is
 * passed straight to the base class.
 */
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Plugins.UniversalRequestHandler;
using PriviNia.Core.UniApiModels;
using PriviNia.Partners.Sage100Contractor.ConfigModels;
using System;
using System.Threading.Tasks;

namespace PriviNia.Partners.Sage100Contractor.UniversalApiHandlers
{
    [UniversalRequestHandler(
        "Sage 100 Subcontract",
        "Sage 100 Universal Service",
        typeof(Sage100UniversalApiConfig),
        typeof(Subcontract))]
    public class UniSubcontractsHandler : UniversalPluginRequestHandler<Sage100UniversalApiConfig>
    {
        public UniSubcontractsHandler(ServiceConfigurationBase serviceConfiguration) : base(serviceConfiguration)
        { }

        public async override Task<dynamic> HandleGet(int id)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns the constant 1 for any posted object, without reading obj.
        /// </summary>
        public async override Task<int> HandlePost(dynamic obj)
        {
            return 1;
        }
    }
}
