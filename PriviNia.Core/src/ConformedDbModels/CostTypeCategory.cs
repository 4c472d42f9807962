/*
 * Groups costs into eight categories; Labor is zero and so is the default.
 */
namespace PriviNia.Core.ConformedDbModels
{
	public enum CostTypeCategory
	{
		Labor = 0,
		Equipment = 1,
		Material = 2,
		Burden = 3,
		OwnerExpenses = 4,
		ProfessionalService = 5,
		Subcontract = 6,
		Other = 7
	}
}
