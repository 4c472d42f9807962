/*
 * Holds the JSON-mapped fields that identify a posted invoice and compares keys by value, so equal
 * keys hash alike in sets and dictionaries.
 */
namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1.posted_invoices.set_hold_flag;
using Newtonsoft.Json;
using System;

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

    /// <summary>
    /// Serialized with the key but left out of both equality and the hash, so two keys that differ
    /// only in this flag count as the same.
    /// </summary>
    [JsonProperty("Selection_Flag")]
    public string SelectionFlag { get; set; }

    public bool Equals(InvoiceKey other)
    {
        if (other is null)
            return false;
        if (ReferenceEquals(this, other))
            return true;
        // String == compares by ordinal value and treats two null fields as equal.
        return CompanyCode == other.CompanyCode && VendorCode == other.VendorCode &&
               InvoiceNumber == other.InvoiceNumber && InvoiceTypeCode == other.InvoiceTypeCode;
    }

    public override bool Equals(object obj)
    {
        if (obj is null)
            return false;
        if (ReferenceEquals(this, obj))
            return true;
        // Requires the exact same runtime type, so a derived instance never equals a base one.
        return obj.GetType() == GetType() && Equals((InvoiceKey)obj);
    }

    // Overriding GetHashCode is important when using objects as keys in collections
    public override int GetHashCode()
    {
        unchecked
        {
            int hashCode = (CompanyCode != null ? CompanyCode.GetHashCode() : 0);
            // Nulls contribute 0, and each step multiplies by 397 before XOR; unchecked lets
            // overflow wrap instead of throwing.
            hashCode = (hashCode * 397) ^ (VendorCode != null ? VendorCode.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ (InvoiceNumber != null ? InvoiceNumber.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ (InvoiceTypeCode != null ? InvoiceTypeCode.GetHashCode() : 0);
            return hashCode;
        }
    }
}
