/*
 * JSON shape of a vendor's custom-field record. The MaxLength limits apply only when
 * DataAnnotations validation runs, and the two long text fields are left out of the JSON when
 * null.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Velrilin.SystemInterface.Sage300.ap.v1.data {
    public class VendorCustomFields {

        [JsonProperty( "Vendor" )]
        [MaxLength( 10 )]
        public string Vendor { get; set; }

        [JsonProperty( "Vendor_Cstm_Flds_Fil_Lnks", NullValueHandling = NullValueHandling.Ignore )]
        [MaxLength( 15999 )]
        public string VendorCstmFldsFilLnks { get; set; }

        [JsonProperty( "Vendor_Custom_Fields_Nots", NullValueHandling = NullValueHandling.Ignore )]
        [MaxLength( 15999 )]
        public string VendorCustomFieldsNots { get; set; }
    }
}
