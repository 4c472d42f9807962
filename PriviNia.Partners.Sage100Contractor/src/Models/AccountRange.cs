using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Models
{
  /// <summary>
  /// Represents an Account Range object as defined within SBD
  /// </summary>
  public class AccountRange : Sage100ContractorBase
  {
    /// <summary>
    /// MAS Account Type meaning, options from Sage Help Article: If you are viewing the table in an SQL viewer, this field stores N for Normal, C for Cumulative, and R for Reversing.
    /// </summary>
    public string AccountType { get; set; }

    /// <summary>
    /// MAS Account Name for related MAS account range type
    /// </summary>
    public String AccountName { get; set; }

    /// <summary>
    /// Associates the MAS account range to a Velrilin Account Type
    /// </summary>
    public int? VelrilinAccountTypeId { get; set; }

    /// <summary>
    /// Stores the minum account number for this range
    /// </summary>
    public int? MinimumAccountNumber { get; set; }

    /// <summary>
    /// Stores the maximum account number for this range
    /// </summary>
    public int? MaximumAccountNumber { get; set; }
  }
}
