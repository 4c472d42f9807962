/*
 * Outcome types for the results email; neither adds members to BaseActionOutput, so only the type
 * tells success from failure.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Velrilin.SystemInterface.Sage300.ap.v1.data.invoice_batches.actions.send_results_email {
    public class SendResultsEmailFailureActionResponse : BaseActionOutput {

    }

    public class SendResultsEmailSuccessActionResponse : BaseActionOutput {

    }
}
