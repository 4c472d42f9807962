/*
 * Carries a string default value plus optional low and high integer range bounds.
 */
using Dapper;

namespace Velrilin.Attachments.Vista.pr.v2.employees.add
{
    public class EmployeeCode
    {
        public string @default { get; set; }
        public int? range_low { get; set; }
        public int? range_high { get; set; }
    }
}
