namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed partial class InvTotal_On_AP_Header : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(InvTotal_On_AP_Header));
        
        string IMigrationMetadata.Id
        {
            get { return "201906061720383_InvTotal_On_AP_Header"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    }
}
