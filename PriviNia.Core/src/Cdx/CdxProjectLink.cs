/*
 * Describes one stored link between a project in an originating system and one in a connecting
 * system, serialized with Json.NET under lower-camel names. CdxProjectLink holds the identifiers,
 * per-system credentials, sync exclusions and free-form configuration, with ProcoreOAuthStuff,
 * ConstructExCredentials and Bim360Info nested in it as credential blocks. ProcoreProjectInfo
 * carries the project, company and container details of a connecting-system project. Every link
 * writes a constant "type" value so records of this kind can be told apart.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PriviNia.Core.Cdx
{
    public class CdxProjectLink
    {
        /// <summary>
        /// Kept out of the JSON itself; its value reaches the output only through the computed Type
        /// property.
        /// </summary>
        [JsonIgnore]
        public const string Discriminator = "cdxProjectLink";

        /// <summary>
        /// PartitionKey is get-only, so this constructor is its only setter; with no parameterless
        /// constructor Json.NET builds the object through it, matching the partitionKey JSON value
        /// to the parameter by name.
        /// </summary>
        public CdxProjectLink(Guid partitionKey)
        {
            PartitionKey = partitionKey;
        }

        [JsonProperty(PropertyName = "partitionKey")]
        public Guid PartitionKey { get; }

        [JsonProperty(PropertyName = "id")]
        public Guid Id { get; set; }

        [JsonProperty(PropertyName = "cdxSubscriberGuid")]
        public Guid CdxSubscriberGuid { get; set; }

        [JsonProperty(PropertyName = "originatingSystemGuid")]
        public Guid OriginatingSystemGuid { get; set; }

        [JsonProperty(PropertyName = "connectingSystemGuid")]
        public Guid ConnectingSystemGuid { get; set; }

        [JsonProperty(PropertyName = "connectingSystemName")]
        public string ConnectingSystemName { get; set; }

        [JsonProperty(PropertyName = "procoreOAuthInfo")]


        public ProcoreOAuthStuff ProcoreOAuthInfo { get; set; }

        [JsonProperty(PropertyName = "constructExAuthInfo")]
        public ConstructExCredentials ConstructExCredentials { get; set; }

        [JsonProperty(PropertyName = "bim360Info")]
        public Bim360Info Bim360Info { get; set; }



        [JsonProperty(PropertyName = "originatingSystemProjectName")]

        public string OriginatingSystemProjectName { get; set; }

        [JsonProperty(PropertyName = "originatingSystemProjectNumber")]
        public string OriginatingSystemProjectNumber { get; set; }

        [JsonProperty(PropertyName = "originatingSystemProjectId")]
        public string OriginatingSystemProjectId { get; set; }

        [JsonProperty(PropertyName = "childOrganizationId")]
        public int ChildOrganizationId { get; set; }

        [JsonProperty(PropertyName = "procoreCompanyId")]
        public long ProcoreCompanyId { get; set; }

        [JsonProperty(PropertyName = "procoreLoginId")]
        public string ProcoreLoginId { get; set; }

        [JsonProperty(PropertyName = "connectingSystemProjectName")]
        public string ConnectingSystemProjectName { get; set; }

        [JsonProperty(PropertyName = "connectingSystemProjectId")]
        public string ConnectingSystemProjectId { get; set; }

        /// <summary>
        /// Has no initializer, so it stays null unless it is set or present in the JSON; the RFI
        /// list below works the same way.
        /// </summary>
        [JsonProperty(PropertyName = "doNotSyncSubmittals")]
        public string[] DoNotSyncSubmittals { get; set; }

        [JsonProperty(PropertyName = "doNotSyncRFIs")]
        public string[] DoNotSyncRFIs { get; set; }

        [JsonProperty(PropertyName = "configuration")]
        public JObject Configuration { get; set; }

        /// <summary>
        /// Read-only and always "cdxProjectLink"; it is written to JSON but ignored on read because
        /// it has no setter.
        /// </summary>
        [JsonProperty(PropertyName = "type")]
        public string Type => Discriminator;
    }

    public class ProcoreOAuthStuff
    {
        [JsonProperty(PropertyName = "accessToken")]
        public string AccessToken { get; set; }

        /// <summary>
        /// Named Utc, but nothing here converts it; the DateTime kind comes from whatever sets or
        /// deserializes it.
        /// </summary>
        [JsonProperty(PropertyName = "expirationDateUtc")]
        public DateTime ExpirationUtc { get; set; }

        [JsonProperty(PropertyName = "refreshToken")]
        public string RefreshToken { get; set; }
    }

    public class ProcoreProjectInfo
    {
        [JsonProperty(PropertyName = "projectId")]
        public string ProjectId { get; set; }
        [JsonProperty(PropertyName = "companyId")]
        public long CompanyId { get; set; }
        [JsonProperty(PropertyName = "projectName")]
        public string ProjectName { get; set; }
        [JsonProperty(PropertyName = "companyName")]
        public string CompanyName { get; set; }
        [JsonProperty(PropertyName = "projectNumber")]
        public string ProjectNumber { get; set; }

        [JsonProperty(PropertyName = "submittalContainer")]
        public string SubmittalContainer { get; set; }

        [JsonProperty(PropertyName = "rfiContainer")]
        public string RfiContainer { get; set; }

        [JsonProperty(PropertyName = "hubId")]
        public string HubId { get; set; }
    }
}
