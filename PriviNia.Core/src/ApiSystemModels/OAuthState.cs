/*
 * Groups a client id, an organization key and an OAuth system id into one state value.
 */
using System;

namespace PriviNia.Core.ApiSystemModels
{
    public class OAuthState
    {
        public string ClientId { get; set; }

        public Guid OrganizationKey { get; set; }

        public int OAuthSystemId { get; set; }

    }
}
