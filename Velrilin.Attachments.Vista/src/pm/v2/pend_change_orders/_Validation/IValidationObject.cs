namespace Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Validation
{
    /// <summary>
    /// What an IValidation checks; each validation casts it to its own object type.
    /// </summary>
    public interface IValidationObject
    {
    }
}
