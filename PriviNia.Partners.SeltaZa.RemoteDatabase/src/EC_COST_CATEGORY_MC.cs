/*
 * Holds a cost category record whose Company_Code and Cost_Category_Code are marked with
 * UniqueIdentifierAttribute; it declares no DataAnnotations, so no lengths or required fields are
 * stated for any property.
 */
using PriviNia.Core.RecordProcessor;

namespace PriviNia.Partners.SeltaZa.RemoteDatabase
{
    public class EC_COST_CATEGORY_MC
    {
        [UniqueIdentifierAttribute] public string Company_Code { get;set; }

        [UniqueIdentifierAttribute] public string Cost_Category_Code { get;set; }

        public string Cost_Category_Description { get;set; }

        public string Cost_Category_Type { get; set; }

        public string GL_Debit_Account { get;set; }

        public string GL_Entry_Number { get;set; }

        public string Cat_Cost_Center { get;set; }

        public string Component_Group { get;set; }

        public string Data_Entry { get;set; }

        public string Status { get;set; }

    }
}
