/*
 * Points an invoice line at an expense entry by its string id, without copying the expense data.
 */
using Newtonsoft.Json;

namespace Velrilin.SystemInterface.Sage300.__workflow.v1.data
{

    public class Sage300InvoiceDetail
    {

        [JsonProperty("expense_detail_id")]
        public string ExpenseDetailId { get; set; }
    }
}
