/*
 * Holds one validation outcome: its level, checked property name and message.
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
