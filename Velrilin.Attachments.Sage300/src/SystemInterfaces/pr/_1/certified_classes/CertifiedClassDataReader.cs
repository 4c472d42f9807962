/*
 * Supplies the certified-class rows of PRS_SYSTEM__CERTIFIED_CLASS to Sage300DataReaderBase as
 * JSON objects. The base class asks GetSage300Objects for the rows and UniqueProperties for the
 * key column, Certified_Class.
 */
using System.Collections.Generic;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.certified_classes
{
    public class CertifiedClassDataReader : Sage300DataReaderBase
    {
        private readonly ISageData<CertifiedClass> _sageData;

        /// <summary>
        /// One array is both the key reported to the base class and the sort order of the read, so
        /// editing it changes both together.
        /// </summary>
        private readonly string[] PRIMARY_KEY_COLUMNS = { "Certified_Class" };

        public CertifiedClassDataReader(Sage300SystemConfig systemConfig, ISageData<CertifiedClass> sageData) : base(systemConfig)
        {
            _sageData = sageData;
        }

        protected override IEnumerable<string> UniqueProperties => PRIMARY_KEY_COLUMNS;

        protected override IEnumerable<JToken> GetSage300Objects()
        {
            return GetCertifiedClasses();
        }

        private IEnumerable<JObject> GetCertifiedClasses()
        {
            var pars = new SageDataReadParameters()
            {
                TableName = "PRS_SYSTEM__CERTIFIED_CLASS",
                OrderByFields = PRIMARY_KEY_COLUMNS
            };

            return _sageData.ReadJObject(pars);
        }
    }
}
