using PriviNia.Core.Plugins.EventProcessor;

using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents an ApInvoice in your source ERP.
    /// </summary>
    [Eventable(false)]
    public class ApInvoice : ConformedBase
    {
        #region Header


        /// <summary>
        /// Amount of the Ap Invoice.
        /// </summary>
        public decimal Amount { get; set; }




        /// <exclude />
        /// <summary>
        /// Billing address object.
        /// </summary>
        public Address BillingAddress { get; set; }




        /// <summary>
        /// The <see cref="CostCenter"/> this <see cref="ApInvoice"/> belongs with.
        /// </summary>
        [ForeignKey("CostCenter_Id")]
        public CostCenter CostCenter { get; set; }

        /// <exclude />
        /// <summary>
        /// Id of the <see cref="CostCenter"/> to which this <see cref="ApInvoice"/> belongs.
        /// </summary>
        public int? CostCenter_Id { get; set; }




        /// <summary>
        /// Description of the <see cref="ApInvoice"/> for the Vendor.
        /// </summary>
        public string Description { get; set; }




        /// <summary>
        /// Discount amount of the Ap Invoice.
        /// </summary>
        public decimal DiscountAmount { get; set; }




        /// <summary>
        /// Invoice discount date.
        /// </summary>
        public DateTime? DiscountDate { get; set; }




        /// <summary>
        /// Invoice due date.
        /// </summary>
        public DateTime? DueDate { get; set; }




        /// <summary>
        /// Expense account of the Ap Invoice
        /// </summary>
        public string ExpenseAccount { get; set; }




        /// <summary>
        /// Invoice date.
        /// </summary>
        public DateTime? InvoiceDate { get; set; }




        /// <summary>
        /// Line items of the Ap Invoice.
        /// </summary>
        public List<ApInvoiceLine> InvoiceLines { get; set; }

        /// <summary>
        /// Is the Ap Invoice a 'virtual' document.
        /// </summary>
        public bool IsVirtual { get; set; }




        /// <summary>
        /// Miscellaneous amount of the Ap Invoice.
        /// </summary>
        public decimal MiscellaneousAmount { get; set; }




        /// <summary>
        /// Payme terms of the Ap Invoice.
        /// </summary>
        public string PaymentTerms { get; set; }




        /// <summary>
        /// Ship date of the Ap Invoice.
        /// </summary>
        public DateTime? ShipDate { get; set; }

        /// <summary>
        /// Shipping amount of the <see cref="ApInvoice"/> .
        /// </summary>
        public decimal ShippingAmount { get; set; }


        /// <exclude />
        /// <summary>
        /// Shipping address object for the Ap Invoice.
        /// </summary>
        public Address ShippingAddress { get; set; }

        /// <summary>
        /// Subtotal of the <see cref="ApInvoice"/>.
        /// </summary>
        public decimal SubtotalAmount { get; set; }

        /// <summary>
        /// Tax amount of the Ap Invoice.
        /// </summary>
        public decimal TaxAmount { get; set; }

        /// <summary>
        /// Specifies if this <see cref="ApInvoice"/> is a prepaid expense.
        /// </summary>
        public bool IsPrePaidExpense { get; set; }

        /// <summary>
        /// What <see cref="ApInvoice"/> this <see cref="ApInvoice"/> is a prepaid expense for.
        /// </summary>
        public string PrePaidAccount { get; set; }


        /// <summary>
        /// The date of the <see cref="ApInvoice"/> for when it is to be expensed.
        /// </summary>
        public DateTime? PrePaidDate { get; set; }


        /// <exclude />
        /// <summary>
        /// The <see cref="Vendor"/> associated with this invoice.
        /// </summary>
        [ForeignKey("Vendor_Id")]
        public Vendor Vendor { get; set; }

        /// <exclude />
        /// <summary>
        /// Id of the <see cref="Vendor"/> of the Ap Invoice.
        /// </summary>
        public int? Vendor_Id { get; set; }

        /// <summary>
        /// The <see cref="ApInvoice"/>'s status.
        /// </summary>
        public string ReviewerGroup { get; set; }

        /// <summary>
        /// The <see cref="PurchaseOrder"/>  associated with the <see cref="ApInvoice"/>.
        /// </summary>
        [ForeignKey("PurchaseOrder_Id")]
        public PurchaseOrder PurchaseOrder { get; set; }

        /// <summary>
        /// Id of the <see cref="PurchaseOrder"/> associated with the <see cref="ApInvoice"/>.
        /// </summary>
        public int? PurchaseOrder_Id { get; set; }

        /// <summary>
        /// The <see cref="Department"/> associated with the <see cref="ApInvoice"/>.
        /// </summary>
        [ForeignKey("Department_Id")]
        public Department Department { get; set; }

        /// <summary>
        /// Id of the <see cref="Department"/> associated with the <see cref="ApInvoice"/>.
        /// </summary>
        public int? Department_Id { get; set; }


        /// <summary>
        ///Employee associated with this record.
        /// </summary>
        [ForeignKey("Employee_Id")]
        public Employee Employee { get; set; }


        /// <summary>
        ///Employee associated with this record.
        /// </summary>
        public int? Employee_Id { get; set; }

        /// <summary>
        /// The <see cref="Project"/> associated with the <see cref="ApInvoice"/>.
        /// </summary>
        [ForeignKey("Project_Id")]
        public Project Project { get; set; }

        /// <summary>
        /// Id of the <see cref="Project"/> associated with the <see cref="ApInvoice"/>.
        /// </summary>
        public int? Project_Id { get; set; }

        /// <summary>
        /// Additional information about the <see cref="ApInvoice"/>.
        /// </summary>
        public string Memo { get; set; }

        /// <exclude />
        /// <summary>
        /// Address1 associated with the company the invoice is being sent to.
        /// </summary>
        public string Address1 { get; set; }

        /// <exclude />
        /// <summary>
        /// Address2 associated with the company the invoice is being sent to.
        /// </summary>
        public string Address2 { get; set; }

        /// <exclude />
        /// <summary>
        /// Address3 associated with the company the invoice is being sent to.
        /// </summary>
        public string Address3 { get; set; }

        /// <exclude />
        /// <summary>
        /// City associated with the company the invoice is being sent to.
        /// </summary>
        public string City { get; set; }

        /// <exclude />
        /// <summary>
        /// State associated with the company the invoice is being sent to.
        /// </summary>
        public string State { get; set; }

        /// <exclude />
        /// <summary>
        /// Zip associated with the company the invoice is being sent to.
        /// </summary>
        public string Zip { get; set; }

        /// <exclude />
        /// <summary>
        /// Country associated with the company the invoice is being sent to.
        /// </summary>
        public string Country { get; set; }




        /// <summary>
        /// Date this invoice was created.
        /// </summary>
        public DateTime? EntryDate { get; set; }

        /// <summary>
        /// The underlying needed value for the BatchMonth property of 
        /// <see cref="PriviNia.Core.ApiSystemModels.ApInvoice"/> and 
        /// <see cref="PriviNia.Core.ApiSystemModels.ArInvoice"/> to support 
        /// filtering in the individual data services.
        /// </summary>
        public DateTime? BatchMonth { get; set; }

        /// <summary>
        /// Approval status.
        /// </summary>
        public InvoiceStatus? Status { get; set; }

        #endregion // Header
        public string Number { get; set; }
    }
}
