/*
 * Two cost center entry options, Jobs or ReviewerGroups, valued 0 and 1.
 */
namespace PriviNia.Partners.Selrotix.ConfigModels
{
    public enum CostCenterEntrySetting
    {
        Jobs,
        ReviewerGroups,
    }
}
