
/*
 * Contract to fetch an invoice header as JSON by ID and to create invoices.
 */
namespace Velrilin.Attachments.Sage100.SystemInterfaces.ap._2.invoices
{
    public interface IInvoicesDataWriter
    {
        Newtonsoft.Json.Linq.JObject GetInvoiceHeader(string idNum);
        DataWriterResult CreateInvoice(invoices.@add.AddInvoiceActionRequest invoice); 
    }
}
