/*
 * Company config for the upload side. It reuses the connector upload base and ICompanyConfig and
 * adds a required DefaultCompany array, which Newtonsoft.Json reads through
 * IntegerOrArrayToArrayJsonConverter instead of its default array handling.
 */
using System;
using Newtonsoft.Json;
using PriviNia.Core.ApiSystemModels.Attributes;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Processors.Configurations;


namespace PriviNia.Partners.Selrotix.ConfigModels
{
    public class ViewpointStreamCompanyConfig : ConnectorUploadConfiguration, ICompanyConfig
    {
        [Title("Default Company")]
        [Required]
        [RequiredConfigurationAttribute]
        [Description("Default Viewpoint Company number to use when reading or inserting data that belong to a Company.")]
        [JsonConverter(typeof(IntegerOrArrayToArrayJsonConverter))]
        public Int32[] DefaultCompany { get; set; }
    }

 
}
