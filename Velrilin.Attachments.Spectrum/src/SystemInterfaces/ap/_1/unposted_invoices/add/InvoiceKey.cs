/*
 * Gives an unposted invoice a value-based identity built from four string codes, which serialize
 * under the underscore JSON names. Two keys with the same codes compare equal and hash alike.
 */
using System;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1.unposted_invoices.@add
{
	public class InvoiceKey : IEquatable<InvoiceKey>
	{
		[JsonProperty("Company_Code")]
		public string CompanyCode { get; set; }
		[JsonProperty("Vendor_Code")]
		public string VendorCode { get; set; }
		[JsonProperty("Invoice_Number")]
		public string InvoiceNumber { get; set; }
		[JsonProperty("Invoice_Type_Code")]
		public string InvoiceTypeCode { get; set; }

		public bool Equals(InvoiceKey other)
		{
			if (other == null) {
				return false;
			}
			if (ReferenceEquals(this, other)) {
				return true;
			}
			// The == operator compares strings ordinally and case-sensitively, and a null field
			// matches only another null.
			return CompanyCode == other.CompanyCode && VendorCode == other.VendorCode && InvoiceNumber == other.InvoiceNumber && InvoiceTypeCode == other.InvoiceTypeCode;
		}

		public override bool Equals(object obj)
		{
			if (obj == null) {
				return false;
			}
			if (ReferenceEquals(this, obj)) {
				return true;
			}
			// The exact-type check means a base key never equals a subclass key, so Equals stays
			// symmetric.
			return obj.GetType() == GetType() && Equals((InvoiceKey) obj);
		}

		public override int GetHashCode()
		{
			unchecked {
				// Null fields hash as 0, consistent with Equals. Each multiply-by-397 step makes
				// field order matter, and unchecked lets overflow wrap around instead of throwing.
				int hashCode = CompanyCode != null ? CompanyCode.GetHashCode() : 0;
				hashCode = (hashCode * 397) ^ (VendorCode != null ? VendorCode.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (InvoiceNumber != null ? InvoiceNumber.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (InvoiceTypeCode != null ? InvoiceTypeCode.GetHashCode() : 0);
				return hashCode;
			}
		}
	}
}
