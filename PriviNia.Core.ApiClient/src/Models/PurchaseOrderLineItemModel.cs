using PriviNia.Core.ConformedDbModels;

namespace PriviNia.Core.ApiClient.Models
{
    /// <summary>
    /// One line of a PurchaseOrderModel, with the cost center, cost code and model it is coded to.
    /// </summary>
    public class PurchaseOrderLineItemModel : ConformedBase
    {
        public string Description { get; set; }

        public decimal? Units { get; set; }

        public decimal? UnitCost { get; set; }

        public decimal? Total { get; set; }

        public CostCenter CostCenter { get; set; }

        public CostCode CostCode { get; set; }

        public ModelModel Model { get; set; }
    }
}
