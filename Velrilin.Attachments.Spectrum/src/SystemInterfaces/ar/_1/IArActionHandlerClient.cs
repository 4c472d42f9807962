/*
 * Five synchronous AR actions, covering customers, bill-to records, change requests, change orders
 * and receipts. Each takes a JObject request and a per-call authentication token and returns a
 * SpectrumDataExchangeResult.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.DataExchange;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1 {
    public interface IArActionHandlerClient {
        SpectrumDataExchangeResult AddCustomer(JObject request, string authenticationToken);
        SpectrumDataExchangeResult ARChangeRequest(JObject request, string authenticationToken);
        SpectrumDataExchangeResult AddCustomerBillto(JObject request, string authenticationToken);
        SpectrumDataExchangeResult AddReceipts(JObject request, string authenticationToken);
        SpectrumDataExchangeResult UpsertChangeOrder(JObject request, string authenticationToken);
    }
}
