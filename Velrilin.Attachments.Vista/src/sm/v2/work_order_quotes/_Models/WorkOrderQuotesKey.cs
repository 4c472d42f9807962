/*
 * Key types: the identifiers returned after a quote is added, and a scope number paired with its
 * flat price for revenue sync.
 */
namespace Velrilin.Attachments.Vista.sm.v2.work_order_quotes._Models
{
    public class WorkOrderQuotesKey
    {
        public int SMWorkOrderQuoteID { get; set; }
        public int SMCo { get; set; }
        public string WorkOrderQuote { get; set; }
    }

    public class WorkOrderQuotesScopeFlatPriceKey
    {
        public int WorkOrderQuoteScope { get; set; }
        public string Price { get; set; }
    }
}
