/*
 * Stores an organization's access token, its expiry time and its refresh token for one OAuth
 * system configuration.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Core.ApiSystemModels
{
    public class OAuthSystemCredential
    {
        public int Id { get; set; }

        [ForeignKey(nameof(OAuthSystem_Id))]
        public virtual OAuthSystem OAuthSystem { get; set; }

        /// <summary>
        /// Unique on OAuth system and organization, so there is one token set per organization per
        /// system, and a new token must update the existing row rather than add another.
        /// </summary>
        [Index("IX_OAuthSystem_Organization", 1, IsUnique = true)]
        public int OAuthSystem_Id { get; set; }

        [ForeignKey(nameof(Organization_Id))]
        public virtual Organization Organization { get; set; }

        [Index("IX_OAuthSystem_Organization", 2, IsUnique = true)]
        public int Organization_Id { get; set; }
        public string AccessToken { get; set; }
        public DateTime ExpirationUtc { get; set; }
        public string RefreshToken { get; set; }
    }
}
