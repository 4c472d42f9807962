/*
 * Checks the EF Core migrations of VelrilinDbContext. One test counts them, checks the first and
 * last by their timestamped ids and looks for markers in the generated SQL script; the other
 * compares the model snapshot with the current model. The SQL Server provider is configured so
 * that the migrations services and SQL Server script generation can be resolved from the context.
 */
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Velrilin.Core;
using Xunit;

namespace PriviNia.Tests.VelrilinCore
{
    public class MigrationsTests
    {
        private static VelrilinDbContext NewContext() =>
            new VelrilinDbContext(new DbContextOptionsBuilder<VelrilinDbContext>()
                .UseSqlServer("Server=127.0.0.1;Database=Velrilin;Integrated Security=false;User Id=x;Password=x").Options);

        [Fact]
        public void Migrations_are_found_in_order_and_script_the_schema()
        {
            using (var context = NewContext())
            {
                // The test expects the ids oldest first, so adding a migration means updating both
                // the count of 31 and the last id.
                var migrations = context.GetService<IMigrationsAssembly>().Migrations.Keys.ToList();
                Assert.Equal(31, migrations.Count);
                Assert.Equal("20180427162807_AddDataObjectId", migrations.First());
                Assert.Equal("20250110144851_ExtendUrlPart", migrations.Last());
                Assert.Contains("20241203195707_RemoveDataObectKeyId", migrations);

                // The script covers every migration, so it must contain the InterfaceApi
                // registration table and the JSON check constraint.
                var script = context.GetService<IMigrator>().GenerateScript();
                Assert.Contains("CREATE TABLE [InterfaceApi].[ActionHandlerRegistrations]", script);
                Assert.Contains("CK_ConfigJson_IsJson", script);
            }
        }

        [Fact]
        public void Snapshot_matches_the_context_model()
        {
            using (var context = NewContext())
            {
                var snapshot = context.GetService<IMigrationsAssembly>().ModelSnapshot;
                // A model change made without a matching migration makes the differ report
                // differences and fails this test.
                Assert.False(context.GetService<IMigrationsModelDiffer>().HasDifferences(snapshot.Model, context.Model));
            }
        }
    }
}
