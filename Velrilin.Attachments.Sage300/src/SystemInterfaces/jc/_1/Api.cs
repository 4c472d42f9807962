/*
 * Groups the job-cost settings into one object, with one settings type per property and a Title
 * attribute on each. Each settings type holds an Enable flag whose Description names Sage 300
 * source tables and a sage300/jc/1 path.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1
{
    public class Api
    {
        [Title("Standard Categories")]
        public StandardCategory StandardCategories { get; set; }

        [Title("Categories")]
        public Category Categories { get; set; }

        /// <summary>
        /// CategoriesBasic's Description names the same tables and the same categories path as
        /// Category's.
        /// </summary>
        [Title("Categories Basic")]
        public CategoriesBasic CategoriesBasic { get; set; }

        [Title("Jobs")]
        public Job Jobs { get; set; }

        [Title("Jobs Basic")]
        public JobBasic JobsBasic { get; set; }

        [Title("Extras Sub Jobs")]
        public ExtrasSubJobs ExtrasSubJobs { get; set; }

        [Title("Extras Sub Jobs Basics")]
        public ExtrasSubJobsBasic ExtrasSubJobsBasics { get; set; }

        [Title("Commitment Change Orders")]
        public CommitmentChangeOrders CommitmentChangeOrders { get; set; }

        [Title("Cost Codes Basic")]
        public CostCodesBasic CostCodesBasic { get; set; }

        [Title("Jct Current Transactions")]
        public JctCurrentTransactions JctCurrentTransactions { get; set; }
    }
}
