/*
 * Lists pay-rate calculation choices for PushDailyPayroll; DoNotCalculate is 0 and so is the
 * default value.
 */
namespace PriviNia.Partners.Sage100Contractor.ConfigModels
{
    public enum PayRateCalculationOptions
    {
        DoNotCalculate = 0,
        AlwaysUseEmployeeRate = 1,
        AlwaysUsePayGroupRate = 2,
        UsePayGroupRateWhenExists = 3,
        UseHigherRate = 4,
        UseLowerRate = 5
    }
}
