/*
 * Identifies a contract by company, customer and job codes, read from and written to the
 * Company_Code, Customer_Code and Job_Number JSON fields, and gives it value equality so keys can
 * serve in hash-based collections.
 */
using System;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.contracts.add_many
{
    public class ContractKey : IEquatable<ContractKey>
    {
        [JsonProperty("Company_Code")] public string CompanyCode { get; set; } = null!;

        [JsonProperty("Customer_Code")] public string CustomerCode { get; set; } = null!;

        [JsonProperty("Job_Number")] public string JobNumber { get; set; } = null!;

        
        public bool Equals(ContractKey? other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // String == is ordinal and case-sensitive; two null codes count as equal.
            return CompanyCode == other.CompanyCode && CustomerCode == other.CustomerCode && JobNumber == other.JobNumber;
        }

        public override bool Equals(object? obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Runtime types must match exactly, so a derived instance never equals a plain
            // ContractKey.
            return obj.GetType() == this.GetType() && Equals((ContractKey) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Null codes hash as 0; each partial hash is multiplied by 397 and XORed with the
                // next, and unchecked lets overflow wrap.
                return ((CompanyCode != null ? CompanyCode.GetHashCode() : 0) * 397 ^ (CustomerCode != null ? CustomerCode.GetHashCode() : 0)) * 397 ^ (JobNumber != null ? JobNumber.GetHashCode() : 0);
            }
        }
    }
}
