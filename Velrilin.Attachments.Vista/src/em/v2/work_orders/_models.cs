/*
 * Plain key classes for work orders; WorkOrderItemKey adds WOItem to the inherited EMCo, WorkOrder
 * and KeyID.
 */
namespace Velrilin.Attachments.Vista.em.v2.work_orders
{
    public class WorkOrderItemKey : WorkOrderKey
    {
        public int WOItem { get; set; }
    }

    public class WorkOrderKey
    {
        public int EMCo { get; set; }
        public string WorkOrder { get; set; }
        public long KeyID {get;set;}
    }
}
