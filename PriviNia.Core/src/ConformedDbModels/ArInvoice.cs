using PriviNia.Core.Plugins.EventProcessor;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents an ArInvoice in your source ERP.
    /// </summary>
    [Eventable(false)]
    public class ArInvoice : ConformedBase
    {
        #region Header

        /// <summary>
        /// Amount of the Ar Invoice.
        /// </summary>
        public decimal Amount { get; set; }

        /// <exclude />
        /// <summary>
        /// Billing address object.
        /// </summary>
        public Address BillingAddress { get; set; }




        /// <summary>
        /// The <see cref="CostCenter"/> for which this <see cref="ArInvoice"/> belongs to.
        /// </summary>
        [ForeignKey("CostCenter_Id")]
        public CostCenter CostCenter { get; set; }

        /// <summary>
        /// Id of the <see cref="CostCenter"/> for which this <see cref="ArInvoice"/> belongs to.
        /// </summary>
        public int? CostCenter_Id { get; set; }

        /// <summary>
        /// The <see cref="Project"/> for which this <see cref="ArInvoice"/> belongs to.
        /// </summary>
        [ForeignKey("Project_Id")]
        public Project Project { get; set; }

        /// <summary>
        /// Id of the <see cref="Project"/> for which this <see cref="ArInvoice"/> belongs to.
        /// </summary>
        public int? Project_Id { get; set; }

        /// <summary>
        /// The <see cref="Customer"/> for which this <see cref="ArInvoice"/> belongs to.
        /// </summary>
        [ForeignKey("Customer_Id")]
        public Customer Customer { get; set; }

        /// <summary>
        /// Id of the <see cref="Customer"/> for which this <see cref="ArInvoice"/> belongs to.
        /// </summary>
        public int? Customer_Id { get; set; }




        /// <summary>
        /// A description of the Ap Ar Invoice</see>.
        /// </summary>
        public string Description { get; set; }




        /// <summary>
        /// The discount amount of the Ap Ar Invoice</see>.
        /// </summary>
        public decimal DiscountAmount { get; set; }




        /// <summary>
        /// The discount date of the Ap Ar Invoice</see>.
        /// </summary>
        public DateTime? DiscountDate { get; set; }




        /// <summary>
        /// The due date of the Ap Ar Invoice</see>.
        /// </summary>
        public DateTime? DueDate { get; set; }




        /// <summary>
        /// Income account of the Ap Ar Invoice</see>.
        /// </summary>
        public string IncomeAccount { get; set; }




        /// <summary>
        /// The invoice date of the Ap Ar Invoice</see>.
        /// </summary>
        public DateTime? InvoiceDate { get; set; }




        /// <summary>
        /// Line items of the Ar Invoice.
        /// </summary>
        public List<ArInvoiceLine> InvoiceLines { get; set; }

        /// <summary>
        /// Boolean that denotes whether the document is being represented virtually. 
        /// This is used mostly for Sage 300 where a Virtual Invoice exists for 'Time and Bills'.
        /// </summary>
        public bool IsVirtual { get; set; }




        /// <summary>
        /// The MiscellaneousAmount of the Ar Invoice</see>.
        /// </summary>
        public decimal MiscellaneousAmount { get; set; }




        /// <summary>
        /// The payment terms of the Ap Ar Invoice</see>.
        /// </summary>
        public string PaymentTerms { get; set; }




        /// <summary>
        /// The ship date of the Ap Ar Invoice</see>.
        /// </summary>
        public DateTime? ShipDate { get; set; }

        /// <exclude />
        /// <summary>
        /// The shipping address of the Ap Ar Invoice</see>.
        /// </summary>
        public Address ShippingAddress { get; set; }

        /// <summary>
        /// The ShippingAmount of the Ar Invoice</see>.
        /// </summary>
        public decimal ShippingAmount { get; set; }

        /// <summary>
        /// The subtotal amount of the Ap Ar Invoice</see>.
        /// </summary>
        public decimal SubtotalAmount { get; set; }

        /// <summary>
        /// Tax amount of the Ar Invoice.
        /// </summary>
        public decimal TaxAmount { get; set; }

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
        /// Additional information about the <see cref="ArInvoice"/>.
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
        /// Amount paid on this <see cref="ArInvoice"/>.
        /// </summary>
        public decimal? AmountPaid { get; set; }

        /// <summary>
        /// Balance due on this <see cref="ArInvoice"/>.
        /// </summary>
        public decimal? BalanceDue { get; set; }

        /// <summary>
        /// Used in <see cref="Tracking"/> to track the invoices associated to an <see cref="ArInvoice"/>.
        /// </summary>
        public string CustomerReferenceNumber { get; set; }

        /// <summary>
        /// Approval status.
        /// </summary>
        public InvoiceStatus? Status { get; set; }
        #endregion //Header
        public string Number { get; set; }
    }
}
