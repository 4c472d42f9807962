namespace PriviNia.Partners.Sage300Cre.Odbc.Models.Construc
{
	/// <summary>
	/// One MASTER_JCM_R3 row (job cost code) from the Pervasive Construc database. The columns are
	/// those of <see cref="CostCode"/>.
	/// </summary>
	public class CostCode_JCM : CostCode
	{
	}
}
