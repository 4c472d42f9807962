/*
 * Conformed submittal of a project, referenced by the nullable Project_Id; Revision, Status and
 * Type are free strings with no set of allowed values enforced here.
 */
namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a Submittal in your source ERP.
    /// </summary>
    public class Submittal : ConformedBase
    {
        public string Description { get; set; }
        public System.DateTime? DueDate { get; set; }
        public string Number { get; set; }
        public int? Project_Id { get; set; }
        public string Revision { get; set; }
        public string Status { get; set; }
        public string Type { get; set; }
    }
}
