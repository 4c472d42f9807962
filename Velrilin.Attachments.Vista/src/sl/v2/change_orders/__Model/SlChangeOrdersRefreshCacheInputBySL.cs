/*
 * Input model for a change-order cache refresh scoped to one subcontract, bound from JSON keys
 * such as "__mode", "SLCo", "SL" and "__EnableRefreshCacheDeleteDetection".
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using Velrilin.Attachments.Vista.shared.refresh_cache;
using System.Data;
using Dapper;

namespace Velrilin.Attachments.Vista.sl.v2.change_orders.__Model
{
    public class SlChangeOrdersRefreshCacheInputBySL : IRefreshCacheInput
    {
        /// <summary>
        /// Determines how the actions will handle the request.
        /// </summary>
        [JsonProperty("__mode")]
        public string Mode { get; set; }

        /// <summary>
        /// Filter by SLCo
        /// </summary>
        [JsonProperty("SLCo")]
        public int SLCo { get; set; }

        /// <summary>
        /// Filter by SL.
        /// </summary>
        [JsonProperty("SL")]
        public string SL { get; set; }

        /// <summary>
        /// The JSON key differs from the property name, so renaming either side breaks binding.
        /// </summary>
        [JsonProperty("__EnableRefreshCacheDeleteDetection")]
        public bool EnableRefreshDeletedRecords { get; set; }

        /// <summary>
        /// Returns (isValid, message, fieldName) and stops at the first failing check in this
        /// order: Mode, SLCo, SL, SL length. The connection argument is not used.
        /// </summary>
        public (bool, string, string) Validate(IDbConnection connection = null)
        {
            string errorFormat = "The field {0} cannot be empty";

            if (string.IsNullOrEmpty(Mode))
            {
                string fieldName = "__mode";
                return (false, string.Format(errorFormat, fieldName), fieldName);
            }

            // Bounds are inclusive, so 1 and 255 pass while 0, the default when the JSON omits
            // SLCo, fails.
            if (this.SLCo < 1 || this.SLCo > 255)
                return (false, "SLCo is out of bounds, must be between 1 and 255", "SLCo");

            if (string.IsNullOrEmpty(SL))
            {
                string fieldName = "SL";
                return (false, string.Format(errorFormat, fieldName), fieldName);
            }

            // An SL of 31 characters fails, and one of 30 passes.
            if (this.SL.Length > 30)
                return (false, "Invalid SL size, maxLenght is 30", "SL");

            // On success the message and field name are empty strings, not null.
            return (true, string.Empty, string.Empty);
        }
    }
}
