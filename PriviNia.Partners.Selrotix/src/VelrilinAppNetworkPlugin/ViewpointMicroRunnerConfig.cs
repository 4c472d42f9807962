/*
 * Defines the settings for the upload runner: the target environment's base URL and account, the
 * company selection in GroupConfigs, and a list of upload requests. Each request names the data
 * object and interface version that form the upload URL. It also gives the SQL that reads the
 * rows, the properties compared in delta mode, and whether the request runs at all.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Partners.Selrotix.ConfigModels;
using PriviNia.Processors.Configurations;

namespace PriviNia.Partners.Selrotix.VelrilinAppNetworkPlugin
{
    public class ViewpointMicroRunnerConfig : ConnectorUploadConfiguration
    {
        [Title("Base Url of the Velrilin AppNetwork Environment")]
        public string BaseVelrilinUrl { get; set; }

        [Title("Subscriber Account Identifier")]
        public string AccountIdentifier { get; set; }

        public ViewpointUploadRequest[] UploadRequests { get; set; }

        /// <summary>
        /// Its DefaultCompany value selects the bHQCO rows whose group numbers fill the SQL
        /// parameters.
        /// </summary>
        public GroupConfigurationSetUp GroupConfigs { get; set; }
    }

    public class ViewpointUploadRequest
    {
        [Title("AppNetwork Data Object Cache Name")]
        public string DataObjectName { get; set; }

        [Title("AppNetwork Interface Version of the DataCache")]
        public string SystemInterfaceVersion { get; set; }

        [Title("Sql String to get objects")]
        [Description("All Sql Strings must have a where clause which contains one or more of the following filter parameters: @Companies, @CustomerGroups, @VendorGroups, @PhaseGroups, @MaterialGroups, @ContactGroups, @TaxGroups, @ShopGroups, @EquipmentMaterialShopGroups")]
        public string RequestSql { get; set; }

        [Title("Unique Property to Check Differences")]
        [Description("Most often you will want to use KeyId.")]
        public string[] UniquePropertyNameForDiffyUpload { get; set; }

        [Title("Select to Upload")]
        public bool Upload { get; set; }
    }
}
