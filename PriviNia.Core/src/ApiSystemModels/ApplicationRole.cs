/*
 * Identity role that also links to menu items and report subscriptions; the name constructor
 * passes the role name to the base role.
 */
using Microsoft.AspNet.Identity.EntityFramework;
using System.Collections.Generic;

namespace PriviNia.Core.ApiSystemModels
{
    public class ApplicationRole : IdentityRole
    {
        public ApplicationRole()
        { }

        public ApplicationRole(string name) : base(name)
        {
        }

        public ICollection<MenuItem> MenuItems { get; set; }

        public List<ReportSubscription> ReportSubscriptions { get; set; }
    }
}
