/*
 * Holds one daily payroll entry as read from XML, with references to employee, job, equipment, tax
 * district and other records as ref objects, and rates, durations and costs as raw text. Every ref
 * property starts as an empty object, so it is non-null even when its element is missing.
 */
using PriviNia.Partners.Sage100Contractor.Api.Models.ObjectRefs;

namespace PriviNia.Partners.Sage100Contractor.Api.Models.FromXml
{
	/// <summary>
	/// With no XmlRoot attribute, XmlSerializer expects a root element named DailyPayroll.
	/// </summary>
	public class DailyPayroll : IApiQryRq
	{

		public ObjectIDRef EmployeeRef { get; set; } = new ObjectIDRef();

		public ObjectIDRef ServiceOrderRef { get; set; } = new ObjectIDRef();
		public ObjectIDRef JobRef { get; set; } = new ObjectIDRef();
		public ObjectIDRef RepairedEquipmentRef { get; set; } = new ObjectIDRef();
		public ObjectIDRef LocalPayrollTaxDistrictRef { get; set; } = new ObjectIDRef();
		public ObjectIDRef PhaseRef { get; set; } = new ObjectIDRef();
		public ObjectIDRef CostCodeRef { get; set; } = new ObjectIDRef();
		public ObjectIDRef PaygroupRef { get; set; } = new ObjectIDRef();
		public ObjectIDRef WorkersCompCodeRef { get; set; } = new ObjectIDRef();
		public ObjectIDRef DepartmentRef { get; set; } = new ObjectIDRef();
		public ObjectIDRef OperatedEquipmentRef { get; set; } = new ObjectIDRef();
		public ObjectIDRef EmployeeAbsenseRef { get; set; } = new ObjectIDRef();

		/// <summary>
		/// The entry's own identity is a WorkDateRef rather than an ObjectIDRef, unlike the other
		/// references here.
		/// </summary>
		public WorkDateRef ObjectRef { get; set; } = new WorkDateRef();

		public string Desc { get; set; }
		public string Certified { get; set; }
		public string PayType { get; set; }
		public string Rate { get; set; }
		public string Duration { get; set; }
		public string PieceRate { get; set; }
		public string Pieces { get; set; }
		public string OperatedQuantity { get; set; }
		public string CostStandby { get; set; }
		public string CostIdle { get; set; }
		public string RentalUnit { get; set; }
		public string RentalOperated { get; set; }
		public string RentalStandby { get; set; }
		public string RentalIdle { get; set; }
		public string UserDefined1 { get; set; }
		public string Memo { get; set; }
	}
}
