namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a ProjectContact in your source ERP.
    /// </summary>
    public class ProjectContact : ConformedBase
    {
        public int? Contact_Id { get; set; }
        public int? Project_Id { get; set; }
    }
}
