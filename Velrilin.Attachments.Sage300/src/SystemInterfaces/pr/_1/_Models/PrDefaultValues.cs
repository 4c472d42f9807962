namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models
{
    // The values the add and change handlers of employee deductions, fringes and pays write into
    // an empty Calc_Method, Frequency or Period column: the member's name is the Sage value.

    public enum EmployeeDeductCalcMethod { Default }

    public enum EmployeeDeductFreq { Check }

    public enum EmployeeDeductPeriod { Check }

    public enum EmployeeFringeCalcMethod { Default }

    public enum EmployeeFringeFreq { Check }

    public enum EmployeeFringePeriod { Check }

    public enum EmployeePayFreq { Check }

    public enum EmployeePayPeriod { Check }
}
