namespace PriviNia.Core.ApiClient.Models
{
    /// <summary>
    /// Body of a new system key: the source record and the conformed record it maps to, each by
    /// full CLR type name and primary key.
    /// </summary>
    public class SystemKeyModel
    {
        public string SourceSystemType { get; set; }

        public int SourceSystemPrimaryKey { get; set; }

        public string ConformedType { get; set; }

        public int ConformedPrimaryKey { get; set; }
    }
}
