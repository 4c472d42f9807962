/*
 * Identifies one additional direct deposit either by its KeyID or by PRCo, Employee and Seq.
 */
namespace Velrilin.Attachments.Vista.pr.v2.employees._Models
{
    public class AdditionalDirectDepositKey
    {
        public int PRCo { get; set; }
        public int Employee { get; set; }
        public int Seq { get; set; }
        public long KeyID { get; set; }
    }
}
