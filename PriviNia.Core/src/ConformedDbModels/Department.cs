namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a Department in your source ERP.
    /// </summary>
    public class Department : ConformedBase
    {
    
        public string Number { get; set; }
        public string Description { get; set; }
        public int? ParentDepartment_Id { get; set; }
    }
}
