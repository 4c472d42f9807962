/*
 * Tests the settings helpers of Configuration and the argument checks of DataSchema and
 * DataSchemaField. HasSettingsOfType reports each listed setting that is null as a separate error,
 * and it checks its own arguments only when its result is enumerated. GetSetting looks a property
 * up by its exact, case-sensitive name, and the schema constructors reject blank names, null types
 * and null or empty field lists.
 */
using System;
using System.Linq;
using Connector;
using Connector.Core;
using Xunit;

namespace PriviNia.Tests.ConnectorSchema
{
    public class ConnectorTests
    {
        private class QueryConfig : Configuration
        {
            public string Table { get; set; }
            public string Filter { get; set; }
        }

        [Fact]
        public void Validation_reports_each_missing_setting()
        {
            // Table holds "Jobs" and Filter is null, so only Filter is reported: a null-valued
            // property counts as a missing setting.
            var errors = new QueryConfig { Table = "Jobs" }.HasSettingsOfType<string>("Table", "Filter").ToList();

            var error = Assert.Single(errors);
            Assert.Equal("Setting does not exist.", error.Message);
            Assert.Equal(new[] { "Filter" }, error.MemberNames);
        }

        [Fact]
        public void Validation_checks_arguments_only_when_enumerated()
        {
            // None of these three calls throws yet; each error appears only at ToList below, so a
            // caller that never enumerates the result never sees it.
            var unknown = new QueryConfig().HasSettingsOfType<string>("Nope");
            var noKeys = new QueryConfig().HasSettingsOfType<string>();
            var noConfig = ((IConfiguration)null).HasSettingsOfType<string>("Table");

            Assert.Throws<ArgumentException>(() => unknown.ToList());
            Assert.Throws<ArgumentException>(() => noKeys.ToList());
            Assert.Throws<ArgumentNullException>(() => noConfig.ToList());
        }

        [Fact]
        public void Setting_lookup_is_by_exact_property_name()
        {
            var config = new QueryConfig { Table = "Jobs" };

            Assert.Equal("Jobs", config.GetSetting("Table"));
            // "table" differs from the property Table only in case and is still refused, so the
            // lookup is case-sensitive.
            Assert.Throws<ArgumentException>(() => config.GetSetting("table"));
        }

        [Fact]
        public void Schema_needs_a_name_and_fields()
        {
            var fields = new IDataSchemaField[] { new DataSchemaField("Id", typeof(int), true) };

            // The third argument is the table name, which may be null, while the schema name "Job"
            // is required.
            Assert.Null(new DataSchema("Job", fields, null).TableName);
            // Null fields are reported before a blank name.
            Assert.Throws<ArgumentNullException>(() => new DataSchema(" ", null, "JCJM"));
            Assert.Throws<ArgumentException>(() => new DataSchema(" ", fields, "JCJM"));
            // An empty field list is refused just like a null one, though with ArgumentException.
            Assert.Throws<ArgumentException>(() => new DataSchema("Job", new IDataSchemaField[0], "JCJM"));
            Assert.Throws<ArgumentNullException>(() => new DataSchemaField("Id", null, false));
            // An empty field name is refused even when the type is valid.
            Assert.Throws<ArgumentException>(() => new DataSchemaField("", typeof(int), false));
        }
    }
}
