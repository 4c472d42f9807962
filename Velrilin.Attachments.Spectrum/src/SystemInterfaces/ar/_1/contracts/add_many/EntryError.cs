/*
 * Carries a failed contract's key together with the error reported for that entry.
 */
namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.contracts.add_many {

  using PriviNia.Core.SystemInterface;

  public class EntryError : ContractKey
  {
    public ActionErrorResponseV1 ActionError { get; set; }
  }
}
