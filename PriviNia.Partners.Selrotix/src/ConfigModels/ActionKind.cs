/*
 * Names two SQL action kinds, select and non-select, numbered 1 and 2.
 */
namespace PriviNia.Partners.Selrotix.ConfigModels
{
    public enum ActionKind
    {
        SqlExecuteSelect = 1,
        SqlExecuteNonSelect
    }
}
