/*
 * Reads license and permit rows keyed by Equipment plus License__Permit and attaches each row's
 * custom fields from EQM_MASTER__LICENSE_CUSTOM_FIELDS. GetSage300Objects does this for the whole
 * table via JoinChildren. GetCachedChanges does it for one permit via JoinParentAndChildren,
 * placing the fields under __custom_fields. Both paths read permits through GetLicensePermits and
 * end with FillEmptyCustomFields, given the custom-fields table's non-key columns.
 */
using System.Collections.Generic;
using System.Data.Odbc;
using System.Linq;
using System.Linq.Expressions;
using Velrilin.Attachments.JsonUtilities;
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1._Models;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1._Validators;
using Velrilin.SystemInterface.Sage300;
using AutoMapper;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.eq._1.license_permits
{
    public class LicensePermitDataReader : Sage300DataReaderBase
    {
        private readonly ISageData<LicensePermit> _sageData;
        private readonly ISageData<object> _sageDataCustomFields;
        /// <summary>
        /// Composite key used as the unique properties, the sort order, the join match and the
        /// child columns removed after the join.
        /// </summary>
        private readonly string[] PRIMARY_KEY_COLUMNS = { "Equipment", "License__Permit" };

        public LicensePermitDataReader(Sage300SystemConfig systemConfig,
            ISageData<LicensePermit> sageData, 
            ISageData<object> sageDataCustomFields) 
            : base(systemConfig)
        {
            _sageData = sageData;
            _sageDataCustomFields = sageDataCustomFields;
        }

        protected override IEnumerable<string> UniqueProperties => PRIMARY_KEY_COLUMNS;

        protected override IEnumerable<JToken> GetSage300Objects()
        {
            // Key columns are dropped from each joined custom-fields child because the parent row
            // already holds them; the match function receives 10 as its length argument.
            var sageObjects =
                GetLicensePermits()
                    .JoinChildren(
                        new CustomFieldChildForJoin
                        {
                            Child = GetMasterCustomFields("EQM_MASTER__LICENSE_CUSTOM_FIELDS", "EQM_MASTER__LICENSEPERMIT", PRIMARY_KEY_COLUMNS),
                            ChildPropertiesToRemove = PRIMARY_KEY_COLUMNS,
                            Match = PRIMARY_KEY_COLUMNS.GetJoinEqualityFunction(null, 10)
                        }
                    );

            return sageObjects.FillEmptyCustomFields(_sageDataCustomFields.GetNonKeyColumns("EQM_MASTER__LICENSE_CUSTOM_FIELDS"));
        }



        public JObject GetCachedChanges(LicensePermit licensePermit)
        {
            // The single-row custom-fields read filters on Equipment and on License__Permit passed
            // through Truncate(10), the same length argument given to the match function.
            var sageObjects =
                JoinParentAndChildren(
                    GetLicensePermits(licensePermit),
                    new ChildForJoin
                    {
                        Child = GetMasterCustomFields("EQM_MASTER__LICENSE_CUSTOM_FIELDS", "EQM_MASTER__LICENSEPERMIT", PRIMARY_KEY_COLUMNS, new [] {licensePermit.Equipment, licensePermit.License__Permit.Truncate(10)}),
                        ParentPropertyNameToCreate = "__custom_fields",
                        ChildPropertiesToRemove = PRIMARY_KEY_COLUMNS,
                        Match = PRIMARY_KEY_COLUMNS.GetJoinEqualityFunction(null, 10)
                    }
                );

            // FirstOrDefault gives null when the sequence is empty, which the change handler
            // treats as not found.
            return sageObjects.FillEmptyCustomFields(_sageDataCustomFields.GetNonKeyColumns("EQM_MASTER__LICENSE_CUSTOM_FIELDS")).FirstOrDefault();
        }


        /// <summary>
        /// A null argument reads the whole table; otherwise both key columns are filtered with
        /// single quotes doubled, and a null key part gives an empty literal, e.g. Equipment = ''.
        /// </summary>
        private IEnumerable<JObject> GetLicensePermits(LicensePermit licensePermit = null)
        {
            var parameters = new SageDataReadParameters
            {
                TableName = "EQM_MASTER__LICENSEPERMIT",

                WhereClause = licensePermit == null ? string.Empty :
                    $"Equipment = '{licensePermit.Equipment?.Replace("'", "''")}' and License__Permit = '{licensePermit.License__Permit?.Replace("'", "''")}'",

                OrderByFields = PRIMARY_KEY_COLUMNS
            };

            return _sageData.ReadJObject(parameters);
        }
    }
}
