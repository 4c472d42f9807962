/*
 * Marks a contract key that the API accepted without error.
 */
namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.contracts.add_many {
  public class EntrySuccess: ContractKey
  {
  }
}
