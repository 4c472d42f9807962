/*
 * Holds the Sage 300 general ledger master table names as shared string constants, including the
 * custom-field companion tables for both account prefix tables.
 */
namespace Velrilin.Attachments.Sage300.SystemInterfaces.gl
{
    public class DbConstants
    {
        public const string FISCAL_CONTROLS_TABLE = "GLM_MASTER__FISCAL_CONTROLS";
        public const string ACCOUNT_PREFIX_A_TABLE = "GLM_MASTER__ACCOUNT_PREFIX_A";
        public const string ACCOUNT_PREFIX_A_CUSTOM_FIELDS_TABLE = "GLM_MASTER__ACCOUNT_PREFIX_A_CUSTOM_FIELDS";
        public const string ACCOUNT_PREFIX_AB_TABLE = "GLM_MASTER__ACCOUNT_PREFIX_AB";
        public const string ACCOUNT_PREFIX_AB_CUSTOM_FIELDS_TABLE = "GLM_MASTER__ACCOUNT_PREFIX_AB_CUSTOM_FIELDS";
    }
}
