/*
 * Settings for the employee sync component, registered by key with the employees datatype. It
 * holds a group of comma-separated filters that its title applies to every employee organization
 * list, and a set of organization list definitions.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Core.Integrations.SpectrumApeMobile
{
    [IntegrationConfig("SpectrumApeMobileEmployeeToEmployee", IntegrationConfigHack.Datatype.Employees)]
    public class EmployeeIntegrationComponent : IntegrationComponentConfig
    {
        [Title("Filters applied to all Employee Organization Lists")]
        public SpectrumEmployeeConfigs SpectrumEmployeeConfigs { get; set; }

        /// <summary>
        /// The OrgLists type has exactly five slots, which is where the limit of five in the
        /// description comes from.
        /// </summary>
        [Title("Create Employee Organization Lists")]
        [Description("Create up to 5 new Employee Organization Lists in ApeMobile.")]
        public OrgLists OrgLists { get; set; }
    }

    /// <summary>
    /// Each filter is one comma-separated list kept as a single string, and nothing in this class
    /// splits or checks it.
    /// </summary>
    public class SpectrumEmployeeConfigs
    {
        [Title("Sync only Employees with one of these Payroll Departments")]
        [Description("Comma separated string list")]
        public string PrDeptList { get; set; }

        [Title("Sync only Employees with one of these Wage Classes")]
        [Description("Comma separated string list")]
        public string WageClassList { get; set; }

        [Title("Sync only Employees with one of these Trades")]
        [Description("Comma separated string list")]
        public string TradeList { get; set; }

        [Title("Sync only Projects with one of these Statuses")]
        [Description("Comma separated string list")]
        public string EmploymentStatusList { get; set; }
    }
}
