/*
 * Customer identity: row id SMCustomerID, or company, group and customer number together.
 */
namespace Velrilin.Attachments.Vista.sm.v2.customers._Models
{
    public class CustomerKey
    {
        public int SMCustomerID { get; set; }
        public int SMCo { get; set; }
        public int CustGroup { get; set; }
        public int Customer { get; set; }
    }

}
