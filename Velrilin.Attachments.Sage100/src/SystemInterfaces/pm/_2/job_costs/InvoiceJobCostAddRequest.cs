/*
 * Holds the fields of a request to add an invoice-related job cost: where the cost belongs in the
 * job structure, who it came from, its cost and billing amounts, its posting period and its status
 * values. It carries data only, and nothing here validates or converts it.
 */
using AutoMapper;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using System;
using Dapper;
using System.Data.SqlClient;
using Newtonsoft.Json;
using System.Net.Http;
using System.IO.Compression;
using ChangeAndDeletionTooling;
using PriviNia.Core.Plugins.ServiceRunner;
using Autofac;
using Velrilin.Attachments.Sage100.Extensions;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.pm._2.job_costs
{
    /// <summary>
    /// Status fields use types from Sage100Statuses. The other fields are plain numbers and
    /// strings.
    /// </summary>
    public class InvoiceJobCostAddRequest
    {
        public Int64 job_id { get; set; }
        public string transaction_num { get; set; }
        public string description { get; set; }
        /// <summary>
        /// The date is kept as a string, so its format is set by whoever fills or reads this
        /// object.
        /// </summary>
        public string date { get; set; }
        public Sage100Statuses.JobCostStatus status { get; set; }
        public Sage100Statuses.JobCostBillingStatus billing_status { get; set; }

        public Int64 phase_id { get; set; }
        /// <summary>
        /// The cost code is a decimal here, while the cost type is an int.
        /// </summary>
        public decimal cost_code { get; set; }
        public int cost_type { get; set; }
        /// <summary>
        /// This is the only nullable id, so a cost can carry no vendor.
        /// </summary>
        public Int64? vendor_id { get; set; }
        public decimal cost_amount { get; set; }
        public decimal billing_amount { get; set; }
        public Int64 link_id { get; set; }
        public string notes { get; set; }
        public int posting_year { get; set; }
        public int posting_period { get; set; }
    }
}
