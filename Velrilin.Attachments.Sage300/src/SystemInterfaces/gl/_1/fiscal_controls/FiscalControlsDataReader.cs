/*
 * Reads the rows of GLM_MASTER__FISCAL_CONTROLS with an empty where clause, ordered by
 * Fiscal_Entity, and gives them to the base reader keyed by Fiscal_Entity. Unlike the account
 * prefix readers, it joins no custom fields.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.gl._1._Models;
using System.Collections.Generic;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.gl._1.fiscal_controls
{
    public class FiscalControlsDataReader : Sage300DataReaderBase
    {
        /// <summary>
        /// Empty, so the column filter admits every column.
        /// </summary>
        private readonly HashSet<string> _blacklist = new HashSet<string>() { };
        private readonly ISageData<FiscalControlsDto> _sageData;

        public FiscalControlsDataReader(Sage300SystemConfig systemConfig, ISageData<FiscalControlsDto> sageData) : base(systemConfig)
        {
            _sageData = sageData;
        }

        /// <summary>
        /// A new one-element array is built on each access.
        /// </summary>
        protected override IEnumerable<string> UniqueProperties => new[] { "Fiscal_Entity" };

        protected override IEnumerable<JToken> GetSage300Objects()
        {
            var sageDataReadParameters = new SageDataReadParameters()
            {
                ColumnFilterExpression = c => !_blacklist.Contains(c.DefaultName),
                TableName = "GLM_MASTER__FISCAL_CONTROLS",
                WhereClause = string.Empty,
                OrderByFields = new HashSet<string>() { "Fiscal_Entity" },
            };

            return _sageData.ReadJObject(sageDataReadParameters); ;
        }

    }

}
