/*
 * Declares the company and group number lists a Viewpoint configuration exposes, plus a two-value
 * setting for cost center entry.
 */
using PriviNia.Core.ConfigModels;

namespace PriviNia.Partners.Viewpoint.ConfigModels
{
	public enum CostCenterEntrySetting
	{
		Jobs,
		ReviewerGroups
	}

	public interface ICompanyConfig
	{
		int DefaultCompany { get; }
		int[] EquipmentCompanies { get; }
		int[] EmployeeCompanies { get; }
		int[] JobCompanies { get; }
		int[] VendorGroups { get; }
		int[] PhaseGroups { get; }
		int[] CustomerGroups { get; }
	}
	

}
