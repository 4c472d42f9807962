using System;
using PriviNia.Core.RecordProcessor;

namespace PriviNia.Partners.SeltaZa.RemoteDatabase
{
    /// <summary>
    /// Payroll pay cycle calendar of a company; the rows have no key column of their own.
    /// </summary>
    public class PR_PAY_CYCLE_CALENDAR
    {
        [UniqueIdentifier]
        public string Company_Code { get; set; }
    }
}
