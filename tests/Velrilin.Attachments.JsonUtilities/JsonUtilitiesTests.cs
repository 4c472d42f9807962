using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.JsonUtilities;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using Xunit;

namespace PriviNia.Tests.JsonUtilities
{
    public class JsonUtilitiesTests
    {
        private static JObject[] Parse(params string[] json) => json.Select(JObject.Parse).ToArray();

        [Fact]
        public void JoinChildren_attaches_sorted_children_to_their_parent_as_arrays()
        {
            var parents = Parse("{'Id':1,'Name':'a'}", "{'Id':2,'Name':'b'}", "{'Id':3,'Name':'c'}");
            var lines = Parse("{'Id':1,'Line':10}", "{'Id':1,'Line':11}", "{'Id':3,'Line':30}");

            var joined = parents.JoinChildren(lines.ChildForJoin().ParentProperty("Lines").MatchingProperties("Id"), null).ToList();

            Assert.Equal(3, joined.Count);
            Assert.Equal(new[] { 10, 11 }, joined[0]["Lines"].Select(l => (int)l["Line"]));
            Assert.Null(joined[0]["Lines"][0]["Id"]);
            Assert.Null(joined[1]["Lines"]);
            Assert.Equal(30, (int)joined[2]["Lines"].Single()["Line"]);
            Assert.Equal("Lines", joined[2].Properties().Last().Name);
        }

        [Fact]
        public void Custom_field_join_merges_one_object_per_parent_by_property_pairs()
        {
            var parents = Parse("{'Id':1,'__custom_fields':{'x':1}}", "{'Id':2}");
            var fields = Parse("{'ParentId':1,'y':2}", "{'ParentId':2,'z':3}");

            var joined = PreviousAPICompatibility.JoinParentAndChildren(parents,
                new CustomFieldChildForJoin { Child = fields }.MatchingProperties(("Id", "ParentId"))).ToList();

            Assert.True(JToken.DeepEquals(JObject.Parse("{'x':1,'y':2}"), joined[0]["__custom_fields"]));
            Assert.True(JToken.DeepEquals(JObject.Parse("{'z':3}"), joined[1]["__custom_fields"]));
        }

        [Fact]
        public void A_parent_flagged_as_having_children_fails_when_its_child_is_missing()
        {
            var parents = Parse("{'Id':1,'HasLines':true}", "{'Id':2,'HasLines':true}");
            var lines = Parse("{'Id':1,'Line':10}", "{'Id':3,'Line':30}");
            var joined = 0;

            var ex = Assert.Throws<Exception>(() =>
            {
                foreach (var parent in parents.JoinChildren(lines.ChildForJoin().ParentProperty("Lines").MatchingProperties("Id"))) joined++;
            });
            Assert.Equal(1, joined);
            Assert.Contains("HasLines", ex.Message);
        }

        [Fact]
        public void Error_response_serializes_code_by_name_and_omits_a_null_user_code()
        {
            var json = JObject.Parse(JsonConvert.SerializeObject(new ActionErrorResponse(new InvalidOperationException("boom"), ActionErrorResponseCode.NotFound)));

            Assert.Equal("NotFound", (string)json["code"]);
            Assert.False(json.ContainsKey("user_defined_code"));
            Assert.Contains("boom", (string)json["errors"][0]["text"]);
            Assert.Empty(json["errors"][0]["source"]);
        }
    }
}
