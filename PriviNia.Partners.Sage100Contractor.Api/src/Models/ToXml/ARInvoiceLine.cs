/*
 * Describes one invoice line, serialized as ARInvoiceLineAdd inside ARInvoice. Its reference
 * properties start null, so XmlSerializer omits them unless they are set, unlike the refs
 * ARInvoice creates up front.
 */
using PriviNia.Partners.Sage100Contractor.Api.Models.ObjectRefs;
using System.Xml.Serialization;

namespace PriviNia.Partners.Sage100Contractor.Api.Models.ToXml
{
    public class ARInvoiceLine : IApiAddRq
    {
        public string Desc { get; set; }

        public string Unit { get; set; }

        public string Quantity { get; set; }

        public string UnitPrice { get; set; }

        public string IsTaxable { get; set; }

        public ObjectIDRef AccountRef { get; set; }

        public ObjectIDRef SubaccountRef { get; set; }

        public ObjectIDRef CostCodeRef { get; set; }

        public string UserDefined1 { get; set; }

        public string Memo { get; set; }

    }
}
