namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed partial class ApTransactionTablesAndApInvLineExtId : IMigrationMetadata
    {
        
        string IMigrationMetadata.Id
        {
            get { return "202004221916233_ApTransactionTablesAndApInvLineExtId"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return "H4sIAAAAAAAEAO1cW3PbOJZ+36r8B5Ue05ijrizX2I5TTqJOWXES2+nt6ZmnExIEWYlJgguCttXV//0A"; }
        }
    }
}
