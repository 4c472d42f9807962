/*
 * Defines the input for the dependent upsert action, deserialized from the queued JSON. Sex,
 * birth, SSN and notes default to empty strings when the JSON omits them.
 */
namespace Velrilin.Attachments.Spectrum.SystemInterfaces.hr._1.employee_dependent.Upsert
{
	public class UpsertEmployeeDependentInput
	{
		public string Authorization_ID { get; set; }
		public string GUID { get; set; }
		public string Company_Code { get; set; }
		public string Employee_Code { get; set; }
		public string Employee_Dependent_Type { get; set; }
		public string Employee_Dependent_Name { get; set; }
		public string Employee_Dependent_Sex { get; set; } = string.Empty;
		public string Employee_Dependent_Birth { get; set; } = string.Empty;
		public string Employee_Dependent_SSN { get; set; } = string.Empty;
		public string Employee_Dependent_Notes { get; set; } = string.Empty;
	}
}
