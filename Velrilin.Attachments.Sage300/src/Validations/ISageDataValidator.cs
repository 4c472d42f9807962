/*
 * Validation contract for Sage data. It offers existence checks over payroll, job-cost, equipment,
 * vendor and ledger values, plus a format check and a free-form check. None of the checks takes a
 * connection argument; the only way the interface accepts a connection is SetConnection.
 */
using System.Data;

namespace Velrilin.Attachments.Sage300.Validations
{
    public interface ISageDataValidator
    {
        void SetConnection(IDbConnection connection);

        bool EnumValueExists(string columnName, string tableName, string value);

        bool ListValueExists(string columnName, string tableName, string value);

        bool TaxStateExists(string state);

        bool VendorTypeExists(string type);

        bool TaxLocalExists(string local);

        bool PayGroupExists(string job);

        bool JobExists(string job);

        bool EquipmentExists(string equipment);

        bool MiscComplTypeExists(string code);

        /// <summary>
        /// The only check keyed by an int, fieldCode, which it takes together with the list item.
        /// </summary>
        bool CustomDescriptionExists(int fieldCode, string listItem);

        bool IsEquipmentNotSold(string equipment);

        bool StandardJobCostCodeExists(string costCode);

        bool StandardJobCostCategoryExists(string category);

        bool GeneralLedgerPrefixExists(string prefix);

        bool JurisdictionExists(string code);

        bool StandardEquipmentCostCodeExists(string costCode);

        bool PayIdExists(string payId);

        bool UnionExists(string unionId);

        /// <summary>
        /// UnionLocalExists and UnionClassExists take the same two parameters, unionId and
        /// unionClass.
        /// </summary>
        bool UnionLocalExists(string unionId, string unionClass);

        bool UnionClassExists(string unionId, string unionClass);

        bool FringeExists(string fringeID);

        bool DepartmentExists(string department);

        bool CertifiedClassExists(string certifiedClass);

        bool EmployeeExists(string employee);

        bool DeductionExists(string deductionId);

        bool TaxIdExists(string taxId);

        bool RevenueCodeExists(string revenueCode);

        bool EquipmentTypeExists(string equipmentType);

        /// <summary>
        /// The only check that returns a string rather than a bool.
        /// </summary>
        string IsFormattedProperly(string tableName, string fieldName, string value);

        /// <summary>
        /// Takes a table name and a where-clause string directly, instead of a typed key.
        /// </summary>
        bool CheckIfExists(string tableName, string whereClause);
    }
}
