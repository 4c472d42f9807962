namespace PriviNia.Partners.Selrotix.Migrations
{
	using System.Data.Entity.Migrations.Infrastructure;
	using System.Resources;
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.3-40302")]
	public sealed partial class AddVendorAdditionalAddress : IMigrationMetadata
	{
		private readonly ResourceManager Resources = new ResourceManager(typeof(AddVendorAdditionalAddress));
		
		string IMigrationMetadata.Id
		{
			get { return "201902121629282_AddVendorAdditionalAddress"; }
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
