using System.Web.Services.Protocols;
using CsvHelper;
using CsvHelper.Configuration;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiClient.Services;
using PriviNia.Partners.SeltaZa.RemoteDatabase.Configuration;
using PriviNia.Tools.Notifier;

namespace PriviNia.Partners.SeltaZa {
    public class ApInvoiceCsvGateway 
    {
    }
}
