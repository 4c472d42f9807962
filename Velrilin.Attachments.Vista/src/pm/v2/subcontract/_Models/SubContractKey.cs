/*
 * Plain key models, each carrying a KeyID. SubcontractKey's property names also supply the
 * explorer filter names for SLCo and SL.
 */
namespace Velrilin.Attachments.Vista.pm.v2.subcontract._Models
{
    public class NonIntfcItemKey
    {
        public int PMCo { get; set; }
        public string Project { get; set; }
        public int Seq { get; set; }
        public long KeyID { get; set; }
    }

    public class SubcontractKey
    {
        public int SLCo { get; set; }
        public string SL { get; set; }
        public long KeyID { get; set; }
    }
}
