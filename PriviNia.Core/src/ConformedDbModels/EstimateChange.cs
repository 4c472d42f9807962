using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a EstimateChange in your source ERP.
    /// </summary>
    public class EstimateChange : ConformedBase
    {
        /// <summary>
        /// Id of the <see cref="ContractChangeOrderItem"/> the <see cref="EstimateChange"/> belongs to.
        /// </summary>
        public int ContractChangeOrderItem_Id { get; set; }

        /// <summary>
        /// The parent <see cref="ContractChangeOrderItem"/>.
        /// </summary>
        [ForeignKey("ContractChangeOrderItem_Id")]
        public virtual ContractChangeOrderItem ContractChangeOrderItem { get; set; }

        /// <summary>
        /// Id of the reference <see cref="CostCode"/>.
        /// </summary>
        public int CostCode_Id { get; set; }

        /// <summary>
        /// The reference <see cref="CostCode"/>.
        /// </summary>
        [ForeignKey("CostCode_Id")]
        public virtual CostCode CostCode { get; set; }

        /// <summary>
        /// Id of the reference <see cref="CostType"/>.
        /// </summary>
        public int CostType_Id { get; set; }

        /// <summary>
        /// The reference <see cref="CostType"/>.
        /// </summary>
        [ForeignKey("CostType_Id")]
        public virtual CostType CostType { get; set; }

        /// <summary>
        /// The reference Unit Of Measure amount.
        /// </summary>
        public string UnitOfMeasure { get; set; }

        /// <summary>
        /// The estimated unit cost
        /// </summary>
        public decimal? UnitCost { get; set; }

        /// <summary>
        /// Total estimated units for this cost code change.
        /// </summary>
        public decimal? EstimatedUnits { get; set; }

        /// <summary>
        /// Total estimated costs for this cost code change
        /// </summary>
        public decimal? EstimatedCost { get; set; }
    }
}
