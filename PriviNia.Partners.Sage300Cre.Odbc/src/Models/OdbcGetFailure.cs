/*
 * Holds one settable FailureMessage string; the type has no other state or behavior.
 */
namespace PriviNia.Partners.Sage300Cre.Odbc.Models
{
	public class OdbcGetFailure
	{
		public string FailureMessage { get; set; }
	}
}
