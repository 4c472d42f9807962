/*
 * Declares an empty internal class Script that has no members.
 */
namespace PriviNia.Partners.Sage300Cre.Odbc
{

	internal class Script
	{
	}
}
