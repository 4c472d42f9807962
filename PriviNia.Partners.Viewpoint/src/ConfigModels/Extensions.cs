/*
 * Extension methods that turn an ICompanyConfig into the company numbers to query, falling back to
 * DefaultCompany when a category has no override. UniqueCompanyIds merges all categories, and each
 * per-category method returns one list.
 */
using System.Collections.Generic;
using System.Linq;

namespace PriviNia.Partners.Viewpoint.ConfigModels
{
    public static class Extensions
    {
        /// <summary>
        /// DefaultCompany is always included, even when every override list is set. Null lists are
        /// skipped and the HashSet drops duplicates, so default 1, equipment {1,2} and job {2,3}
        /// yield 1, 2 and 3.
        /// </summary>
        public static IEnumerable<int> UniqueCompanyIds(this ICompanyConfig config)
        {
            var companyIds = new HashSet<int>();

            companyIds.Add(config.DefaultCompany);


            if (config.EquipmentCompanies != null)
            {
                foreach (var i in config.EquipmentCompanies)
                {
                    companyIds.Add(i);
                }
            }

            if (config.EmployeeCompanies != null)
            {
                foreach (var i in config.EmployeeCompanies)
                {
                    companyIds.Add(i);
                }
            }

            if (config.JobCompanies != null)
            {
                foreach (var i in config.JobCompanies)
                {
                    companyIds.Add(i);
                }
            }

            return companyIds;
        }

        /// <summary>
        /// A null or an empty override gives a one-element array holding DefaultCompany. Otherwise
        /// the configured array itself is returned, without the default added.
        /// </summary>
        public static int[] JobCompanies(this ICompanyConfig config) =>
            (config.JobCompanies != null && config.JobCompanies.Any() ? config.JobCompanies : new[] { config.DefaultCompany });

        public static int[] EquipmentCompanies(this ICompanyConfig config) =>
            (config.EquipmentCompanies != null && config.EquipmentCompanies.Any() ? config.EquipmentCompanies : new[] { config.DefaultCompany });

        public static int[] EmployeeCompanies(this ICompanyConfig config) =>
            (config.EmployeeCompanies != null && config.EmployeeCompanies.Any() ? config.EmployeeCompanies : new[] { config.DefaultCompany });
    }
}
