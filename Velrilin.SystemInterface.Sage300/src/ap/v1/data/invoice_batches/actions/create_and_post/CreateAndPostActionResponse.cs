/*
 * Response shapes for create-and-post. A failure body lists batch-level errors, while a success
 * body lists one result per invoice, each with its own Succeeded or Failed status and error list.
 * A successful batch response can therefore still contain failed invoices, so each
 * PostedBatchResults entry must be checked. Every list starts empty, so a list absent from the
 * JSON reads as empty rather than null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Velrilin.SystemInterface.Sage300.ap.v1.data.invoice_batches.actions.create_and_post {
    public class CreateAndPostFailureActionResponse {
        [JsonProperty( "Batch" )]
        public string Batch { get; set; }

        [JsonProperty( "Errors" )]
        public List<CreateAndPostFailureResponseError> Errors { get; set; } = new List<CreateAndPostFailureResponseError>();
    } 

    public class CreateAndPostFailureResponseError {
        [JsonProperty( "Message" )]
        public string Message { get; set; }

        [JsonProperty( "Code" )]
        public string Code { get; set; } //  ex.  APINVBATCHCREATEANDPOST_GENERALFAILURE
    }

    public class CreateAndPostSuccessActionResponse {
        [JsonProperty( "Batch" )]
        public string Batch { get; set; }

        [JsonProperty( "PostedBatchResults" )]
        public List<CreateAndPostBatchInvoiceResponse> PostedBatchResults { get; set; } = new List<CreateAndPostBatchInvoiceResponse>();
    }

    public class CreateAndPostBatchInvoiceResponse {
        [JsonProperty( "Invoice" )]
        public string Invoice { get; set; }

        [JsonProperty( "Vendor" )]
        public string Vendor { get; set; }

        /// <summary>
        /// StringEnumConverter matches the EnumMember names "Failed" and "Succeeded"; any other
        /// text fails deserialization.
        /// </summary>
        [JsonProperty( "Status" )]        
        [JsonConverter( typeof( StringEnumConverter ) )]
        public Sage300InvoiceStatus Status { get; set; }//  Failed, Succeeded

        [JsonProperty( "Errors" )]
        public List<CreateAndPostBatchInvoiceError> Errors { get; set; } = new List<CreateAndPostBatchInvoiceError>();
    }

    public class CreateAndPostBatchInvoiceError {
        [JsonProperty( "Target" )]
        public string Target { get; set; }

        [JsonProperty( "Error" )]
        public string Error { get; set; } //  ex.  SwaggerInsufficientHeaderParameters
    }
}
