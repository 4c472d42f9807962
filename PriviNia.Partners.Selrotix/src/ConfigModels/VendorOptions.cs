/*
 * Vendor upload settings on top of the shared upload options. They name custom vendor table
 * columns for insurance type, an annual certificate flag and a payroll employee number. They also
 * hold a switch for uploading additional addresses and an optional UD field to filter them.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;
using System;

namespace PriviNia.Partners.Selrotix.ConfigModels
{
    public class VendorOptions : VpUploadOptions
    {
        [Title("Column Name in Remote Viewpoint DB Vendor Table that holds Insurance Vendor Type Id (myCOI specific)")]
        public string InsuranceVendorTypeColName { get; set; }

        [Title("Column Name in Remote Viewpoint DB Vendor Table that holds Annual Certificate Flag (myCOI specific)")]
        public string AnnualCertColName { get; set; }

        [Title("Custom Field Name for PrEmployeeNumber in the VP database")]
        public string CustomFieldNamePrEmployeeNumber { get; set; }

        [Title("Upload Addtional Addresses for Vendors in Viewpoint?")]
        public bool UploadAddtionalAddresses { get; set; } = false;

        /// <summary>
        /// Expected to name a Y/N column; when left null, no such filter is configured.
        /// </summary>
        [Title("Addtional Address Custom Field Filter")]
        [Description("If a customer has a ud Field in Viewpoint they would like to filter on it can be input here. The ud Field must be a Y/N field type inside of the vista for this filter to work.")]
        public string UdFilterFieldVendorAdditionAddresses { get; set; }
    }
}
