using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a BudgetAndSubChangeOrderItem in your source ERP.
    /// </summary>
    public class BudgetAndSubChangeOrderItem : ConformedBase
    {

        /// <summary>
        /// Description of the <see cref="BudgetAndSubChangeOrderItem"/>.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// How many hours are being allocated to this <see cref="BudgetAndSubChangeOrderItem"/>.
        /// </summary>
        public decimal? BudgetHoursChange { get; set; }

        /// <summary>
        /// How many units/quantities are being allocated to this <see cref="BudgetAndSubChangeOrderItem"/>.
        /// </summary>
        public decimal? BudgetUnitsChange { get; set; }

        /// <summary>
        /// Total amount to be allocated to this <see cref="BudgetAndSubChangeOrderItem"/>.
        /// </summary>
        public decimal? BudgetAmountChange { get; set; }

        /// <summary>
        /// The date of the <see cref="BudgetAndSubChangeOrderItem"/>.
        /// </summary>
        public DateTime? ChangeDate { get; set; }

        /// <summary>
        /// Notes.
        /// </summary>
        public string Notes { get; set; }

        /// <summary>
        /// The parent <see cref="SubcontractChangeOrder"/>.
        /// </summary>
        [ForeignKey("SubcontractChangeOrder_Id")]
        public SubcontractChangeOrder SubcontractChangeOrder { get; set; }

        /// <exclude />
        /// <summary>
        /// Id of the parent <see cref="SubcontractChangeOrder"/>.
        /// </summary>
        public int? SubcontractChangeOrder_Id { get; set; }

        /// <summary>
        /// The parent <see cref="Vendor"/>.
        /// </summary>
        [ForeignKey("Vendor_Id")]
        public Vendor Vendor { get; set; }

        /// <exclude />
        /// <summary>
        /// Id of the parent <see cref="Vendor"/>.
        /// </summary>
        public int? Vendor_Id { get; set; }





        /// <summary>
        /// The <see cref="Subcontract"/> related to this <see cref="BudgetAndSubChangeOrderItem"/>.
        /// </summary>
        [ForeignKey("Subcontract_Id")]
        public Subcontract Subcontract { get; set; }

        /// <exclude />
        /// <summary>
        /// Id of the <see cref="Subcontract"/> related to this <see cref="BudgetAndSubChangeOrderItem"/>.
        /// </summary>
        public int? Subcontract_Id { get; set; }

        /// <summary>
        /// The <see cref="SubcontractItem"/> associated with this <see cref="BudgetAndSubChangeOrderItem"/>.
        /// </summary>
        [ForeignKey("SubcontractItem_Id")]
        public SubcontractItem SubcontractItem { get; set; }

        /// <exclude />
        /// <summary>
        /// Id of the <see cref="SubcontractItem"/> associated with this <see cref="BudgetAndSubChangeOrderItem"/>.
        /// </summary>
        public int? SubcontractItem_Id { get; set; }


        /// <summary>
        /// The <see cref="CostCode"/> associated with this <see cref="BudgetAndSubChangeOrderItem"/>.
        /// </summary>
        [ForeignKey("CostCode_Id")]
        public CostCode CostCode { get; set; }

        /// <exclude />
        /// <summary>
        /// Id of <see cref="CostCode"/> associated with this <see cref="BudgetAndSubChangeOrderItem"/>.
        /// </summary>
        public int? CostCode_Id { get; set; }

        /// <summary>
        /// The <see cref="CostType"/> associated with this <see cref="BudgetAndSubChangeOrderItem"/>.
        /// </summary>
        [ForeignKey("CostType_Id")]
        public CostType CostType { get; set; }

        /// <exclude />
        /// <summary>
        /// Id of <see cref="CostType"/> associated with this <see cref="BudgetAndSubChangeOrderItem"/>.
        /// </summary>
        public int? CostType_Id { get; set; }


    }
}
