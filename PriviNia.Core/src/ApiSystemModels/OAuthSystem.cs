/*
 * Holds the endpoints, client credentials and protocol version used to run OAuth against one
 * system, optionally for one organization. It also owns the tokens issued to organizations.
 */
using PriviNia.Core.ConfigModels.OAuth;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Core.ApiSystemModels
{
    public class OAuthSystem : IAuthorizationCodeConfig
    {
        public int Id { get; set; }

        [ForeignKey(nameof(System_Id))]
        public virtual System System { get; set; }

        /// <summary>
        /// System and organization form a unique pair; because Organization_Id is nullable, a row
        /// can also exist with no organization.
        /// </summary>
        [Index("IX_System_Organization", 1, IsUnique = true)]
        public int System_Id { get; set; }

        [ForeignKey(nameof(Organization_Id))]
        public virtual Organization Organization { get; set; }

        [Index("IX_System_Organization", 2, IsUnique = true)]
        public int? Organization_Id { get; set; }
        public string OAuthInitiateUri { get; set; }
        public string OAuthAuthorizeUri { get; set; }
        public string TokenRequestUri { get; set; }
        public string RefreshUri { get; set; }
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public OAuthVersion Version { get; set; }

        /// <summary>
        /// Starts as an empty list so credentials can be added to a new instance without a null
        /// check.
        /// </summary>
        public virtual ICollection<OAuthSystemCredential> OAuthSystemCredentials { get; set; }
            = new List<OAuthSystemCredential>();
    }
}
