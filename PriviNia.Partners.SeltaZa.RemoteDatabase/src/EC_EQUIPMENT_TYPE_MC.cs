/*
 * Holds an equipment type lookup row: a description paired with the two UniqueIdentifierAttribute
 * fields, company and type code.
 */
using PriviNia.Core.RecordProcessor;

namespace PriviNia.Partners.SeltaZa.RemoteDatabase
{
    public class EC_EQUIPMENT_TYPE_MC
    {
        [UniqueIdentifierAttribute] public string Company_Code { get; set; }

        [UniqueIdentifierAttribute] public string Equipment_Type { get; set; }

        public string Equipment_Type_Description { get; set; }
    }
}
