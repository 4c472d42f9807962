/*
 * Carries the parameters of a GL transaction cache refresh and checks them before use.
 */
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using Velrilin.Attachments.Vista.shared.refresh_cache;

namespace Velrilin.Attachments.Vista.gl.v2.transactions._Model
{
    public class TransactionRefreshCacheInput : IRefreshCacheInput
    {
        public int GLCo { get; set; }
        public string Mth { get; set; }
        public List<string> GLAcct { get; set; } = new List<string>();
        /// <summary>
        /// Bound from the JSON key __EnableRefreshCacheDeleteDetection.
        /// </summary>
        [JsonProperty("__EnableRefreshCacheDeleteDetection")]
        public bool EnableRefreshDeletedRecords { get; set; }

        /// <summary>
        /// Checks run in order and return the first failure as (false, message, field name). Mth
        /// must be present and parse as yyyy-MM-01. GLAcct must hold at least one entry, and no
        /// entry may be null or empty. Success returns empty strings for message and field.
        /// </summary>
        public (bool success, string errorMessage, string fieldName) Validate(IDbConnection connection = null)
        {
            if (string.IsNullOrEmpty(Mth))
            {
                return (false, $"No Mth provided", "Mth");
            }

            if (!System.DateTime.TryParseExact(
                    Mth,
                    "yyyy-MM-01",
                    CultureInfo.InvariantCulture,
                    DateTimeStyles.None,
                    out var parsedDate
                ))
            {
                return (false, $"Mth provided '{Mth}' is not a valid date string. It should follow the pattern: yyyy-MM-01", "Mth");
            };

            if (!GLAcct.Any())
            {
                return (false, $"At least one GL Account should be provided.", "GLAcct");
            }

            if (GLAcct.Any(o => string.IsNullOrEmpty(o)))
            {
                return (false, $"At least one GL account provided is null or empty.", "GLAcct");
            }
            return (true, string.Empty, string.Empty);
        }
    }
}
