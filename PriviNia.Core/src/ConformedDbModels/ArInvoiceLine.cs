using System;
using System.ComponentModel.DataAnnotations.Schema;
namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents an ArInvoiceLine in your source ERP.
    /// </summary>
    public class ArInvoiceLine : ConformedBase
    {
        #region Header


        /// <summary>
        /// The <see cref="ArInvoice"/> the <see cref="ArInvoiceLine"/> belongs to.
        /// </summary>
        [ForeignKey("Invoice_Id")]
        [Index]
        public ArInvoice Invoice { get; set; }

        /// <exclude />
        /// <summary>
        /// Id of the <see cref="ArInvoice"/> the <see cref="ArInvoiceLine"/> belongs to.
        /// </summary>
        public int? Invoice_Id { get; set; }

        #endregion //Header




        #region Line




        /// <summary>
        /// A description of the <see cref="ArInvoiceLine"/>.
        /// </summary>
        public string Description { get; set; }




        /// <summary>
        /// The discount applied to the <see cref="ArInvoiceLine"/>.
        /// </summary>
        public decimal DiscountAmount { get; set; }




        /// <summary>
        /// The cost amount of the AR Invoice Line
        /// </summary>
        public decimal ExtendedCost { get; set; }




        /// <summary>
        /// The extended price of the <see cref="ArInvoiceLine"/> to represent Extended Price.
        /// </summary>
        public decimal ExtendedPrice { get; set; }




        /// <summary>
        /// Relates to an account you want to ad the charges on the line to.
        /// </summary>
        [Obsolete]
        public string GLAccount { get; set; }

        /// <summary>
        /// The <see cref="Item"/> associated with the <see cref="ArInvoiceLine"/>.
        /// </summary>
        [ForeignKey("Item_Id")]
        public Item Item { get; set; }

        /// <summary>
        /// Id of the <see cref="Item"/> associated with the <see cref="ArInvoiceLine"/>.
        /// </summary>
        public int? Item_Id { get; set; }


        /// <summary>
        /// The line item number of the Ap Ar Invoice Line</see>.
        /// </summary>
        [Obsolete]
        public string LineItem { get; set; }

        /// <summary>
        /// The line number of the Ap Ar Invoice Line</see>.
        /// </summary>
        [Obsolete]
        public int LineNumber { get; set; }

        /// <summary>
        /// Miscellaneous amount of the Ap Ar Invoice Line</see>.
        /// </summary>
        public decimal MiscellaneousAmount { get; set; }

        /// <summary>
        /// The quantity backordered on the Ap Ar Invoice Line</see>.
        /// </summary>
        public decimal QuantityBackordered { get; set; }

        /// <summary>
        /// The quantity ordered on the Ap Ar Invoice Line</see>.
        /// </summary>
        public decimal QuantityOrdered { get; set; }

        /// <summary>
        /// The quantity shipped on the Ap Ar Invoice Line</see>.
        /// </summary>
        public decimal QuantityShipped { get; set; }

        /// <summary>
        /// Tax amount of the Ap Ar Invoice Line</see>.
        /// </summary>
        public decimal TaxAmount { get; set; }

        /// <summary>
        /// The cost per unit of the Ap Ar Invoice Line</see>.
        /// </summary>
        public decimal UnitCost { get; set; }

        /// <summary>
        /// The unit of measure of the Ap Ar Invoice Line</see>.
        /// </summary>
        public string UnitOfMeasure { get; set; }

        /// <summary>
        /// The price per unit of the Ap Ar Invoice Line</see>.
        /// </summary>
        public decimal UnitPrice { get; set; }



        /// <summary>
        /// Represents the line item TAX applicable value (as YES/NO)
        /// </summary>
        public bool Taxable { get; set; }

        /// <summary>
        /// Represents the line item amount (without applicable taxes)
        /// </summary>
        public decimal? PretaxAmount { get; set; }

        /// <summary>
        /// Id of the <see cref="CostCode"/> for which this <see cref="ArInvoiceLine"/> belongs to.
        /// </summary>
        public int? CostCode_Id { get; set; }

        /// <summary>
        /// The <see cref="CostCode"/> for which this <see cref="ArInvoiceLine"/> belongs to.
        /// </summary>
        [ForeignKey("CostCode_Id")]
        public CostCode CostCode { get; set; }

        /// <summary>
        /// The <see cref="ChartOfAccount"/> associated with the <see cref="ArInvoiceLine"/>.
        /// </summary>
        public int? ChartOfAccount_Id { get; set; }

        /// <summary>
        /// The <see cref="ChartOfAccount"/> associated with the <see cref="ArInvoiceLine"/>.
        /// </summary>
        [ForeignKey("ChartOfAccount_Id")]
        public ChartOfAccount ChartOfAccount { get; set; }

        #endregion //Line

        }
}
