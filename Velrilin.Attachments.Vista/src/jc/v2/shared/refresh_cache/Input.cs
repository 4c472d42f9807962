/*
 * Filters for a JC cache refresh request. Validate checks that narrower keys come with the broader
 * keys they depend on: Job needs a non-zero JCCo, Phase needs Job, and a positive CostType needs
 * Phase. It also checks that each date given parses and that StartDate is not after EndDate. All
 * errors are collected before returning. The result is (isValid, the messages joined by commas,
 * the field names joined by commas).
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;
using Velrilin.Attachments.Vista.shared.refresh_cache;

namespace Velrilin.Attachments.Vista.jc.v2.shared.refresh_cache
{
    public class Input : IRefreshCacheInput
    {
        [JsonProperty("JCCo")] public int? JCCo { get; set; }
        [JsonProperty("Job")] public string Job { get; set; }
        [JsonProperty("Phase")] public string Phase { get; set; }
        [JsonProperty("CostType")] public int? CostType { get; set; }
        [JsonProperty("StartDate")] public string StartDate { get; set; }
        [JsonProperty("EndDate")] public string EndDate { get; set; }

        /// <summary>
        /// The JSON key differs from the property name, so serialized input must use the key in the
        /// attribute.
        /// </summary>
        [JsonProperty("__EnableRefreshCacheDeleteDetection")]
        public bool EnableRefreshDeletedRecords { get; set; }

        /// <summary>
        /// Example: Job="100", JCCo=null and Phase="10" gives one error, (false, "JCCo is required
        /// if Job is provided.", "JCCo,Job"). Phase passes because Job is present. The field lists
        /// already contain commas, so the third item is a flat comma list that can name a field
        /// twice.
        /// </summary>
        public (bool, string, string) Validate(IDbConnection connection = null)
        {
            var validationErrors = new List<(string, string)>();
            if (!string.IsNullOrWhiteSpace(Job))
            {
                // A JCCo of 0 counts as missing, the same as null.
                if (JCCo == null || JCCo.Value == 0)
                {
                    validationErrors.Add(("JCCo is required if Job is provided.", "JCCo,Job"));
                }
            }
            if (!string.IsNullOrWhiteSpace(Phase))
            {
                if (string.IsNullOrWhiteSpace(Job))
                {
                    validationErrors.Add(("Job is required if Phase is provided.", "Job,Phase"));
                }

            }
            // The checks only look one level up. CostType=5 with both Phase and Job empty reports
            // only the missing Phase, not the missing Job.
            if (CostType != null)
            {
                // A CostType of 0 or below passes without a Phase, so 0 acts as "no cost type".
                if (CostType.Value > 0 && string.IsNullOrWhiteSpace(Phase))
                {
                    validationErrors.Add(("Phase is required if CostType is provided.", "Phase,CostType"));
                }

            }

            // The outer check uses IsNullOrEmpty rather than IsNullOrWhiteSpace, so a
            // whitespace-only date reaches IsValidDate, fails to parse, and is reported as
            // invalid.
            if (!string.IsNullOrEmpty(StartDate))
            {
                if (!IsValidDate(StartDate))
                {
                    validationErrors.Add(("Invalid date: '" + StartDate + "'", "StartDate"));
                }
            }
            if (!string.IsNullOrEmpty(EndDate))
            {
                if (!IsValidDate(EndDate))
                {
                    validationErrors.Add(("Invalid date: '" + EndDate + "'", "EndDate"));
                }
            }

            // This runs even when a date is missing. IsValidDate returns false for null or
            // unparsable input, so the comparison is skipped in that case and no second error is
            // added. Equal dates pass, because DateIsBefore uses <=.
            if (IsValidDate(StartDate) && IsValidDate(EndDate))
            {
                if (DateIsBefore(StartDate, EndDate) == false)
                {
                    validationErrors.Add(("EndDate can not be before StartDate", "StartDate,EndDate"));
                }
            }


            if (validationErrors.Any())
                return (false, string.Join(",", validationErrors.Select(e => e.Item1)),
                    string.Join(",", validationErrors.Select(e => e.Item2)));
            else
                return (true, "Success", string.Empty);


        }
        private bool IsValidDate(string d)
        {

            // DateTime.TryParse uses the current culture, so which date strings are accepted
            // depends on the culture the process runs under.
            return DateTime.TryParse(d, out DateTime dateTime);
        }

        /// <summary>
        /// DateTime.Parse would throw on bad input. It is only reached after IsValidDate has passed
        /// for both strings.
        /// </summary>
        private bool DateIsBefore(string startDate, string endDate)
        {
            var start = DateTime.Parse(startDate);
            var end = DateTime.Parse(endDate);
            return start <= end;
        }



    }
}
