/*
 * Holds one job cost code as plain data; it has no Table or Column attributes, so unlike the other
 * models its property names are not tied to any column in this class.
 */
using System;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
    public class JobCostCode
    {
        public Guid? Id { get; set; }
        public int JobId { get; set; }
        public string Code { get; set; }
        public string Desc { get; set; }
        public string Unit { get; set; }

        // Sage100 Properties
        public bool IsActive { get; set; }
        public string Phase { get; set; }
        public string CompCode1 { get; set; }
        public string CompCode2 { get; set; }
        public bool HasBudgetedLabor { get; set; }
    }
}
