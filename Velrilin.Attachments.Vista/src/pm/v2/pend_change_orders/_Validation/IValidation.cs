/*
 * Validation contract: Validate checks an IValidationObject and returns nothing.
 */
namespace Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Validation
{
    public interface IValidation
    {
        void Validate(IValidationObject validationObject);
    }
}
