/*
 * Carries a level, a property name and an error message as plain settable properties.
 */
namespace Velrilin.Attachments.Vista.FormToolingV2
{
    public class ValidationResult
    {
        public ValLevel ValLevel { get; set; }
        public string ValidatedPropertyName { get; set; }
        public string ErrorMessage { get; set; }
    }
}
