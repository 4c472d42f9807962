/*
 * Carries one refresh request's company, month and account list, and checks them before use.
 */
using Velrilin.Attachments.Vista.shared.refresh_cache;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace Velrilin.Attachments.Vista.gl.v2.transactions._Model
{
    public class TransactionRefreshCacheInput : IRefreshCacheInput
    {
        public int GLCo { get; set; }
        public string Mth { get; set; }
        public List<string> GLAcct { get; set; } = new List<string>();

        //  This is to be provided by System, do not change its name
        [JsonProperty("__EnableRefreshCacheDeleteDetection")]
        public bool EnableRefreshDeletedRecords { get; set; }

        /// <summary>
        /// Returns success, message and offending property name; checks run in order and the first
        /// failure wins. Mth must parse exactly as yyyy-MM-01, so any day other than 01 fails.
        /// </summary>
        public (bool, string, string) Validate(IDbConnection connection = null)
        {
            if (string.IsNullOrEmpty(Mth)) return (false, $"No Mth provided", nameof(Mth));
            if (!DateTime.TryParseExact(Mth, "yyyy-MM-01", CultureInfo.InvariantCulture, DateTimeStyles.None, out _))
            {
                return (false, $"Mth provided '{Mth}' is not a valid date string. It should follow the pattern: yyyy-MM-01", nameof(Mth));
            }
            if (!GLAcct.Any()) return (false, "At least one GL Account should be provided.", nameof(GLAcct));
            // Only null or empty entries are rejected; a whitespace-only account passes.
            if (GLAcct.Any(o => string.IsNullOrEmpty(o))) return (false, "At least one GL account provided is null or empty.", nameof(GLAcct));

            return (true, string.Empty, string.Empty);
        }
    }
}
