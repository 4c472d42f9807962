/*
 * Groups ApPayment rows; each links back through ApPayment.ApPaymentHeaderSdbId.
 */
using System.Collections.Generic;

namespace PriviNia.Partners.Sage100Contractor.Models
{
  public class ApPaymentHeader : Sage100ContractorBase
  {
    public virtual ICollection<ApPayment> LineItems { get; set; }
  }
}
