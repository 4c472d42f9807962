/*
 * Supplies the deduction rows of PRS_SYSTEM__DEDUCTION to Sage300DataReaderBase as JSON objects,
 * read in Deduction_ID order, with Deduction_ID reported as the unique property.
 */
using System.Collections.Generic;
using GnetLogger;
using PriviNia.Tools.RXml;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models;
using Velrilin.SystemInterface.Sage300;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.deductions
{
    public class DeductionDataReader : Sage300DataReaderBase
    {
        /// <summary>
        /// Public and static, unlike the key arrays of the other readers here, so it can be read
        /// without an instance; the same array sets both the key and the sort order.
        /// </summary>
        public static readonly string[] PRIMARY_KEY_COLUMNS = { "Deduction_ID" };

        private readonly ISageData<Deduction> _sageDataPayGroup;

        public DeductionDataReader(Sage300SystemConfig systemConfig, ISageData<Deduction> sageDataPayGroup) : base(systemConfig)
        {
            _sageDataPayGroup = sageDataPayGroup;
        }

        protected override IEnumerable<string> UniqueProperties => PRIMARY_KEY_COLUMNS;

        protected override IEnumerable<JToken> GetSage300Objects()
        {
            return GetDeductions();
        }

        private IEnumerable<JObject> GetDeductions()
        {
            var pars = new SageDataReadParameters()
            {
                TableName = "PRS_SYSTEM__DEDUCTION",
                OrderByFields = PRIMARY_KEY_COLUMNS
            };

            return _sageDataPayGroup.ReadJObject(pars);
        }
    }
}
