/*
 * Adds a license or permit through the shared add base against EQM_MASTER__LICENSEPERMIT, with a
 * custom-fields data source. It defaults a missing Fee to zero and writes custom fields to
 * EQM_MASTER__LICENSE_CUSTOM_FIELDS keyed by the permit's two key values. Its result and cache
 * change are built through LicensePermitUtils.
 */
using System.Data.Odbc;
using Velrilin.Attachments.Sage300.ActionProcessors;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1._Models;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1._Validators;
using GnetLogger;
using PriviNia.Core;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.eq._1.license_permits.@add
{
    public class AddLicensePermitActionHandler
        : AddHandlerBase<LicensePermit, LicensePermitDataReader, LicensePermitValidator>
    {

        public AddLicensePermitActionHandler(Sage300SystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext,
            ISageConnection sageConnection,
            ISageData<LicensePermit> sageData,
            ISageData<object> sageDataCustomFields,
            LicensePermitValidator validator)
        : base(systemConfig, logger, organizationContext, sageConnection, sageData, sageDataCustomFields, validator,
            "EQM_MASTER__LICENSEPERMIT")
        { }

        protected override LicensePermitDataReader CreateDataReader(Sage300SystemConfig systemConfig,
            ISageData<LicensePermit> sageData,
            ISageData<object> sageDataCustomFields)
            => new LicensePermitDataReader(systemConfig, sageData, sageDataCustomFields);

        /// <summary>
        /// Only a null Fee is replaced; an explicit value, zero included, is kept.
        /// </summary>
        protected override void ApplyDefaultValues(LicensePermit licensePermit)
        {
            if (!licensePermit.Fee.HasValue) licensePermit.Fee = 0.0m;
        }

        /// <summary>
        /// Returns both key values and a cache upsert built from a fresh read.
        /// </summary>
        protected override ActionHandlerReturn GetResults(LicensePermit sageObject, LicensePermitDataReader dataReader)
            => LicensePermitUtils.GetResults(sageObject, dataReader);

        /// <summary>
        /// The key values are added to the custom-fields collection, so the inserted row carries
        /// Equipment and License__Permit and can later be joined to its permit.
        /// </summary>
        protected override void InsertCustomFields(LicensePermit sageObject, ISageData<LicensePermit> sageData, OdbcConnection connection)
        {
            sageObject.CustomFields.Add("Equipment", sageObject.Equipment);
            sageObject.CustomFields.Add("License__Permit", sageObject.License__Permit);

            sageData.InsertCustomFields("EQM_MASTER__LICENSE_CUSTOM_FIELDS", sageObject.CustomFields, connection);
        }
    }
}
