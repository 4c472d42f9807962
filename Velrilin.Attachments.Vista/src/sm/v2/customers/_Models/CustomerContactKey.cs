/*
 * Customer key extended with contact group, sequence and contact row id.
 */
namespace Velrilin.Attachments.Vista.sm.v2.customers._Models
{
    public class CustomerContactKey : CustomerKey
    {
        public long SMCustomerContactID { get; set; }
        public int ContactGroup { get; set; }
        public int ContactSeq { get; set; }
    }

}
