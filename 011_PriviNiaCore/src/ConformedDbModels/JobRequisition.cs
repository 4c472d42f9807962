namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a JobRequisition in your source ERP.
    /// </summary>
    public class JobRequisition : ConformedBase
    {
    }
}
