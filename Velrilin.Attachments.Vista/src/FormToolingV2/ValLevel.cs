/*
 * Four validation severities with explicit values 0 to 3, the same as FormTooling.ValLevel but a
 * distinct type.
 */
namespace Velrilin.Attachments.Vista.FormToolingV2
{
    using Velrilin.Attachments.Vista.FormToolingV2.Validation;

    public enum ValLevel
    {
        NoWarningAllowSave = 0,
        WarningAllowSave = 1,
        ShowErrorNoSave = 2,
        ShowErrorNoDisallowInput = 3
    }
}
