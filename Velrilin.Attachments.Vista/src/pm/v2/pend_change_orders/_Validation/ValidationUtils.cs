/*
 * Throws a plain Exception naming the field and value unless the value exactly matches an array
 * entry. A null value never matches.
 */
using System;
using System.Linq;

namespace Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Validation
{
  public class ValidationUtils
  {
    public void ValidateValueOnArray(string field, string[] array, string value)
    {
      if (!array.Any(o => o.Equals(value)))
      {
        throw new Exception("Invalid value for field " + field + " [" + value + "]");
      }
    }
  }
}
