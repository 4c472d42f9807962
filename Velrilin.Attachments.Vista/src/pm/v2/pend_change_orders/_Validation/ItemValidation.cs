/*
 * Rejects a FixedAmount on a pending change order item when ContractType equals Y and
 * FixedAmountYN reads N. Any other combination passes, and an empty FixedAmount is treated as not
 * provided.
 */
using Velrilin.Attachments.Vista.Exceptions;
using System;

namespace Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Validation
{
  public class ItemValidation: IValidation
  {
    public void Validate(IValidationObject validationObject)
    {
      var itemObject = (ItemValidationObject) validationObject;

      // ContractType is compared as an object, while FixedAmountYN is compared through its text.
      if (itemObject.ContractType != null && itemObject.ContractType.Equals("Y")
        && itemObject.FixedAmountYN != null && itemObject.FixedAmountYN.ToString().Equals("N"))
      {
        if (!string.IsNullOrEmpty(itemObject.FixedAmount?.ToString()))
        {
          throw new ActionErrorException("FixedAmount", $"When FixedAmountYN value is 'N', FixedAmount should not be provided.");
        }
      }
    }
  }

  public class ItemValidationObject : IValidationObject
  {
    public object ContractType { get; set; }
    public object FixedAmountYN { get; set; }
    public object FixedAmount { get; set; }
    public object UM { get; set; }
  }
}
