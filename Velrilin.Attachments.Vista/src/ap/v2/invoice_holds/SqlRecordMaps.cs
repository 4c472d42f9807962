using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista.ap.v2.invoice_holds
{
    /// <summary>
    /// One invoice hold row (APHD).
    /// </summary>
    public class InvoiceHolds_Schema
    {
        public int APCo { get; set; }
        public System.DateTime Mth { get; set; }
        public int APTrans { get; set; }
        public int APLine { get; set; }
        public int APSeq { get; set; }
        public string HoldCode { get; set; }
        public long KeyID { get; set; }
    }

    /// <summary>
    /// The AP company part of an invoice hold row; it starts at the column APCoRC=1.
    /// </summary>
    public class APCo_Schema
    {
        public int APCo { get; set; }
    }

    /// <summary>
    /// The select list and joins that read invoice holds with their AP company, and the mapping of
    /// one row to the cache object.
    /// </summary>
    public static class SqlRecordMaps
    {
        public static class InvoiceHolds
        {
            public const string SelectColumns = "APHD.APCo, APHD.Mth, APHD.APTrans, APHD.APLine, APHD.APSeq, RTRIM(APHD.HoldCode) AS HoldCode, APHD.KeyID, 1 AS [APCoRC=1], APCO.APCo";

            public const string FromClause = "APHD (nolock) INNER JOIN APCO (nolock) ON APCO.APCo = APHD.APCo";

            public static JObject MapRecord(InvoiceHolds_Schema hold, APCo_Schema apco) => JObject.FromObject(hold);
        }
    }
}
