/*
 * Pairs a validation level and message with the name of the property it concerns.
 */
namespace Velrilin.Attachments.Vista.FormTooling
{
    public class ValidationResult
    {
        public ValLevel ValLevel { get; set; }
        public string ValidatedPropertyName { get; set; }
        public string ErrorMessage { get; set; }
    }
}
