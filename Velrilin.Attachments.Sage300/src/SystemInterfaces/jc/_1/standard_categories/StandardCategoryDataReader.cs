/*
 * Reads every row of the standard category master table as JSON objects, sorted by Category.
 * Category is also the uniqueness key the base class receives. The work is one
 * ISageData.ReadJObject call with no column filter.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.jc._1._Models;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1.standard_categories
{
    public class StandardCategoryDataReader : Sage300DataReaderBase
    {
        /// <summary>
        /// Category alone identifies a row; it serves both as the sort field and as the uniqueness
        /// key.
        /// </summary>
        public static readonly string[] PRIMARY_KEY_COLUMNS = new[] { "Category" };

        private readonly ISageData<_Models.StandardCategory> _sageData;

        public StandardCategoryDataReader(Sage300SystemConfig systemConfig, ISageData<_Models.StandardCategory> sageData)
            : base(systemConfig)
        {
            _sageData = sageData;
        }

        protected override IEnumerable<string> UniqueProperties => PRIMARY_KEY_COLUMNS;

        protected override IEnumerable<JToken> GetSage300Objects()
        {
            // Returns the read directly; there are no child tables to join or custom fields to
            // fill.
            return GetStandardCategories();
        }

        private IEnumerable<JObject> GetStandardCategories()
        {
            var sageDataReadParameters = new SageDataReadParameters()
            {
                TableName = "JCM_MASTER__STANDARD_CATEGORY",                
                OrderByFields = PRIMARY_KEY_COLUMNS
            };

            return _sageData.ReadJObject(sageDataReadParameters, true);
        }
    }
}
