/*
 * Chooses the pay rate text for a payroll entry from the employee's rates and the pay group's
 * rates, both indexed by pay type, as a PayRateCalculationOptions value directs.
 */
using System;
using System.Globalization;
using System.Linq;

using PriviNia.Partners.Sage100Contractor.ConfigModels;

namespace PriviNia.Partners.Sage100Contractor.Parsers
{
  public static class DailyPayrollParser
  {
    public static string ParsePayRate(string[] empRate, string[] payGroupRates, int payType,
      PayRateCalculationOptions opt)
    {
      // payType is 1-based: 1 becomes index 0, and 0 or a too-large value throws
      // IndexOutOfRangeException on the array read.
      payType--;
      switch (opt)
      {
        case PayRateCalculationOptions.DoNotCalculate:
          return null;
        case PayRateCalculationOptions.AlwaysUseEmployeeRate:
          return empRate[payType];
        case PayRateCalculationOptions.AlwaysUsePayGroupRate:
          return payGroupRates[payType];
        case PayRateCalculationOptions.UsePayGroupRateWhenExists:
          // Only a null group rate falls back; an empty string is returned as is.
          return payGroupRates[payType] ?? empRate[payType];
        case PayRateCalculationOptions.UseHigherRate:
          return PickRate(payGroupRates[payType], empRate[payType], true);
        case PayRateCalculationOptions.UseLowerRate:
          return PickRate(payGroupRates[payType], empRate[payType], false);
        default:
          throw new ArgumentOutOfRangeException(nameof(opt), opt, null);
      }
    }

    private static string PickRate(string payGroupRate, string employeeRate, bool higher)
    {
      decimal groupValue;
      decimal employeeValue;
      if (!decimal.TryParse(payGroupRate, NumberStyles.Number, CultureInfo.InvariantCulture, out groupValue)
        || !decimal.TryParse(employeeRate, NumberStyles.Number, CultureInfo.InvariantCulture, out employeeValue))
      {
        // If either text is not a number, strings are compared instead; Max and Min skip nulls, so
        // null against "25.00" gives "25.00".
        var rates = new[] { payGroupRate, employeeRate };
        return higher ? rates.Max() : rates.Min();
      }

      // Ties return the group rate; "20.00" against employee "22.50" gives "22.50" for higher,
      // "20.00" for lower.
      if (higher)
        return employeeValue > groupValue ? employeeRate : payGroupRate;
      return employeeValue < groupValue ? employeeRate : payGroupRate;
    }
  }
}
