/*
 * Identifies a compliance row either by KeyID or by POCo, PO, CompCode and Seq.
 */
namespace Velrilin.Attachments.Vista.po.v2.compliances._Models
{
    public class ComplianceKey
    {
        public int POCo { get; set; }
        public string PO { get; set; }
        public string CompCode { get; set; }
        public int Seq { get; set; }
        public long KeyID { get; set; }
    }
}
