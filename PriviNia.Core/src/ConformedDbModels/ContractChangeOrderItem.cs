using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a ContractChangeOrderItem in your source ERP.
    /// </summary>
    public class ContractChangeOrderItem : ConformedBase
    {


        /// <summary>
        /// A description of the <see cref="ContractChangeOrderItem"/>
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Additional notes about the <see cref="ContractChangeOrderItem"/>
        /// </summary>
        public string Notes { get; set; }

        /// <summary>
        /// Number of days by which to change the estimated completion date on the overall <see cref="Contract"/>.
        /// </summary>
        public int? ChangeInDays { get; set; }

        /// <summary>
        /// How many units are being allocated to this <see cref="ContractChangeOrderItem"/>.
        /// </summary>
        public decimal? ContractUnits { get; set; }

        /// <summary>
        /// The unit price of the <see cref="ContractChangeOrderItem"/>.
        /// </summary>
        public decimal? ContUnitPrice { get; set; }

        /// <summary>
        /// Total amount to be allocated to this <see cref="ContractChangeOrderItem"/>.
        /// </summary>
        public decimal? ContractAmount { get; set; }

        /// <summary>
        /// The parent <see cref="ContractChangeOrder"/>.
        /// </summary>
        public int ContractChangeOrder_Id { get; set; }

        /// <summary>
        /// The parent <see cref="ContractChangeOrder"/>.
        /// </summary>
        [ForeignKey("ContractChangeOrder_Id")]
        public virtual ContractChangeOrder ContractChangeOrder { get; set; }

        /// <summary>
        /// The parent <see cref="ContractItem"/>.
        /// </summary>
        public int ContractItem_Id { get; set; }

        /// <summary>
        /// The parent <see cref="ContractItem"/>.
        /// </summary>
        [ForeignKey("ContractItem_Id")]
        public virtual ContractItem ContractItem { get; set; }

        public string Number { get; set; }
    }
}
