/*
 * Holds a sheet row, optionally tied to a project, with name, number, notes, publish date and a
 * version kept as text.
 */
namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a Sheet in your source ERP.
    /// </summary>
    public class Sheet : ConformedBase
    {
        public string Description { get; set; }
        public string Name { get; set; }
        public string Notes { get; set; }
        public string Number { get; set; }
        public int? Project_Id { get; set; }
        public System.DateTime? PublishDate { get; set; }
        public string Version { get; set; }
    }
}
