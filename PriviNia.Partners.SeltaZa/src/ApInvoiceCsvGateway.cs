/*
 * Declares a public class with no fields, methods or behavior of its own.
 */
using System.Web.Services.Protocols;
using CsvHelper;
using CsvHelper.Configuration;
using PriviNia.Core.ApiClient;
using PriviNia.Tools.Notifier;

namespace PriviNia.Partners.SeltaZa {
    public class ApInvoiceCsvGateway 
    {
    }
}
