/*
 * Describes a report by name, path, description and SsrsId, along with the subscriptions made to
 * it.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PriviNia.Core.ApiSystemModels
{

    public class VelrilinReport
    {

        public int Id { get; set; }

        public string Name { get; set; }

        public string Path { get; set; }

        public string Description { get; set; }

        public string SsrsId { get; set; }

        /// <summary>
        /// JsonIgnore breaks the loop with ReportSubscription, which serializes its report.
        /// </summary>
        [JsonIgnore]
        public  virtual  List<ReportSubscription> ReportSubscriptions { get; set; }

    }
}
