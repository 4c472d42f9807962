/*
 * Plain data holder pairing JCCo, Contract and Item with a long KeyID; it has no behavior.
 */
namespace Velrilin.Attachments.Vista.jc.v2._Models
{
       public class ContractsKey
    {
        public int JCCo { get; set; }
        public string Contract { get; set; }
        public string Item { get; set; }

        public long KeyID { get; set; }
    }
}
