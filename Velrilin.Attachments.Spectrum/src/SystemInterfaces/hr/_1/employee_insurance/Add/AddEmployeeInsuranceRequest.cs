/*
 * Defines the request for the add-insurance action, deserialized from the queued JSON.
 * HrActionHandlerClient.AddInsurance passes its fields on one by one, except Authorization_ID. The
 * fields from Insurance_Status down default to empty strings when the JSON omits them, while the
 * others stay null.
 */
namespace Velrilin.Attachments.Spectrum.SystemInterfaces.hr._1.employee_insurance.Add
{
	public class AddEmployeeInsuranceRequest
	{
		public string Authorization_ID { get; set; }
		public string GUID { get; set; }
		public string Company_Code { get; set; }
		public string Employee_Code { get; set; }
		public string Employee_Dependent_Type { get; set; }
		public string Employee_Dependent_Name { get; set; }
		public string Employee_Dependent_Sex { get; set; }
		public string Insurance_Code { get; set; }
		public string Insurance_Status { get; set; } = string.Empty;
		public string Policy_Number { get; set; } = string.Empty;
		public string Insurance_Effective_Date { get; set; } = string.Empty;
		public string Insurance_Expiration_Date { get; set; } = string.Empty;
		public string Wipe_Expiration_Date { get; set; } = string.Empty;
		public string Insurance_Cobra_Amt { get; set; } = string.Empty;
		public string Insurance_Memo { get; set; } = string.Empty;
	}
}
