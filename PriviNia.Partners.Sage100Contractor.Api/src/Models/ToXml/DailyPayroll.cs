using PriviNia.Partners.Sage100Contractor.Api.Models.ObjectRefs;
using System.Xml.Serialization;

namespace PriviNia.Partners.Sage100Contractor.Api.Models.ToXml
{
    /// <summary>
    /// Root is DailyPayrollAddRq. The same class also implements the modify and delete interfaces.
    /// For modify, DailyPayrollModRq below carries the same fields with ObjectRef serialized first.
    /// </summary>
    [XmlRoot("DailyPayrollAddRq")]
    public class DailyPayroll : IApiAddRq, IApiModRq, IApiDelRq
    {
        /// <summary>
        /// The employee the daily payroll is for
        /// </summary>
        public ObjectIDRef EmployeeRef { get; set; }

        /// <summary>
        /// The description if the employee did not work a normal work day
        /// E.g. WeatherDay or MudDay
        /// </summary>
        public string Desc { get; set; }

        /// <summary>
        /// Not in use
        /// </summary>
        public ObjectIDRef ServiceOrderRef { get; set; }

        /// <summary>
        /// Job the employee worked on
        /// </summary>
        public ObjectIDRef JobRef { get; set; }

        /// <summary>
        /// Not in use
        /// </summary>
        public ObjectIDRef RepairedEquipmentRef { get; set; }

        /// <summary>
        /// TiedToDail
        /// Leave null getting DailyPayrollAddRq 4131 error
        /// http://sagesupport.offerpop.com/entries/23035501-DailyPayrollAPI-Referenced-LocalPayrollTaxDistrictRef-must-be-set-to-TiedToDaily
        /// </summary>
        public ObjectIDRef LocalPayrollTaxDistrictRef { get; set; }

        /// <summary>
        /// Not required.
        /// </summary>
        public string Certified { get; set; }

        /// <summary>
        /// Not in use.
        /// </summary>
        public ObjectIDRef PhaseRef { get; set; }

        /// <summary>
        /// The employees cost code
        /// </summary>
        public ObjectIDRef CostCodeRef { get; set; }

        /// <summary>
        /// The employees pay type
        /// </summary>
        public string PayType { get; set; }

        /// <summary>
        /// The employees pay group
        /// </summary>
        public ObjectIDRef PaygroupRef { get; set; }

        /// <summary>
        /// The employees hourly rate
        /// </summary>
        public string Rate { get; set; }

        /// <summary>
        /// The number of hours the employee worked (decimal)
        /// </summary>
        public string Duration { get; set; }

        /// <summary>
        /// The employees piece rate
        /// </summary>
        public string PieceRate { get; set; }

        /// <summary>
        /// The number of pieces
        /// </summary>
        public string Pieces { get; set; }

        /// <summary>
        /// The employees WorkersCompCode
        /// </summary>
        public ObjectIDRef WorkersCompCodeRef { get; set; }

        /// <summary>
        /// The employees department
        /// </summary>
        public ObjectIDRef DepartmentRef { get; set; }

        /// <summary>
        /// The equipment the employee operated
        /// </summary>
        public ObjectIDRef OperatedEquipmentRef { get; set; }

        /// <summary>
        /// The quantity of operated equipment
        /// </summary>
        public string OperatedQuantity { get; set; }

        /// <summary>
        /// The cost of standby equipment
        /// </summary>
        public string CostStandby { get; set; }

        /// <summary>
        /// The cost of idle equipment
        /// </summary>
        public string CostIdle { get; set; }

        /// <summary>
        /// The unit rental of equipment
        /// </summary>
        public string RentalUnit { get; set; }

        /// <summary>
        /// The operated rental of equipment
        /// </summary>
        public string RentalOperated { get; set; }

        /// <summary>
        /// The standby rental of equipment 
        /// </summary>
        public string RentalStandby { get; set; }

        /// <summary>
        /// The idle rental of equipment
        /// </summary>
        public string RentalIdle { get; set; }

        /// <summary>
        /// User defined field
        /// </summary>
        public string UserDefined1 { get; set; }

        /// <summary>
        /// Memo on daily payroll
        /// </summary>
        public string Memo { get; set; }

        /// <summary>
        /// Used for marking day as e.g. WeatherDay
        /// </summary>
        public ObjectIDRef EmployeeAbsenseRef { get; set; }
        /// <summary>
        /// An attribute, so its position among the properties does not affect element order.
        /// </summary>
        [XmlAttribute("requestID")]
        public string requestID { get; set; } = "1";

        /// <summary>
        /// The employee and date for the payroll.
        /// </summary>
        public WorkDateRef ObjectRef { get; set; } = new WorkDateRef();
    }

    /// <summary>
    /// Has a different element order from DailyPayroll. The work-date reference is declared before
    /// the payroll fields, so it serializes ahead of them.
    /// </summary>
    public class DailyPayrollModRq : IApiAddRq, IApiModRq, IApiDelRq
    {
        [XmlAttribute("requestID")]
        public string requestID { get; set; } = "1";

        /// <summary>
        /// The employee and date for the payroll.
        /// </summary>
        public WorkDateRef ObjectRef { get; set; } = new WorkDateRef();

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor. Removing it makes the type
        /// unserializable once the other constructor exists.
        /// </summary>
        public DailyPayrollModRq()
        {
            // parameterless constructor for xml serialization
        }

        /// <summary>
        /// Copies every payroll field from the add model. Reference fields such as ObjectRef and
        /// the ObjectIDRefs are shared, not cloned, so later changes to either object show in both.
        /// A null argument throws NullReferenceException. A field added to DailyPayroll must be
        /// added here too, or it is silently dropped from modify requests.
        /// </summary>
        public DailyPayrollModRq(DailyPayroll dailyPayroll)
        {
            requestID = dailyPayroll.requestID;
            // Replaces the default WorkDateRef created by the initializer with the caller's
            // instance.
            ObjectRef = dailyPayroll.ObjectRef;
            EmployeeRef = dailyPayroll.EmployeeRef;
            Desc = dailyPayroll.Desc;
            ServiceOrderRef = dailyPayroll.ServiceOrderRef;
            JobRef = dailyPayroll.JobRef;
            RepairedEquipmentRef = dailyPayroll.RepairedEquipmentRef;
            LocalPayrollTaxDistrictRef = dailyPayroll.LocalPayrollTaxDistrictRef;
            Certified = dailyPayroll.Certified;
            PhaseRef = dailyPayroll.PhaseRef;
            CostCodeRef = dailyPayroll.CostCodeRef;
            PayType = dailyPayroll.PayType;
            PaygroupRef = dailyPayroll.PaygroupRef;
            Rate = dailyPayroll.Rate;
            Duration = dailyPayroll.Duration;
            PieceRate = dailyPayroll.PieceRate;
            Pieces = dailyPayroll.Pieces;
            WorkersCompCodeRef = dailyPayroll.WorkersCompCodeRef;
            DepartmentRef = dailyPayroll.DepartmentRef;
            OperatedEquipmentRef = dailyPayroll.OperatedEquipmentRef;
            OperatedQuantity = dailyPayroll.OperatedQuantity;
            CostStandby = dailyPayroll.CostStandby;
            CostIdle = dailyPayroll.CostIdle;
            RentalUnit = dailyPayroll.RentalUnit;
            RentalOperated = dailyPayroll.RentalOperated;
            RentalStandby = dailyPayroll.RentalStandby;
            RentalIdle = dailyPayroll.RentalIdle;
            UserDefined1 = dailyPayroll.UserDefined1;
            Memo = dailyPayroll.Memo;
            EmployeeAbsenseRef = dailyPayroll.EmployeeAbsenseRef;
        }

        /// <summary>
        /// The employee the daily payroll is for
        /// </summary>
        public ObjectIDRef EmployeeRef { get; set; }

        /// <summary>
        /// The description if the employee did not work a normal work day
        /// E.g. WeatherDay or MudDay
        /// </summary>
        public string Desc { get; set; }

        /// <summary>
        /// Not in use
        /// </summary>
        public ObjectIDRef ServiceOrderRef { get; set; }

        /// <summary>
        /// Job the employee worked on
        /// </summary>
        public ObjectIDRef JobRef { get; set; }

        /// <summary>
        /// Not in use
        /// </summary>
        public ObjectIDRef RepairedEquipmentRef { get; set; }

        /// <summary>
        /// TiedToDail
        /// Leave null getting DailyPayrollAddRq 4131 error
        /// http://sagesupport.offerpop.com/entries/23035501-DailyPayrollAPI-Referenced-LocalPayrollTaxDistrictRef-must-be-set-to-TiedToDaily
        /// </summary>
        public ObjectIDRef LocalPayrollTaxDistrictRef { get; set; }

        /// <summary>
        /// Not required.
        /// </summary>
        public string Certified { get; set; }

        /// <summary>
        /// Not in use.
        /// </summary>
        public ObjectIDRef PhaseRef { get; set; }

        /// <summary>
        /// The employees cost code
        /// </summary>
        public ObjectIDRef CostCodeRef { get; set; }

        /// <summary>
        /// The employees pay type
        /// </summary>
        public string PayType { get; set; }

        /// <summary>
        /// The employees pay group
        /// </summary>
        public ObjectIDRef PaygroupRef { get; set; }

        /// <summary>
        /// The employees hourly rate
        /// </summary>
        public string Rate { get; set; }

        /// <summary>
        /// The number of hours the employee worked (decimal)
        /// </summary>
        public string Duration { get; set; }

        /// <summary>
        /// The employees piece rate
        /// </summary>
        public string PieceRate { get; set; }

        /// <summary>
        /// The number of pieces
        /// </summary>
        public string Pieces { get; set; }

        /// <summary>
        /// The employees WorkersCompCode
        /// </summary>
        public ObjectIDRef WorkersCompCodeRef { get; set; }

        /// <summary>
        /// The employees department
        /// </summary>
        public ObjectIDRef DepartmentRef { get; set; }

        /// <summary>
        /// The equipment the employee operated
        /// </summary>
        public ObjectIDRef OperatedEquipmentRef { get; set; }

        /// <summary>
        /// The quantity of operated equipment
        /// </summary>
        public string OperatedQuantity { get; set; }

        /// <summary>
        /// The cost of standby equipment
        /// </summary>
        public string CostStandby { get; set; }

        /// <summary>
        /// The cost of idle equipment
        /// </summary>
        public string CostIdle { get; set; }

        /// <summary>
        /// The unit rental of equipment
        /// </summary>
        public string RentalUnit { get; set; }

        /// <summary>
        /// The operated rental of equipment
        /// </summary>
        public string RentalOperated { get; set; }

        /// <summary>
        /// The standby rental of equipment 
        /// </summary>
        public string RentalStandby { get; set; }

        /// <summary>
        /// The idle rental of equipment
        /// </summary>
        public string RentalIdle { get; set; }

        /// <summary>
        /// User defined field
        /// </summary>
        public string UserDefined1 { get; set; }

        /// <summary>
        /// Memo on daily payroll
        /// </summary>
        public string Memo { get; set; }

        /// <summary>
        /// Used for marking day as e.g. WeatherDay
        /// </summary>
        public ObjectIDRef EmployeeAbsenseRef { get; set; }
    }
}
