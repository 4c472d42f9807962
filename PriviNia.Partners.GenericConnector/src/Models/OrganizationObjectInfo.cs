namespace PriviNia.Partners.GenericConnector.Models
{
    /// <summary>
    /// The last schema (as JSON) seen for one object name of one organization.
    /// </summary>
    public class OrganizationObjectInfo
    {
        public int Id { get; set; }
        public int OrganizationId { get; set; }
        public string ObjectName { get; set; }
        public string ObjectSchemaFieldsJson { get; set; }
    }
}
