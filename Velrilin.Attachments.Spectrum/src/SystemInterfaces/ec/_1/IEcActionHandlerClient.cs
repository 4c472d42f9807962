/*
 * Declares the ec/1 action calls, each sending a JSON request with an authentication token and
 * returning a SpectrumDataExchangeResult.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.DataExchange;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ec._1
{
    public interface IEcActionHandlerClient
    {
        SpectrumDataExchangeResult AddMeterReading(JObject request, string authenticationToken);
        SpectrumDataExchangeResult AddEquipment(JObject request, string authenticationToken);
    }
}
