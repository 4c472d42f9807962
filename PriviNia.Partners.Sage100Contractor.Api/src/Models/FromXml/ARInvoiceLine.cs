/*
 * Holds one AR invoice line as deserialized from an invoice response; references become nested ref
 * objects and amounts stay as text.
 */
using PriviNia.Partners.Sage100Contractor.Api.Models.ObjectRefs;
using System.Xml.Serialization;

namespace PriviNia.Partners.Sage100Contractor.Api.Models.FromXml
{
	public class ARInvoiceLine : IApiAddRq
	{
		/// <summary>
		/// Not read from or written to XML, so the parent link must be set in code after
		/// deserialization.
		/// </summary>
		[XmlIgnore]
		public string ParentArInvoiceRef { get; set; }

		[XmlElement("ObjectRef")]
		public LineIDRef ObjectRef { get; set; } = new LineIDRef();

		public ObjectIDRef AccountRef { get; set; } = new ObjectIDRef();

		public ObjectIDRef SubaccountRef { get; set; } = new ObjectIDRef();

		public string Desc { get; set; }
		public string Unit { get; set; }
		public string Quantity { get; set; }
		public string UnitPrice { get; set; }
		public string ExtendedPrice { get; set; }
		public string IsTaxable { get; set; }
		public string UserDefined1 { get; set; }
		public string Memo { get; set; }
	}
}
