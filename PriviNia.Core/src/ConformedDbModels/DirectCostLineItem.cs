using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a DirectCostLineItem in your source ERP.
    /// </summary>
    public class DirectCostLineItem : ConformedBase
    {
        /// <summary>
        /// The Amount of the <see cref="DirectCostLineItem"/>
        /// </summary>
        public decimal Amount { get; set; }

        /// <summary>
        /// Id of the <see cref="CostCode"/> for which the <see cref="DirectCostLineItem"/> belongs to.
        /// </summary>
        public int CostCode_Id { get; set; }

        /// <summary>
        /// The <see cref="CostCode"/> for which the <see cref="DirectCostLineItem"/> belongs to.
        /// </summary>
        [ForeignKey("CostCode_Id")]
        public CostCode CostCode { get; set; }

        /// <summary>
        /// The Description of the <see cref="DirectCostLineItem"/>
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Id of the <see cref="DirectCost"/> for which the <see cref="DirectCostLineItem"/> belongs to.
        /// </summary>
        public int DirectCost_Id { get; set; }

        /// <summary>
        /// The <see cref="DirectCost"/> for which the <see cref="DirectCostLineItem"/> belongs to.
        /// </summary>
        [ForeignKey("DirectCost_Id")]
        public DirectCost DirectCost { get; set; }

        /// <summary>
        /// The Quantity of the <see cref="DirectCostLineItem"/>.
        /// </summary>
        public decimal? Quantity { get; set; }

        /// <summary>
        /// The <see cref="CostType"/> for which the <see cref="DirectCostLineItem"/> belongs to.
        /// </summary>
        [ForeignKey("CostType_Id")]
        public CostType CostType { get; set; }


        /// <summary>
        /// Id of the <see cref="CostType"/> for which the <see cref="DirectCostLineItem"/> belongs to.
        /// </summary>
        public int CostType_Id { get; set; }

        /// <summary>
        /// The UnitCost of the <see cref="DirectCostLineItem"/>.
        /// </summary>
        public decimal? UnitCost { get; set; }

        /// <summary>
        /// The UnitOfMeasure of the <see cref="DirectCostLineItem"/>
        /// </summary>
        public string UnitOfMeasure { get; set; }

    }
}
