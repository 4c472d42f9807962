/*
 * Keys for finding a quote by KeyID or by company and quote, with QuoteDetailKey adding the
 * sequence for detail lines.
 */
namespace Velrilin.Attachments.Vista.ms.v2.quotes._Models
{
    public class QuoteKey
    {
        // Company
        public int MSCo { get; set; }

        // Quote number
        public string Quote { get; set; }

        public long KeyID { get; set; }
    }
    
    public class QuoteDetailKey : QuoteKey
    {

        // Quote sequence number
        public int Seq { get; set; }
    }
}
