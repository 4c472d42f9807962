// Stand-in for the vendor's cloud API: the in-memory store of JSON objects that the stand-in
// serves, loaded from the seed file. Each top-level array of the seed is a collection
// (organizations, logins, services, serviceConfigurations, systemConfigurations, jobs, ...).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Newtonsoft.Json.Linq;

namespace CloudApi
{
    public class Store
    {
        /// <summary>Job statuses below Starting (9) count as queued.</summary>
        private const int Starting = 9;

        private static readonly Dictionary<string, int> JobStatuses = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
        {
            ["Queued"] = 5, ["Starting"] = 9, ["Started"] = 10, ["Failed"] = 20, ["Finished"] = 30,
            ["TimedOut"] = 40, ["Skipped"] = 50, ["Cancelled"] = 60
        };

        public JObject Root { get; }

        public Store(JObject root = null)
        {
            Root = root ?? new JObject();
        }

        public static Store Load(string path)
        {
            return new Store(JObject.Parse(File.ReadAllText(path)));
        }

        /// <summary>The named collection; made empty when the seed lacks it.</summary>
        public JArray Collection(string name)
        {
            var property = Root.Properties().FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
            if (property?.Value is JArray array)
                return array;

            array = new JArray();
            Root[property?.Name ?? name] = array;
            return array;
        }

        public bool HasCollection(string name)
        {
            return Root.Properties().Any(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase) && p.Value is JArray);
        }

        public IEnumerable<JObject> Items(string collection)
        {
            return HasCollection(collection) ? Collection(collection).OfType<JObject>() : Enumerable.Empty<JObject>();
        }

        /// <summary>Adds the item, giving it the next Id when it has none.</summary>
        public JObject Add(string collection, JObject item)
        {
            var items = Collection(collection);
            if (item["Id"] == null)
                item["Id"] = items.OfType<JObject>().Select(i => (int?)i["Id"] ?? 0).DefaultIfEmpty(0).Max() + 1;
            items.Add(item);
            return item;
        }

        public static bool Same(JToken token, string value)
        {
            return token != null && value != null && string.Equals(token.ToString(), value, StringComparison.OrdinalIgnoreCase);
        }

        public JObject ById(string collection, JToken id)
        {
            return id == null ? null : Items(collection).FirstOrDefault(i => Same(i["Id"], id.ToString()));
        }

        public JObject Organization(string name)
        {
            return Items("organizations").FirstOrDefault(o => Same(o["OrganizationName"], name));
        }

        public JObject Login(string username, string password)
        {
            return Items("logins").FirstOrDefault(l => Same(l["Username"], username) && (string)l["Password"] == password);
        }

        public static string TokenOf(JObject login)
        {
            return (string)login["Token"] ?? "token-" + (string)login["Username"];
        }

        public JObject LoginByToken(string token)
        {
            return token == null ? null : Items("logins").FirstOrDefault(l => TokenOf(l) == token);
        }

        /// <summary>A copy of the service configuration with its Service and Organization filled in.</summary>
        public JObject ExpandServiceConfiguration(JObject configuration)
        {
            if (configuration == null)
                return null;

            var copy = (JObject)configuration.DeepClone();
            if (copy["Service"] == null || copy["Service"].Type == JTokenType.Null)
                copy["Service"] = ById("services", copy["Service_Id"]);
            if (copy["Organization"] == null || copy["Organization"].Type == JTokenType.Null)
                copy["Organization"] = ById("organizations", copy["Organization_Id"]);
            return copy;
        }

        /// <summary>A copy of the job log with its ServiceConfiguration (and that one's Service and Organization).</summary>
        public JObject ExpandJob(JObject job)
        {
            var copy = (JObject)job.DeepClone();
            copy["ServiceConfiguration"] = ExpandServiceConfiguration(ById("serviceConfigurations", job["ServiceConfigurationId"]));
            return copy;
        }

        public JObject Job(string jobId)
        {
            return Items("jobs").FirstOrDefault(j => Same(j["JobId"], jobId));
        }

        public static int Status(JToken status)
        {
            if (status == null || status.Type == JTokenType.Null)
                return 0;
            if (status.Type == JTokenType.Integer)
                return (int)status;
            return JobStatuses.TryGetValue(status.ToString(), out int value) ? value : 0;
        }

        public static bool IsQueued(JObject item)
        {
            return Status(item["JobStatus"]) < Starting;
        }
    }
}
