/*
 * Identity user stored in the AspNetUsers table, extended with an owning organization, optional
 * technical and billing contact roles, profile fields, and links to subscriptions, login tracking
 * and notices. The credential and lockout members inherited from the identity base are overridden
 * only to mark them JsonIgnore, so Json.NET output of a user leaves them out along with the
 * collection links. GenerateUserIdentityAsync hands the user to the supplied manager to build a
 * claims identity.
 */
using Microsoft.AspNet.Identity;
using Microsoft.AspNet.Identity.EntityFramework;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Threading.Tasks;

namespace PriviNia.Core.ApiSystemModels
{
    [Table("AspNetUsers")]
    public class ApplicationUser : IdentityUser, IUser<string>
    {
        /// <summary>
        /// global:: keeps System.Security from resolving against the System model type that sibling
        /// entities reference; the identity carries whatever claims the manager adds for the given
        /// authentication type.
        /// </summary>
        public async Task<global::System.Security.Claims.ClaimsIdentity> GenerateUserIdentityAsync(UserManager<ApplicationUser> manager, string authenticationType)
        {
            var userIdentity = await manager.CreateIdentityAsync(this, authenticationType);
            return userIdentity;
        }

        [ForeignKey("Organization_Id")]
        public virtual Organization Organization { get; set; }
        /// <summary>
        /// Non-nullable, so every user must belong to an organization; the two contact keys below
        /// are nullable and optional.
        /// </summary>
        public int Organization_Id { get; set; }

        [JsonIgnore]
        public virtual ICollection<ReportSubscription> ReportSubscriptions { get; set; }

        public string Timezone { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        [ForeignKey("TechnicalContactForId")]
        public Organization TechnicalContactFor { get; set; }
        public int? TechnicalContactForId { get; set; }

        [ForeignKey("BillingContactForId")]
        public Organization BillingContactFor { get; set; }
        public int? BillingContactForId { get; set; }
        
        [JsonIgnore]
        public List<LoginTracking> LoginTracking { get; set; }

        [JsonIgnore]
        public ICollection<Notice> Notices { get; set; }

        public int? AccountId { get; set; }

        [JsonIgnore]
        public override string UserName { get; set; }
        [JsonIgnore]
        public override string Email { get; set; }
        [JsonIgnore]
        public override string PasswordHash { get; set; }
        [JsonIgnore]
        public override string SecurityStamp { get; set; }
        [JsonIgnore]
        public override bool TwoFactorEnabled { get; set; }
        [JsonIgnore]
        public override global::System.DateTime? LockoutEndDateUtc { get; set; }
        [JsonIgnore]
        public override bool LockoutEnabled { get; set; }
        [JsonIgnore]
        public override int AccessFailedCount { get; set; }

        public UserType? UserType { get; set; }
        public string TrimbleId { get; set; }
        public bool IsProfileComplete { get; set; }
    }
}
