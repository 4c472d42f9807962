/*
 * Its single method takes the form's values keyed by int and returns a success flag together with
 * a message.
 */
namespace Velrilin.Attachments.Vista.FormToolingV2.Validation
{
    using System.Collections.Generic;

    public interface IValidationProcedure
    {
        (bool success, string message) ExecuteValidation(Dictionary<int, FormValue> formValues);            
    }
}
