using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Data.Entity.Migrations.Builders;
using System.Data.Entity.Migrations.Design;
using System.CodeDom.Compiler;
using System.Resources;

// ReSharper disable InconsistentNaming
// ReSharper disable RedundantOverriddenMember

namespace PriviNia.Partners.Selrotix.Migrations
{
	[GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
	public sealed partial class PhaseDivisions : IMigrationMetadata
	{
		private readonly ResourceManager Resources = new ResourceManager(typeof(PhaseDivisions));

		string IMigrationMetadata.Id
		{
			get { return "201704202300041_PhaseDivisions"; }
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
