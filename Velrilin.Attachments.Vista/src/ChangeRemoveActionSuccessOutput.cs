using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista
{
    public class ChangeRemoveActionSuccessOutput
    {
        /// <summary>
        /// This indicates whether or not any action we're supposed to take was successful or not
        /// </summary>
        /// <remarks>Set to true initially, if any action sets it false then we output it out</remarks>
        [JsonProperty("success")]
        public bool Success { get; set; }

        public ChangeRemoveActionSuccessOutput()
        {
            // Starts true. Steps only ever set it to false, so the output reports failure if any
            // step failed.
            Success = true;
        }
    }
}
