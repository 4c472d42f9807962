/*
 * Identifies a contract by company, customer and job code, with JSON names matching the database
 * columns. The typed Equals compares the three strings ordinally and ignores subclass type.
 * Equals(object) also requires the same runtime type.
 */
namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.contracts.add_many {

  using System;
  using Newtonsoft.Json;

  public class ContractKey : IEquatable<ContractKey>
  {
    [JsonProperty("Company_Code")]
    public string CompanyCode { get; set; }
    [JsonProperty("Customer_Code")]
    public string CustomerCode { get; set; }
    [JsonProperty("Job_Number")]
    public string JobNumber { get; set; }

    public bool Equals(ContractKey other)
    {
      if (other is null)
        return false;

      if (ReferenceEquals(this, other))
        return true;

      return CompanyCode == other.CompanyCode && CustomerCode == other.CustomerCode && JobNumber == other.JobNumber;
    }

    public override bool Equals(object obj)
    {
      if (obj is null)
        return false;

      if (ReferenceEquals(this, obj))
        return true;

      return obj.GetType() == GetType() && Equals((ContractKey) obj);
    }

    public override int GetHashCode()
    {
      // Null parts count as 0. With part hashes 1, 2 and 3, the result is ((1*397)^2)*397^3 =
      // 158400.
      return ((CompanyCode != null ? CompanyCode.GetHashCode() : 0) * 397 ^ (CustomerCode != null ? CustomerCode.GetHashCode() : 0)) * 397 ^ (JobNumber != null ? JobNumber.GetHashCode() : 0);
    }
  }
}
