/*
 * Checks that the store model Entity Framework builds for AccountDbContext carries composite
 * indexes whose columns come in the expected key order. The model is built for the SQL Server 2008
 * provider, and each test reads one named index back from the store-space metadata through
 * IndexColumns.
 */
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Infrastructure.Annotations;
using System.Linq;
using PriviNia.Core;
using Xunit;

namespace PriviNia.Tests.PriviNiaCore
{
    public class AccountModelTests
    {
        /// <summary>The columns of a store index of the model built for SQL Server 2008, in key order.</summary>
        private static string[] IndexColumns(string entityName, string indexName)
        {
            // The provider info picks the SQL Server 2008 manifest, so the store entities and
            // their annotations are those that provider would get.
            using (var context = new DbContextInfo(typeof(AccountDbContext), new DbProviderInfo("System.Data.SqlClient", "2008")).CreateInstance())
            {
                var entity = ((IObjectContextAdapter) context).ObjectContext.MetadataWorkspace
                    .GetItems<EntityType>(DataSpace.SSpace).Single(e => e.Name == entityName);
                // Index annotations sit on each store property as metadata entries whose names end
                // in ":Index", and one entry can list several indexes. Each property in the wanted
                // index yields its name with its Order, and sorting on Order gives key order: a
                // column with Order 1 comes before one with Order 2.
                return entity.Properties
                    .SelectMany(p => p.MetadataProperties.Where(m => m.Name.EndsWith(":Index"))
                        .SelectMany(m => ((IndexAnnotation) m.Value).Indexes)
                        .Where(i => i.Name == indexName)
                        .Select(i => new { p.Name, i.Order }))
                    .OrderBy(c => c.Order).Select(c => c.Name).ToArray();
            }
        }

        [Fact]
        public void Setting_names_are_unique_within_their_scenario()
        {
            Assert.Equal(new[] { "IntegrationScenario_Id", "Name" }, IndexColumns("IntegrationScenarioSetting", "IX_Name_IntegrationScenario"));
        }

        [Fact]
        public void An_employee_is_linked_to_a_project_once()
        {
            Assert.Equal(new[] { "Project_Id", "Employee_Id" }, IndexColumns("ProjectEmployee", "IX_Project_Employee"));
        }
    }
}
