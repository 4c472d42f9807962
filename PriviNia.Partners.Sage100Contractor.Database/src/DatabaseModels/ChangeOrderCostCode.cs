/*
 * Holds a cost code in the context of one job, with its phase, two comp codes, a labor flag and a
 * change-order status; unlike the other models it names no table or columns.
 */
using System;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
   
    public class ChangeOrderCostCode
    {
        public Guid? Id { get; set; }
        public int JobId { get; set; }
        public string Code { get; set; }
        public string Desc { get; set; }
        public string Unit { get; set; }
        public bool IsActive { get; set; }
        public string Phase { get; set; }
        public string CompCode1 { get; set; }
        public string CompCode2 { get; set; }
        public bool HasBudgetedLabor { get; set; }
        public int ChangeOrderStatus { get; set; }
    }
}
