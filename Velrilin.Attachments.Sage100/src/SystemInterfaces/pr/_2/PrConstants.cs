/*
 * Holds the payroll interface's route, component-name and cache-path strings, grouped by object in
 * nested static classes.
 */
namespace Velrilin.Attachments.Sage100.SystemInterfaces.pr._2
{
    public static class PrConstants
  {
    /// <summary>
    /// Each endpoint below starts with this root but spells it out in full, so changing the root
    /// means editing every string.
    /// </summary>
    public const string ApiRoot = "sage100/pr/2";

        public const string ActionProcessorName = "sage100/pr/2 Action Processor";
        public const string CacheWriterName = "sage100/pr/2 Cache Writer";
        /// <summary>
        /// Cache-change paths leave out the leading sage100 segment, e.g. pr/2/data/employees
        /// versus sage100/pr/2/employees.
        /// </summary>
        public const string CacheChangesRoot = "pr/2/data";

    /// <summary>
    /// Daily payrolls is the only object here with action endpoints; the others have just an
    /// object-cache endpoint and a cache-change path.
    /// </summary>
    public static class DailyPayrolls
    {
      public const string ObjectCacheEndpoint = "sage100/pr/2/daily_payrolls";

      public const string AddActionEndpoint = "sage100/pr/2/daily_payrolls/add";
      public const string AddManyActionEndpoint = "sage100/pr/2/daily_payrolls/add_many";
      public const string CacheChanges = "pr/2/data/daily_payrolls";
    }

    public static class EmployeePositions
    {
      public const string ObjectCacheEndpoint = "sage100/pr/2/employee_positions";
      public const string CacheChanges = "pr/2/data/employee_positions";
    }

    public static class Employees
    {
      public const string ObjectCacheEndpoint = "sage100/pr/2/employees";
      public const string CacheChanges = "pr/2/data/employees";
    }

    public static class PayGroups
    {
      public const string ObjectCacheEndpoint = "sage100/pr/2/pay_groups";
      public const string CacheChanges = "pr/2/data/pay_groups";
    }
  }
}
