/*
 * Declares ic/1 calls for job requisitions and adding inventory items, each sending a JSON request
 * with an authentication token.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.DataExchange;
namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ic._1
{
    public interface IIcActionHandlerClient
    {
        SpectrumDataExchangeResult ICJobRequisitions(JObject request, string authenticationToken);
        SpectrumDataExchangeResult AddInventoryItem(JObject request, string authenticationToken);
    }
}
