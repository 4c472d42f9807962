/*
 * Builds the ARInvoiceAddRq request: an invoice header with dates, job and sales-tax references,
 * followed by repeated invoice lines. Date properties parse incoming text with DateTime.Parse and
 * return it as yyyy-MM-dd, so the XML carries normalised dates, and bad input throws
 * FormatException when assigned.
 */
using PriviNia.Partners.Sage100Contractor.Api.Models.ObjectRefs;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PriviNia.Partners.Sage100Contractor.Api.Models.ToXml
{
    [XmlRoot("ARInvoiceAddRq")]
    public class ARInvoice : IApiAddRq
    {
        private static string DateFormat { get; set; } = "yyyy-MM-dd";
        private DateTime? _invoiceDate;
        private DateTime? _dueDate;
        private DateTime? _discountDate;

        /// <summary>
        /// Written as the requestID attribute of the root element; it stays "1" unless the caller
        /// sets another value.
        /// </summary>
        [XmlAttribute("requestID")]
        public string requestID { get; set; } = "1";

        public string InvoiceNumber { get; set; }

        public string InvoiceDate
        {
            get => _invoiceDate?.ToString(DateFormat, null);
            set => _invoiceDate = value == null ? (DateTime?)null : DateTime.Parse(value);
        }

        public ObjectIDRef JobRef { get; set; } = new ObjectIDRef();

        /// <summary>
        /// XmlSerializer calls this to decide whether to write JobRef. Because JobRef starts as an
        /// empty ObjectIDRef, the element is written unless a caller sets it to null.
        /// </summary>
        public bool ShouldSerializeJobRef() => JobRef != null;

        public string Desc { get; set; }

        public ObjectIDRef SalesTaxDistrictRef { get; set; } = new ObjectIDRef();

        public bool ShouldSerializeSalesTaxDistrictRef() => SalesTaxDistrictRef != null;

        public string PurchaseOrderNumber { get; set; }

        public string DueDate
        {
            get => _dueDate?.ToString(DateFormat, null);
            set => _dueDate = value == null ? (DateTime?)null : DateTime.Parse(value);
        }

        public string ReferenceNum { get; set; }

        public string DiscountDate
        {
            get => _discountDate?.ToString(DateFormat, null);
            set => _discountDate = value == null ? (DateTime?)null : DateTime.Parse(value);
        }

        public string InvoiceType { get; set; }

        public string InvoiceStatus { get; set; }

        public string UserDefined1 { get; set; }

        public string UserDefined2 { get; set; }

        public string Retention { get; set; }

        public string Memo { get; set; }

        /// <summary>
        /// Each line becomes its own ARInvoiceLineAdd element directly under the root, with no
        /// wrapping list element; an empty list writes none.
        /// </summary>
        [XmlElement("ARInvoiceLineAdd")]
        public List<ARInvoiceLine> ARInvoiceLines { get; set; } = new List<ARInvoiceLine>();
    }
}
