/*
 * Identifies an invoice in an upsert by four strings that serialize under underscore-separated
 * JSON names, with value equality and a matching hash code so keys can be compared or used in
 * hashed collections.
 */
using System;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.invoices.upsert
{
    public class InvoiceKey : IEquatable<InvoiceKey>
    {
        [Newtonsoft.Json.JsonProperty("Company_Code")]
        public string CompanyCode { get; set; }

        [Newtonsoft.Json.JsonProperty("Customer_Code")]
        public string CustomerCode { get; set; }
        [Newtonsoft.Json.JsonProperty("Invoice_Or_Transaction")]
        public string InvoiceOrTransaction { get; set; }

        [Newtonsoft.Json.JsonProperty("Transaction_Type")]
        public string TransactionType { get; set; }


        /// <summary>
        /// Two keys are equal when all four strings match ordinally and case-sensitively; a null
        /// property equals only another null.
        /// </summary>
        public bool Equals(InvoiceKey other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return CompanyCode == other.CompanyCode && CustomerCode == other.CustomerCode &&
                   InvoiceOrTransaction == other.InvoiceOrTransaction &&
                   TransactionType== other.TransactionType;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // The exact-type check means a derived-type instance never equals a base InvoiceKey.
            return obj.GetType() == GetType() && Equals((InvoiceKey) obj);
        }

        /// <summary>
        /// The hash reads the settable properties, so changing one after the key enters a hashed
        /// collection leaves it under a stale bucket.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                // Each step multiplies by 397 and XORs in the next hash; null contributes 0.
                return ((((((CompanyCode != null ? CompanyCode.GetHashCode() : 0)*397) ^
                         (CustomerCode != null ? CustomerCode.GetHashCode() : 0)) *
                        397) ^ (InvoiceOrTransaction != null ? InvoiceOrTransaction.GetHashCode() : 0))*397) ^
                       (TransactionType != null ? TransactionType.GetHashCode() : 0);
            }
        }
    }
}
