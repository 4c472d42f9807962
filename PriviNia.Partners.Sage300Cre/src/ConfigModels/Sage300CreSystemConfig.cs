/*
 * The system config holds the XML messaging API settings that CreateApInvoices validates and uses.
 * It also defines the shared upload switches: a nullable Upload flag, and a subclass that adds an
 * active-only flag.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Partners.Sage300Cre.XmlMessagingApi;
using Newtonsoft.Json;

namespace PriviNia.Partners.Sage300Cre.ConfigModels {
    public class Sage300CreSystemConfig : SystemConfigBase {
        [Title("Xml Messaging Configuration")]
        public ApiConfig Sage300XmlApiConfig { get; set; }
    }

    public class UploadOptions {
        /// <summary>
        /// These use System.ComponentModel.Description rather than the schema Title and Description
        /// attributes used elsewhere.
        /// </summary>
        [System.ComponentModel.Description("Upload objects?")]
        public bool? Upload { get; set; }
    }
    public class ActiveUploadOptions : UploadOptions {
        [System.ComponentModel.Description("Upload Only Active objects?")]
        public bool? UploadActiveonly { get; set; }
    }
}
