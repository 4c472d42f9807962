/*
 * These tests cover two reflection-driven features. SchemaGenerator turns a config type and its
 * schema attributes into a JSON schema. EventProcessor finds methods marked with Event, binds
 * named arguments onto their parameters and checks which executor may fire them. The schema tests
 * parse the generator's output and probe individual keys. The event tests use the nested
 * Processor, whose Fired list records each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using PriviNia.Core.Plugins.EventProcessor;
using PriviNia.Core.ServiceConfigSchema;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using Xunit;

namespace PriviNia.Tests.PriviNiaCore
{
    public enum Shade
    {
        /// <summary>
        /// The schema's enum lists the EnumMember value "dark-red" for this member, while Blue,
        /// having none, appears under its own name.
        /// </summary>
        [EnumMember(Value = "dark-red")] DarkRed,
        Blue
    }

    /// <summary>
    /// Each attribute here maps to a schema key the test checks. The title comes from Title, and a
    /// required Name is listed as "required" under its own property. SensitiveData becomes
    /// writeOnly, Items becomes items.enum and DateTime gets format "date".
    /// </summary>
    [Title("Sample settings")]
    public class SampleConfig
    {
        [Title("Name"), MaxLength(20), Required] public string Name { get; set; }
        [Minimum(1)] public int? Count { get; set; }
        public Shade Shade { get; set; }
        [SensitiveData] public string Password { get; set; }
        [Items("a", "b")] public List<string> Tags { get; set; }
        public DateTime Since { get; set; }
        public decimal[] Amounts { get; set; }
        /// <summary>
        /// Hidden and Default("x") sit beside the nested properties, so Inner's schema carries its
        /// own On property too.
        /// </summary>
        [Hidden, Default("x")] public Inner Inner { get; set; }
    }

    public class Inner
    {
        public bool On { get; set; }
    }

    /// <summary>
    /// Parent refers back to TreeNode, so schema generation has to stop recursing.
    /// </summary>
    public class TreeNode
    {
        public string Name { get; set; }
        public TreeNode Parent { get; set; }
    }

    public class SchemaAndEventTests
    {
        [Fact]
        public void Config_schema_follows_the_types_and_schema_attributes()
        {
            var schema = JObject.Parse(SchemaGenerator.GenerateJsonSchema<SampleConfig>().ToString());
            var p = schema["properties"];

            Assert.Equal("Sample settings", (string) schema["title"]);
            Assert.Equal("object", (string) schema["type"]);
            Assert.Equal("string", (string) p["Name"]["type"]);
            Assert.Equal(20, (int) p["Name"]["maxLength"]);
            Assert.Equal(new[] { "Name" }, p["Name"]["required"].Values<string>());
            Assert.Equal("integer", (string) p["Count"]["type"]);
            Assert.Equal(1, (int) p["Count"]["minimum"]);
            Assert.Equal(new[] { "dark-red", "Blue" }, p["Shade"]["enum"].Values<string>());
            Assert.True((bool) p["Password"]["writeOnly"]);
            Assert.Equal("array", (string) p["Tags"]["type"]);
            Assert.Equal(new[] { "a", "b" }, p["Tags"]["items"]["enum"].Values<string>());
            Assert.Equal("date", (string) p["Since"]["format"]);
            Assert.Equal("number", (string) p["Amounts"]["items"]["type"]);
            Assert.True((bool) p["Inner"]["hidden"]);
            Assert.Equal("x", (string) p["Inner"]["default"]);
            Assert.Equal("boolean", (string) p["Inner"]["properties"]["On"]["type"]);
        }

        [Fact]
        public void Config_schema_of_a_self_referencing_type_lists_its_properties_once()
        {
            var p = JObject.Parse(SchemaGenerator.GenerateJsonSchema<TreeNode>().ToString())["properties"];

            Assert.Equal("string", (string) p["Name"]["type"]);
            // Parent is described only as an object, and generation returns rather than looping.
            Assert.Equal("object", (string) p["Parent"]["type"]);
        }

        public class Processor : EventProcessor
        {
            public List<string> Fired { get; } = new List<string>();

            /// <summary>
            /// Fired under the name "Job Created" and only by the connector service executor.
            /// </summary>
            [Event("Job Created", EventExecutor.ConnectorService)]
            public void JobCreated(int jobId, string name) => Fired.Add($"{jobId}:{name}");

            /// <summary>
            /// Without a name the event takes the method's name, "Resync", as GetEvents shows.
            /// </summary>
            [Event(EventExecutor.CloudService)]
            public Task Resync(DateTime since) { Fired.Add(since.ToString("yyyy-MM-dd")); return Task.CompletedTask; }

            /// <summary>
            /// Two methods share "Twice", which makes lookups by that name throw.
            /// </summary>
            [Event("Twice", EventExecutor.CloudService)]
            public void First() { }

            [Event("Twice", EventExecutor.CloudService)]
            public void Second() { }
        }

        [Fact]
        public async Task Event_is_found_by_name_and_its_arguments_bound_by_parameter_name()
        {
            var processor = new Processor();

            // JOBID still binds to jobId, so parameter names are matched regardless of case,
            // giving "5:x".
            await processor.FireEvent("Job Created", new { JOBID = 5, Name = "x" });
            // The string "7" is converted to the int parameter, giving "7:y".
            await processor.FireEvent("Job Created", JObject.Parse("{\"jobId\":\"7\",\"name\":\"y\"}"));
            // A dictionary also supplies arguments by name, and the date string is converted to
            // DateTime.
            await processor.FireEvent("Resync", new Dictionary<string, object> { ["since"] = "2024-03-01" });

            Assert.Equal(new[] { "5:x", "7:y", "2024-03-01" }, processor.Fired);
            Assert.True(processor.CanFireEvent("Job Created", EventExecutor.ConnectorService));
            // Resync is marked for the cloud service, so the connector service may not fire it.
            Assert.False(processor.CanFireEvent("Resync", EventExecutor.ConnectorService));
            // Both "Twice" methods are listed, since GetEvents returns every marked method and
            // does not enforce unique names.
            Assert.Equal(new[] { "Job Created", "Resync", "Twice", "Twice" }, processor.GetEvents().Select(e => e.Name).OrderBy(n => n));
        }

        [Fact]
        public async Task Unknown_or_duplicated_event_names_are_rejected()
        {
            var processor = new Processor();

            // Event names are matched exactly, so "job created" finds nothing; the exception
            // message names the event asked for.
            var notFound = await Assert.ThrowsAsync<EventNotFoundException>(() => processor.FireEvent("job created", null));
            Assert.Contains("job created", notFound.Message);
            Assert.Throws<MultipleEventsFoundException>(() => processor.CanFireEvent("Twice", EventExecutor.CloudService));
        }
    }
}
