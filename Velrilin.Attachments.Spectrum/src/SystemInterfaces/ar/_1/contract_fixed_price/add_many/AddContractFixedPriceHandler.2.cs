/*
 * Specializes the contract add handler for contracts with Unit_Price_Flag 'N'. Saved records are
 * re-read through ContractFixedPriceDataReader and reported under the
 * ar/1/data/contract_fixed_price cache endpoint. Sanitizing first applies the base Company_Code
 * fill-in, then edits each Schedule_Of_Values_Fixed entry.
 */
namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.contract_fixed_price.add_many {

  using Api;
  using ConfigModels;
  using contracts.add_many;
  using GnetLogger;
  using PriviNia.Core.ApiSystemModels;
  using Newtonsoft.Json.Linq;
  using System.Linq;

  public class AddContractFixedPriceHandler : AddContractHandler {

    public AddContractFixedPriceHandler(ILogger logger, SpectrumSystemConfig systemConfig, IApiClientResolver clientResolver, ServiceConfigurationBase serviceConfig) : base(logger, systemConfig, clientResolver, serviceConfig){ }

    protected override string GetCacheChangeEndpoint()
    {
      return "ar/1/data/contract_fixed_price";
    }

    protected override IContractDataReader GetDataReader()
    {
      return new ContractFixedPriceDataReader(SystemConfig, Logger);
    }

    public override void SanitizeEntries(JObject inputJObject, string companyCode)
    {
      base.SanitizeEntries(inputJObject, companyCode);

      // ensure that the json does not send "GL_Account":null
      foreach (var entry in inputJObject[CONTRACTS_ARRAY_TOKEN].Children().OfType<JObject>())
      {
        foreach (var scheduleOfValuesFixedEntry in entry["Schedule_Of_Values_Fixed"].Children().OfType<JObject>())
        {
          // A missing GL_Account and an explicit JSON null both read as null here and become an
          // empty string; any other value is left as is.
          if (scheduleOfValuesFixedEntry["GL_Account"]?.Value<string>() == null)
            scheduleOfValuesFixedEntry["GL_Account"] = "";
        }
      }
    }
  }
}
