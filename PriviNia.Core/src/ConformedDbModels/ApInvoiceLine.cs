using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents an ApInvoiceLine in your source ERP.
    /// </summary>
    public class ApInvoiceLine : ConformedBase, ITrackingEnabled
    {
        #region Header


        /// <summary>
        /// The <see cref="ApInvoice"/> the <see cref="ApInvoiceLine"/> belongs to.
        /// </summary>
        [ForeignKey("Invoice_Id")]
        [Index]
        public ApInvoice Invoice { get; set; }

        /// <exclude />
        /// <summary>
        /// Id of the <see cref="ApInvoice"/> the <see cref="ApInvoiceLine"/> belongs to.
        /// </summary>
        public int? Invoice_Id { get; set; }

        #endregion //Header




        #region Line




        /// <summary>
        /// Is the Ap Invoice Line a 'virtual' document.
        /// </summary>
        public bool IsVirtual { get; set; }




        /// <summary>
        /// The line type of the <see cref="ApInvoiceLine"/>
        /// </summary>
        [Obsolete]
        public string LineType { get; set; }




        /// <summary>
        /// The <see cref="CostCenter"/> for which this <see cref="ApInvoiceLine"/> belongs to.
        /// </summary>
        [ForeignKey("CostCenter_Id")]
        public CostCenter CostCenter { get; set; }

        /// <exclude />
        /// <summary>
        /// Id of the <see cref="CostCenter"/> for which this <see cref="ApInvoiceLine"/> belongs to.
        /// </summary>
        public int? CostCenter_Id { get; set; }

        /// <summary>
        /// The <see cref="CostCode"/> for which this <see cref="ApInvoiceLine"/> belongs to.
        /// </summary>
        [ForeignKey("CostCode_Id")]
        public CostCode CostCode { get; set; }

        /// <summary>
        /// Id of the <see cref="CostCode"/> for which this <see cref="ApInvoiceLine"/> belongs to.
        /// </summary>
        public int? CostCode_Id { get; set; }



        /// <summary>
        /// The cost type of the Ap Invoice Line.
        /// </summary>
        [Obsolete("Use the foreign key version, denoted by the CostType_Id property")]
        public int? CostType { get; set; }


        /// <summary>
        /// A description of the Ap Invoice Line.
        /// </summary>
        public string Description { get; set; }




        /// <summary>
        /// A discount on the Ap Invoice Line.
        /// </summary>
        public decimal DiscountAmount { get; set; }




        /// <summary>
        /// The extended price of the Ap Invoice Line. 
        /// </summary>
        public decimal ExtendedPrice { get; set; }




        /// <summary>
        /// Relates to an account you want to ad the charges on the line to.
        /// </summary>
        [Obsolete]
        public string GLAccount { get; set; }

        /// <summary>
        /// The <see cref="Item"/> associated with the <see cref="ApInvoiceLine"/>.
        /// </summary>
        [ForeignKey("Item_Id")]
        public Item Item { get; set; }

        /// <summary>
        /// Id of the <see cref="Item"/> associated with the <see cref="ApInvoiceLine"/>.
        /// </summary>
        public int? Item_Id { get; set; }

        /// <summary>
        /// The <see cref="Model"/> associated with the <see cref="ApInvoiceLine"/>.
        /// </summary>
        [ForeignKey("Model_Id")]
        public Model Model { get; set; }

        /// <summary>
        /// Id of the <see cref="Model"/> associated with the <see cref="ApInvoiceLine"/>.
        /// </summary>
        public int? Model_Id { get; set; }



        /// <summary>
        /// Specifies the line type (item, subcontract, inventory).  
        /// line type of Item means the invoice line links back to an acutal item in inventory.  
        /// Subcontract means the line is linked back to a subcontractor being used temporarily 
        /// to help us complete a project instead of selling us more Inventory.
        /// </summary>
        public string LineItem { get; set; }

        /// <summary>
        /// The line number of the Ap Invoice Line.
        /// </summary>
        public int LineNumber { get; set; }

        /// <summary>
        /// A miscellaneous amount to add to the Ap Invoice Line.
        /// </summary>
        public decimal MiscellaneousAmount { get; set; }

        /// <summary>
        /// The number of items on the Ap Invoice Line which are backordered.
        /// </summary>
        public decimal QuantityBackordered { get; set; }

        /// <summary>
        /// The number of items on the Ap Invoice Line which were ordered.
        /// </summary>
        public decimal QuantityOrdered { get; set; }

        /// <summary>
        /// The number of items on the Ap Invoice Line which were shipped.
        /// </summary>
        public decimal QuantityShipped { get; set; }

        /// <summary>
        /// Tax amount of the Ap Invoice Line.
        /// </summary>
        public decimal TaxAmount { get; set; }

        /// <summary>
        /// The unit of measure of the Ap Invoice Line.
        /// </summary>
        public string UnitOfMeasure { get; set; }

        /// <summary>
        /// The price per unit for the Ap Invoice Line.
        /// </summary>
        public decimal UnitPrice { get; set; }



        /// <summary>
        /// The <see cref="CostType"/> for which this <see cref="ApInvoiceLine"/> belongs to.
        /// </summary>
        [ForeignKey("CostType_Id")]
        public CostType CostTypeNav { get; set; }

        /// <summary>
        /// Id of the <see cref="CostType"/> for which this <see cref="ApInvoiceLine"/> belongs to.
        /// </summary>
        public int? CostType_Id { get; set; }

        /// <summary>
        /// The pay type of the Ap Invoice Line.
        /// </summary>
        [Obsolete]
        public int PayType { get; set; }


        /// <summary>
        /// The status of the Ap Invoice Line.
        /// </summary>
        [Obsolete]
        public string ReviewerGroup { get; set; }

        /// <summary>
        /// Informal work order reference.
        /// </summary>
        [Obsolete]
        public string WorkOrder { get; set; }

        /// <summary>
        /// Formal <see cref="WorkOrder"/> associated with the <see cref="ApInvoiceLine"/>.
        /// </summary>
        [Obsolete("No longer used - use Item instead")]
        [ForeignKey("WorkOrder2_Id")]
        public WorkOrder WorkOrder2 { get; set; }

        /// <exclude />
        /// <summary>
        /// Id of the <see cref="WorkOrder2"/> associated with the <see cref="ApInvoiceLine"/>.
        /// </summary>
        public int? WorkOrder2_Id { get; set; }


        /// <summary>
        /// The <see cref="Project"/> associated with the <see cref="ApInvoiceLine"/>.
        /// </summary>
        [ForeignKey("Project_Id")]
        public Project Project { get; set; }

        /// <summary>
        /// Id of the <see cref="Project"/> associated with the <see cref="ApInvoiceLine"/>.
        /// </summary>
        public int? Project_Id { get; set; }

        /// <summary>
        /// The <see cref="Department"/> associated with the <see cref="ApInvoiceLine"/>.
        /// </summary>
        [ForeignKey("Department_Id")]
        public Department Department { get; set; }

        /// <summary>
        /// Id of the <see cref="Department"/> associated with the <see cref="ApInvoiceLine"/>.
        /// </summary>
        public int? Department_Id { get; set; }



        /// <summary>
        /// The Item number... typically a SKU or finished good item number
        /// </summary>
        public string ItemNumber { get; set; }


        /// <exclude />
        public System.Collections.Generic.IList<Tracking> Trackings { get; set; }

        /// <summary>
        /// The <see cref="Vendor"/> associated with the <see cref="ApInvoiceLine"/>.
        /// </summary>
        [ForeignKey("Vendor_Id")]
        public Vendor Vendor { get; set; }

        /// <summary>
        /// Id of the <see cref="Vendor"/> associated with the <see cref="ApInvoiceLine"/>.
        /// </summary>
        public int? Vendor_Id { get; set; }

        /// <summary>
        /// The <see cref="Contract"/> associated with the <see cref="ApInvoiceLine"/>.
        /// </summary>
        public int? Contract_Id { get; set; }

        /// <summary>
        /// The <see cref="Contract"/> associated with the <see cref="ApInvoiceLine"/>.
        /// </summary>
        [ForeignKey("Contract_Id")]
        public Contract Contract { get; set; }

        /// <summary>
        /// Specifies if the line is taxable or not.
        /// </summary>
        public bool Taxable { get; set; }

        /// <summary>
        /// Represents the line item amount (without applicable taxes)
        /// </summary>
        public decimal? PretaxAmount { get; set; }

        /// <summary>
        /// The <see cref="ChartOfAccount"/> associated with the <see cref="ApInvoiceLine"/>.
        /// </summary>
        public int? ChartOfAccount_Id { get; set; }

        /// <summary>
        /// The <see cref="ChartOfAccount"/> associated with the <see cref="ApInvoiceLine"/>.
        /// </summary>
        [ForeignKey("ChartOfAccount_Id")]
        public ChartOfAccount ChartOfAccount { get; set; }
        #endregion //Line
        public string Number { get; set; }
    }
}
