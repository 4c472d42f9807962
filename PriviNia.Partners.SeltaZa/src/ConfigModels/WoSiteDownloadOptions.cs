/*
 * Groups the work order site download flag, the site UDF download flag, and the UDF sequence
 * number mapped to UDF1.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Partners.SeltaZa.ConfigModels
{
    public class WoSiteDownloadOptions
    {
        [Title("Download Work Order Addresses (Sites) to Spectrum")]
        public bool DownloadWoSites { get; set; }

        [Title("Download Work Order Addresses (Sites) User Defined Fields to Spectrum")]
        public bool DownloadWoSitesUDF { get; set; }

        /// <summary>
        /// Stored as a string, not a number; it picks which user defined field fills the first
        /// positional UDF slot.
        /// </summary>
        [Title("The Sequence Number for User Defined Field to be downloaded to Spectrum mapped to the first positional UDF (UDF1). Map the UDF to Authorization ID to import the Field in Data Exchange Screen.")]
        public string UserDefSeqUDF1 { get; set; }
    }
}
