/*
 * Adds unit-price contracts through the add flow inherited from AddContractHandler. Only two
 * things change here: the data reader that loads the saved contracts and the cache-change endpoint
 * they are reported under.
 */
using Velrilin.Attachments.Spectrum.Api;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.contracts;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.contracts.add_many;
using GnetLogger;
using PriviNia.Core.ApiSystemModels;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.contract_unit_price.add_many
{
    public class AddContractUnitPriceHandler : AddContractHandler
    {
        public AddContractUnitPriceHandler(ILogger logger, SpectrumSystemConfig spectrumSystemConfig, IApiClientResolver apiClientResolver, ServiceConfigurationBase serviceConfig) :
            base(logger, spectrumSystemConfig, apiClientResolver, serviceConfig)
        {
        }

        protected override string GetCacheChangeEndpoint()
        {
            // The data path under which this handler's cache changes are reported.
            return "ar/1/data/contract_unit_price";
        }

        protected override IContractDataReader GetDataReader()
        {
            // Returns a new reader on each call, built from the inherited configuration and
            // logger; it reads only contracts flagged for unit pricing.
            return new ContractUnitPriceDataReader(SystemConfig, Logger);
        }
    }
}
