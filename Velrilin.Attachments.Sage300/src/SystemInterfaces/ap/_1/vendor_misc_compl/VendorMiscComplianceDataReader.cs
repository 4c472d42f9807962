/*
 * Reads APM_MASTER__VENDOR_MISC_COMPLIANCE rows through ISageData as JObjects. It returns either
 * the whole table, for the base reader, or a single row by id, for the change handler. The base
 * class is told that Vendor_Misc_Compliance_Id is the unique column.
 */
using System.Collections.Generic;
using System.Linq;
using Dapper;
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.ap._1._Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.vendor_misc_compl
{
    public class VendorMiscComplianceDataReader : Sage300DataReaderBase
    {
        public static readonly string[] PRIMARY_KEY_COLUMNS = new[] { "Vendor_Misc_Compliance_Id" };

        private readonly ISageData<VendorMiscComplianceDto> _sageData;

        public VendorMiscComplianceDataReader(Sage300SystemConfig systemConfig, ISageData<VendorMiscComplianceDto> sageData)
            : base(systemConfig)
        {
            _sageData = sageData;
        }

        protected override IEnumerable<string> UniqueProperties
        {
            get
            {
                return PRIMARY_KEY_COLUMNS;
            }
        }

        /// <summary>
        /// An empty WhereClause asks for every row of the table.
        /// </summary>
        protected override IEnumerable<JToken> GetSage300Objects()
        {
            var parameters = new SageDataReadParameters
            {
                TableName = "APM_MASTER__VENDOR_MISC_COMPLIANCE",
                WhereClause = string.Empty
            };

            return _sageData.ReadJObject(parameters, true);
        }

        /// <summary>
        /// The id is a long, so interpolating it gives only digits: 42 becomes
        /// Vendor_Misc_Compliance_Id = 42. FirstOrDefault returns null when no row matches, and the
        /// change handler checks for that.
        /// </summary>
        internal JObject GetCachedChanges(long vendor_Misc_Compliance_Id)
        {
            var parameters = new SageDataReadParameters
            {
                TableName = "APM_MASTER__VENDOR_MISC_COMPLIANCE",
                WhereClause = $"Vendor_Misc_Compliance_Id = {vendor_Misc_Compliance_Id}"
            };

            return _sageData.ReadJObject(parameters, true).FirstOrDefault();
        }
    }

}
