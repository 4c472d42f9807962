/*
 * Job-cost database table names, grouped by entity, with custom-field and item tables placed
 * beside their master table. All values are const and are inlined into compiled callers.
 */
namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc
{
    public static class DbConstants
    {
        public const string STANDARD_CATEGORY_TABLE = "JCM_MASTER__STANDARD_CATEGORY";
        public const string CATEGORY_TABLE = "JCM_MASTER__CATEGORY";
        public const string CATEGORY_CUSTOM_FIELDS_TABLE = "JCM_MASTER__CATEGORY_CUSTOM_FIELDS";
        public const string JOBS_TABLE = "JCM_MASTER__JOB";
        public const string JOBS_CUSTOM_FIELDS_TABLE = "JCM_MASTER__JOB_CUSTOM_FIELDS";

        public const string EXTRA_TABLE = "JCM_MASTER__EXTRA";
        public const string EXTRA_CUSTOM_FIELDS_TABLE = "JCM_MASTER__EXTRA_CUSTOM_FIELDS";

        public const string COMMITMENT_TABLE = "JCM_MASTER__COMMITMENT";
        public const string COMMITMENT_ITEM_TABLE = "JCM_MASTER__COMMITMENT_ITEM";
        public const string COMMITMENT_CUSTOM_FIELDS_TABLE = "JCM_MASTER__COMMITMENT_CUSTOM_FIELDS";

        public const string COMMITMENT_CO_TABLE = "JCM_MASTER__COMMITMENT_CO";
        public const string COMMITMENT_CO_ITEM_TABLE = "JCM_MASTER__COMMITMENT_CO_ITEM";
        /// <summary>
        /// Abbreviated as CSTM_FLDS, unlike the CUSTOM_FIELDS suffix used by the other tables, so
        /// this name cannot be derived from the pattern.
        /// </summary>
        public const string COMMITMENT_CO_CUSTOM_FIELDS_TABLE = "JCM_MASTER__COMMITMENT_CO_CSTM_FLDS";

        /// <summary>
        /// The only table here that does not use the JCM_MASTER__ prefix; it uses JCT_CURRENT__
        /// instead.
        /// </summary>
        public const string JCT_TABLE = "JCT_CURRENT__TRANSACTION";
        public const string COST_CODES_TABLE = "JCM_MASTER__COST_CODE";
    }
}
