/*
 * Declares one adapter operation that pushes a daily payroll with a chosen pay-rate option and
 * returns an integer asynchronously.
 */
using PriviNia.Partners.Sage100Contractor.ConfigModels;
using PriviNia.Partners.Sage100Contractor.Models;
using System.Threading.Tasks;

namespace PriviNia.Partners.Sage100Contractor
{
    public interface ISage100Adapter
    {
        Task<int> PushDailyPayroll(DailyPayroll payrolls, PayRateCalculationOptions rateOption);

    }
}
