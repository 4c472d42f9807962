/*
 * Equipment database table names. This class shares the name DbConstants with the ap and jc
 * classes, so code that imports several of these namespaces must qualify it.
 */
namespace Velrilin.Attachments.Sage300.SystemInterfaces.eq
{
    public static class DbConstants
    {
        public const string EQUIPMENTS_TABLE = "EQM_MASTER__EQUIPMENT";
        public const string EQUIPMENTS_CUSTOM_FIELDS_TABLE = "EQM_MASTER__EQUIPMENT_CUSTOM_FIELDS";
        public const string LICENSE_PERMIT_TABLE = "EQM_MASTER__LICENSEPERMIT";
        /// <summary>
        /// Unlike the other custom-field tables here, this name uses LICENSE rather than
        /// LICENSEPERMIT.
        /// </summary>
        public const string LICENSE_PERMIT_CUSTOM_FIELDS_TABLE = "EQM_MASTER__LICENSE_CUSTOM_FIELDS";
        public const string EQUIPMENT_OWNERSHIP_TABLE = "EQM_MASTER__EQUIPMENT_OWNERSHIP";
        public const string EQUIPMENT_TYPES_TABLE = "EQM_MASTER__EQUIPMENT_TYPE";
        public const string EQUIPMENT_RENTALS_TABLE = "EQM_MASTER__EQUIPMENT_RENTAL";
    }
}
