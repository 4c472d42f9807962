/*
 * Identifies one component row: the parent bill's key plus CompMatl.
 */
namespace Velrilin.Attachments.Vista._in.v2.bill_of_mats._Models
{
    public class BillOfMatsComponentKey : BillOfMatsKey
    {
        public string CompMatl { get; set; }
    }
}
