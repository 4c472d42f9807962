/*
 * Names a term and lists the organizations linked to it.
 */
using System.Collections.Generic;

namespace PriviNia.Core.ApiSystemModels
{
    public class OrganizationTerm
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public List<Organization> Organizations { get; set; }
    }

}
