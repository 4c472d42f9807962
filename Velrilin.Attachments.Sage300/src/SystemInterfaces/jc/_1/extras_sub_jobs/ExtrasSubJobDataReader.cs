/*
 * Reads extra (sub-job) master rows and their custom-field rows from two Sage tables and merges
 * them into one JSON stream. Both tables are read through ISageData and sorted by Job then Extra.
 * The joiner places each matching custom-field row under a "__custom_fields" property of its
 * master row. The result then passes through FillEmptyCustomFields, which receives the
 * custom-field table's non-key column names.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.jc._1._Models;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1.extras_sub_jobs
{
    public class ExtrasSubJobDataReader : Sage300DataReaderBase
    {
        /// <summary>
        /// Job plus Extra identify a row; the same pair sets sort order, join matching and the base
        /// class's uniqueness keys.
        /// </summary>
        public static readonly string[] PRIMARY_KEY_COLUMNS = new[] { "Job", "Extra" };

		private readonly ISageData<ExtrasSubJob> _sageData;
        private readonly ISageData<object> _sageDataCustomFields;

        protected override IEnumerable<string> UniqueProperties => PRIMARY_KEY_COLUMNS;

        /// <summary>
        /// Applied only to the master table read; the custom-field read takes no column filter.
        /// </summary>
        protected Expression<Func<SageColumn, bool>> FilterExpression { get; set; }

        public ExtrasSubJobDataReader(
			Sage300SystemConfig systemConfig, 
			ISageData<ExtrasSubJob> sageData,
			ISageData<object> sageDataCustomFields)
            : base(systemConfig)
        {
            _sageData = sageData;
            _sageDataCustomFields = sageDataCustomFields;
        }

        protected override IEnumerable<JToken> GetSage300Objects()
        {
            // Matched child rows lose their Job and Extra columns, because the parent row already
            // holds them.
            var custFieldsJoin = new ChildForJoin
            {
                Child = GetExtrasSubJobCustomFields(),
                ParentPropertyNameToCreate = "__custom_fields",
                ChildPropertiesToRemove = PRIMARY_KEY_COLUMNS,
                Match = CacheWriterExtensions.GetJoinEqualityFunction(PRIMARY_KEY_COLUMNS)
            };

            var masterWithCustomFields = JoinParentAndChildren(
			    parent: GetMasterExtrasSubJob(),
				child1: custFieldsJoin);

            // The non-key column names of the custom-field table are looked up here and handed to
            // FillEmptyCustomFields with the joined rows.
            var custFieldsEmptyAsChildren = _sageDataCustomFields.GetNonKeyColumns("JCM_MASTER__EXTRA_CUSTOM_FIELDS");

            return masterWithCustomFields.FillEmptyCustomFields(custFieldsEmptyAsChildren);
        }

        private IEnumerable<JObject> GetMasterExtrasSubJob()
        {
            // Sorted on the same key columns as the custom-field read, so both sources come in
            // Job, Extra order.
            var sageDataReadParameters = new SageDataReadParameters()
            {
                TableName = "JCM_MASTER__EXTRA",                
                OrderByFields = PRIMARY_KEY_COLUMNS,
                ColumnFilterExpression = FilterExpression
            };
            
            return _sageData.ReadJObject(sageDataReadParameters, true);
        }

        private IEnumerable<JObject> GetExtrasSubJobCustomFields()
        {
            // Uses the same table name that the empty-field column lookup in GetSage300Objects
            // uses.
            var sageDataReadParameters = new SageDataReadParameters()
            {
                TableName = "JCM_MASTER__EXTRA_CUSTOM_FIELDS",                
                OrderByFields = PRIMARY_KEY_COLUMNS
            };
            return _sageDataCustomFields.ReadJObject(sageDataReadParameters, true);
        }
    }
}
