/*
 * Adapts the contract add flow to the fixed-price data reader. It names the cache endpoint that
 * saved records are published under and supplies ContractFixedPriceDataReader to re-read them. It
 * also extends input sanitizing. After the base fills missing company codes, every fixed
 * schedule-of-values entry whose GL_Account is absent or JSON null gets an empty string.
 */
using System.Linq;
using GnetLogger;
using PriviNia.Core.ApiSystemModels;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.Api;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.contracts.add_many;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.contract_fixed_price.add_many
{
    public class AddContractFixedPriceHandler : AddContractHandler
    {
        public AddContractFixedPriceHandler(ILogger logger, SpectrumSystemConfig systemConfig,
            IApiClientResolver clientResolver, ServiceConfigurationBase serviceConfig)
            : base(logger, systemConfig, clientResolver, serviceConfig)
        {
        }

        protected override string GetCacheChangeEndpoint()
        {
            return "ar/1/data/contract_fixed_price";
        }

        protected override IContractDataReader GetDataReader()
        {
            return new ContractFixedPriceDataReader(this.SystemConfig, Logger);
        }
        
        public override void SanitizeEntries(JObject inputJObject, string companyCode)
        {
            base.SanitizeEntries(inputJObject, companyCode);
            
            // OfType skips non-object items. A GL_Account holding a number is converted to text by
            // Value<string>(), is not null, and so is left unchanged.
            foreach (var contract in inputJObject[CONTRACTS_ARRAY_TOKEN].Children().OfType<JObject>()) {
                foreach(var item in contract["Schedule_Of_Values_Fixed"].Children().OfType<JObject>()) {
                    if (item["GL_Account"]?.Value<string>() == null) {
                        item["GL_Account"] = "";
                    }
                }
            }
        }
    }
}
