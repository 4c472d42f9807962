namespace Velrilin.Attachments.Vista.ActionProcessor.Model.ContractChangeOrder
{
    /// <summary>
    /// Member names are the stored single letter flags; renaming them changes stored values.
    /// </summary>
    public enum InternalExternalFlag
    {
        I,
        E
    }
}
