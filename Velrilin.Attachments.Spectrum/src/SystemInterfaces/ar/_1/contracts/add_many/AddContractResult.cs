/*
 * Holds the per-entry outcome of one add call. FlattenErrors merges every failed entry's errors
 * into one response whose Code is the first failure's code, or null when Errors is empty.
 */
namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.contracts.add_many {

  using System.Collections.Generic;
  using System.Linq;
  using PriviNia.Core.SystemInterface;

  public class AddContractResult
  {
    public List<EntrySuccess> Successes { get; set; }
    public List<EntryError> Errors { get; set; }

    public ActionErrorResponseV1 FlattenErrors()
    {
      var errors = Errors.SelectMany(item => item.ActionError.Errors).ToList();
      var code = Errors.FirstOrDefault()?.ActionError.Code;
      return new ActionErrorResponseV1{Code = code, Errors = errors};
    }
  }
}
