/*
 * Holds an AR invoice as read from an XML query response whose root is ARInvoiceQryRs.
 * XmlSerializer maps each public property to a child element of the same name and fills the line
 * list from repeated ARInvoiceLine elements. Amounts, dates and status stay as raw element text.
 */
using PriviNia.Partners.Sage100Contractor.Api.Models.ObjectRefs;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PriviNia.Partners.Sage100Contractor.Api.Models.FromXml
{
    [XmlRoot("ARInvoiceQryRs")]
    public class ARInvoice : IApiQryRq
    {
		/// <summary>
		/// Lines sit as repeated siblings directly under the root, not inside a wrapper element;
		/// with none present the list stays empty rather than null.
		/// </summary>
		[XmlElement("ARInvoiceLine")]
		public List<ARInvoiceLine> ARInvoiceLines { get; set; } = new List<ARInvoiceLine>();
        public ObjectIDRef ObjectRef { get; set; } = new ObjectIDRef();
        public ObjectIDRef JobRef { get; set; } = new ObjectIDRef();
        public ObjectIDRef PhaseRef { get; set; } = new ObjectIDRef();
        public ObjectIDRef SalesTaxDistrictRef { get; set; } = new ObjectIDRef();

		public string InvoiceNumber { get; set; }
        public string InvoiceDate { get; set; }
        public string Desc { get; set; }
        public string PurchaseOrderNumber { get; set; }
        public string DueDate { get; set; }
        public string ReferenceNum { get; set; }
        public string DiscountDate { get; set; }
        public string InvoiceType { get; set; }
        public string InvoiceStatus { get; set; }
        public string Retention { get; set; }
        public string PaidAmount { get; set; }
        public string InvoiceTotal { get; set; }
        public string AccountingPeriod { get; set; }
        public string EntryDate { get; set; }
        public string PaidTotal { get; set; }
        public string PostingYear { get; set; }
        public string UserDefined1 { get; set; }
        public string UserDefined2 { get; set; }
        public string Memo { get; set; }
		public string ObjectID { get; set; }
	}
}
