/*
 * Names the notification categories: two kinds of mapping failure and four kinds of insert.
 */
namespace PriviNia.Partners.Selrotix
{
    public enum NotificationCat
    {
        ProjectManagerMappingFailures,
        EquipmentDealerMappingFailures,
        ApInserts,
        ArInserts,
        MatJobCostInserts,
        EquipJobCostInserts
    }
}
