namespace PriviNia.Partners.GenericConnector.Models
{
    /// <summary>
    /// A record that the uploader found gone from its source: TypeName is the object name and
    /// UniqueIdentifier the hash that the record was uploaded under. The processor keeps each one it
    /// handled, Processed telling whether its delete went through.
    /// </summary>
    public class DeletedItemRecord : GenericConnectorBase
    {
        public string TypeName { get; set; }
        public string UniqueIdentifier { get; set; }
        public bool Processed { get; set; }
    }
}
