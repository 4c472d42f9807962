/*
 * Checks an add-on's Basis against the fixed codes A, C and P. A null Basis passes unchecked. Any
 * other value is turned to text and rejected through ValidationUtils, which throws a plain
 * Exception.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.Exceptions;

namespace Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Validation
{
  public class AddOnValidation : IValidation
  {
    private readonly ValidationUtils _validateUtils;
    private readonly string[] _validBasis = new string[]{ "A", "C", "P"};

    public AddOnValidation()
    {
      this._validateUtils = new ValidationUtils();
    }

    public void Validate(IValidationObject validationObject)
    {
      // The cast throws if any other kind of validation object is passed in.
      var headerObject = (AddOnValidationObject)validationObject;
      if(headerObject.Basis != null)
        {
        this.ValidateBasis(headerObject.Basis.ToString());
      }
    }

    private void ValidateBasis(string basis)
    {
      this._validateUtils.ValidateValueOnArray("Basis", this._validBasis, basis);
    }
  }

  public class AddOnValidationObject : IValidationObject
  {
    public object Basis { get; set; }
  }
}
