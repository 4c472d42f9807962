/*
 * Settings for current job-cost transactions: an Enable switch for the JCT_CURRENT__TRANSACTION
 * table, plus a free-text job value used to filter historical rows.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1
{
    public class JctCurrentTransactions
    {
        [Description("JCT_CURRENT__TRANSACTION -> sage300/jc/1/jct_current_transact")]
        public bool Enable { get; set; }

        [Description("Job Filter - Enter the Job value to use in filtering historical data. If this setting is left blank then no records will be included")]
        public string JobFilter { get; set; }
    }
}
