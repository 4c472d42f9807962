/*
 * Equipment cost category with description, type, GL debit and entry accounts, cost center,
 * component group, data entry and status, all as strings.
 */
namespace PriviNia.Partners.SeltaZa.Models
{
    public class EquipmentCostCategory : SeltaZaBase
    {
        public string CostCategoryDescription { get; set; }
        public string CostCategoryType { get; set; }
        public string GLDebitAccount { get; set; }
        public string GLEntryNumber { get; set; }
        public string CatCostCenter { get; set; }
        public string ComponentGroup { get; set; }
        public string DataEntry { get; set; }
        public string Status { get; set; }
    }
}
