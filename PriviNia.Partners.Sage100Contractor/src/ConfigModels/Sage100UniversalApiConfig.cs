/*
 * Holds the universal API settings for Sage 100 Contractor. Its only section sets how daily
 * payroll pay rates are calculated.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Partners.Sage100Contractor.ConfigModels
{
    public class Sage100UniversalApiConfig : ConfigBase
    {
        /// <summary>
        /// This property is virtual and has no default, so it stays null unless configuration
        /// supplies it.
        /// </summary>
        public virtual UniversalDailyPayrollConfig DailyPayrollConfig { get; set; }
    }
    public class UniversalDailyPayrollConfig
    {
        /// <summary>
        /// The value is an enum, so a setting that is left out falls back to the enum's zero
        /// member.
        /// </summary>
        [Title("Pay Rate Calculation Method")]
        [Description("Note: If UsePayGroupRateWhenExists is selected, employee rate will be used when the employee does not have a Pay Group assigned.")]
        public PayRateCalculationOptions PayRateCalculation { get; set; }
    }
}
